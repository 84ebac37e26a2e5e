using UnityEngine;

/// <summary>
/// The level's finish: when the car reaches it, the run stops and the level-complete panel opens.
/// </summary>
public class FinishBody : MonoBehaviour {
    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier") {
            GameData.isStop = true;
            Instantiate(Resources.Load("GameWinMenu"));
        }
    }
}
