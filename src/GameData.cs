/*
 * Static fields hold the run's state (game over, stopped, seconds left) and the settings, and they
 * persist across scene loads. Reset restores only the run state: game over and stop are turned
 * off, and 60 seconds go back on the clock. The remaining methods load scenes or the loading
 * widget. WaitAndLoadLevel is a coroutine that waits the given seconds, then loads "Level" plus
 * currentLevel, such as Level1 for the default 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// State of the run and the game's settings, shared by every scene.
/// </summary>
public static class GameData {
    public static bool isGameOver;
    public static bool isStop;
    public static bool isOnBgm = true;
    public static bool isOnSound = true;
    public static float bgmValue = 1;
    public static float soundValue = 1;
    public static float gameTime = 60;
    /// <summary>
    /// 0 a human was hit, 1 a dog, 2 anything else, 3 the time is up.
    /// </summary>
    public static string[] gameOverMsg = { "You hit a pedestrian!", "You hit a dog!", "You crashed!", "Time is up!" };
    public static bool isDebugVersion;
    public static int currentLevel = 1;
    public static int totalLevel = 3;
    public static float winGold = 30;
    public static float winSilver = 20;
    public static float winCopper = 10;

    public static void Reset() {
        isGameOver = false;
        isStop = false;
        gameTime = 60;
    }
    public static void LoadStartSurface() {
        Application.LoadLevel("StartSurface");
    }
    public static void LoadChooseLevel() {
        Application.LoadLevel("ChooseLevel");
    }
    public static void InstantiateLoading(Vector3 position) {
        GameObject loading = (GameObject)Object.Instantiate(Resources.Load("LoadingWidget"));
        loading.transform.position = position;
    }
    public static IEnumerator WaitAndLoadLevel(float time) {
        yield return new WaitForSeconds(time);
        Application.LoadLevel("Level" + currentLevel);
    }
}
