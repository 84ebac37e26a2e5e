/*
 * Ends the game when an object named Car or Carrier hits this body. It first sets the failure tip
 * from type (Dog uses message 1, Human 0, anything else 2) so GameOverMenu shows it, then plays
 * the hit sound if effects are on and vibrates.
 */
using UnityEngine;

public class JingtaiBody : MonoBehaviour {
    public AudioSource hitSound;
    public string type = "Building";
    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier") {
            if (type == "Dog") {
                GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[1]);
            }
            else if (type == "Human") {
                GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[0]);
            }
            else {
                GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[2]);
            }
            GameData.isGameOver = true;
            if (GameData.isOnSound)
            {
                hitSound.volume = GameData.soundValue;
                hitSound.Play();
            }
            Handheld.Vibrate();
        }
    }
}
