/*
 * Main builds a fresh world and then plays one scripted session, printing state after each step:
 * the level menu, a click on Button1 and the wait for Level1, a drive into the dog that ends in
 * game over and a retry, a drive to the finish that wins, and the return to the menu. Run and
 * RunUntil advance frames, while Drive moves the car and sends the collision itself. Objects are
 * read by the names Scenes gives them.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scenes, runs frames of 1/30 s and plays as a player would,
/// printing what the player sees. Physics is not rebuilt: it moves the car and delivers the crashes.
/// </summary>
public static class Program {
    public static void Main() {
        // Reset comes first because it clears the scene table that Register then fills.
        Engine.Reset();
        Scenes.Register();
        Application.LoadLevel("ChooseLevel");
        // One frame runs the new scene's Start and Update calls before the buttons are read.
        Run(1);
        ShowLevels();

        LevelButtonControl button1 = GameObject.Find("Button1").GetComponent<LevelButtonControl>();
        button1.button.Press();
        Console.WriteLine("Press Button1: mark " + button1.currenLandMarkIndex + ", text \"" + ChooseLevelControl.GetInstance().levelText.text + "\"");
        button1.button.Release();
        Run(1);
        LoadingWidgetControl loading = GameObject.Find("LoadingWidget").GetComponent<LoadingWidgetControl>();
        Console.WriteLine("Click Button1: loading widget playing " + loading.animation1.playing);
        float carX = loading.car.transform.localPosition.x;
        RunUntil(() => {
            if (loading.car.transform.localPosition.x != carX) {
                carX = loading.car.transform.localPosition.x;
                Console.WriteLine("  loading car at x " + carX);
            }
            return Application.loadedLevelName == "Level1";
        });
        Console.WriteLine("Level1 loaded: " + GameData.gameTime.ToString("0.0") + " s to go");

        Drive("Dog");
        Run(30);
        GameOverMenu gameOver = GameOverMenu.GetInstance();
        Console.WriteLine("Game over: \"" + gameOver.gameoverTip.text + "\", buttons at x " + gameOver.retryButton.transform.localPosition.x
            + ", run stopped " + GameData.isStop + ", game-over sound playing " + gameOver.gameOverSound.isPlaying);
        gameOver.retryButton.Release();
        // The retry reloads the level, which builds a new GameOverMenu, so waiting until
        // GetInstance returns a different menu marks the reload.
        RunUntil(() => GameOverMenu.GetInstance() != gameOver);
        Console.WriteLine("Retry: " + Application.loadedLevelName + " loaded again, game over " + GameData.isGameOver + ", " + GameData.gameTime.ToString("0.0") + " s to go");

        Drive("Finish");
        Run(90);
        GameWinMenu win = GameObject.Find("GameWinMenu").GetComponent<GameWinMenu>();
        int shown = 0, spinning = 0;
        // Stars 0 to 2 count as shown at full x scale, and stars 3 to 5 count as spinning once any
        // z rotation is set.
        for (int i = 0; i < 3; i++) {
            shown += win.stars[i].transform.localScale.x == 1 ? 1 : 0;
            spinning += win.stars[i + 3].transform.rotation.eulerAngles.z != 0 ? 1 : 0;
        }
        Console.WriteLine("Level complete with " + GameData.gameTime.ToString("0.0") + " s left: " + shown + " stars shown, " + spinning
            + " spinning, saved Level1 grade " + PlayerPrefs.GetInt("Level1", -1) + ", buttons at x " + win.chooseButton.transform.localPosition.x);
        win.chooseButton.Release();
        Run(1);
        ShowLevels();
    }

    /// <summary>
    /// Each frame is 1/30 s, so 30 frames are one second of game time and 90 frames are three.
    /// </summary>
    static void Run(int frames) {
        for (int i = 0; i < frames; i++) {
            Engine.Frame(1 / 30f);
        }
    }

    static void RunUntil(Func<bool> done) {
        // done is checked before each frame, so a condition that is already true runs no frame;
        // after 600 frames, 20 s at 1/30 s, the next failed check throws.
        for (int i = 0; !done(); i++) {
            if (i == 600) {
                throw new TimeoutException("nothing happened in 20 s");
            }
            Run(1);
        }
    }

    static void ShowLevels() {
        Console.WriteLine(Application.loadedLevelName + ":");
        for (int n = 1; n <= GameData.totalLevel; n++) {
            LevelButtonControl level = GameObject.Find("Button" + n).GetComponent<LevelButtonControl>();
            Console.WriteLine("  Button" + n + ": " + (level.button.enabled ? "open" : "locked") + ", stars " + Star(level.star1) + " " + Star(level.star2) + " " + Star(level.star3));
        }
    }

    static string Star(tk2dSprite star) {
        // Gives the name at spriteId, such as LightStar for id 1 in the DarkStar, LightStar list.
        return star.renderer.enabled ? star.spriteNames[star.spriteId] : "hidden";
    }

    /// <summary>Moves the car a unit a frame toward the body, then delivers the collision.</summary>
    static void Drive(string bodyName) {
        Transform car = GameObject.Find("Car").transform;
        GameObject body = GameObject.Find(bodyName);
        tk2dSprite tip = GameMain.GetInstance().tip;
        float distance;
        // Dividing the offset by the distance makes each step exactly one unit long, and the loop
        // stops within a unit of the body. From the origin toward the dog at (150, 20) the
        // distance is about 151.3, so the first step is about (0.99, 0.13).
        while ((distance = Vector3.Distance(car.position, body.transform.position)) > 1) {
            car.position = car.position + (body.transform.position - car.position) * (1 / distance);
            // Sampling before the frame means only the frame that shows the tip prints it.
            bool tipShown = tip.renderer.enabled;
            Run(1);
            if (!tipShown && tip.renderer.enabled) {
                Console.WriteLine("Tip shown: " + tip.spriteNames[tip.spriteId] + ", car at x " + car.position.x.ToString("0"));
            }
        }
        Console.WriteLine("The car reaches " + bodyName);
        // OnCollisionEnter goes to every component on the body, and the car's name is what bodies
        // such as FinishBody check.
        body.SendMessage("OnCollisionEnter", new Collision { gameObject = car.gameObject });
    }
}
