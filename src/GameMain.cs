using UnityEngine;

/// <summary>
/// The level's main object: a level starts with a fresh run, and its time counts down while the
/// run is not stopped.
/// </summary>
public class GameMain : MonoBehaviour {
    public tk2dSprite tip;
    private static GameMain instance;

    public static GameMain GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
        GameData.Reset();
    }
    void Update() {
        if (!GameData.isStop) {
            GameData.gameTime -= Time.deltaTime;
        }
    }
    public void OnShowTip(string tipName) {
        tip.spriteId = tip.GetSpriteIdByName(tipName);
        tip.renderer.enabled = true;
    }
}
