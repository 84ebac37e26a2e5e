/*
 * Plays the game's scenes through the scripts in an engine that steps in fixed 1/30 s frames, and
 * checks what a player sees: the game-over and level-complete panels, grades and stars, level
 * buttons, the loading widget, help scrolling, tips and pausing. The constructor resets the
 * engine, scenes and GameData before each test. The helpers build on each other: Load runs one
 * frame after loading, Scene registers a builder under "Test" and loads it, and Finish loads the
 * current level, sets the time left, touches the finish with the car and runs three seconds.
 * Assertions read component fields that the stubs record, such as renderer flags, sprite ids and
 * played clip names.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state (GameData, the engine), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What a player does, played through the scripts on the example's scenes, a frame being 1/30 s;
/// then the rules it rests on.
/// </summary>
public class GameTests {
    /// <summary>
    /// Each test starts from the release build on level 1, with statics cleared in this order:
    /// engine, then registered scenes, then game data, then the two overrides.
    /// </summary>
    public GameTests() {
        Engine.Reset();
        Scenes.Register();
        GameData.Reset();
        GameData.isDebugVersion = false;
        GameData.currentLevel = 1;
    }

    /// <summary>
    /// Frame count is the only clock, so 30 frames are one second and 90 are three.
    /// </summary>
    static void Run(int frames) {
        for (int i = 0; i < frames; i++) {
            Engine.Frame(1 / 30f);
        }
    }

    /// <summary>
    /// The extra frame runs the new scene's first update, so its objects are initialised before the
    /// caller looks at them.
    /// </summary>
    static void Load(string scene) {
        Application.LoadLevel(scene);
        Run(1);
    }

    /// <summary>
    /// Replaces any earlier "Test" builder, so each test can build a scene of its own and load it
    /// by that name.
    /// </summary>
    static void Scene(Action build) {
        Engine.scenes["Test"] = build;
        Load("Test");
    }

    static T Find<T>(string name) where T : class {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Fakes a physics contact: the body named first gets OnCollisionEnter with a Collision whose
    /// gameObject is found by the second name, "Car" unless given.
    /// </summary>
    static void Hit(string body, string by = "Car") {
        GameObject.Find(body).SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find(by) });
    }

    /// <summary>
    /// The time left is set after loading, so the level's own start value doesn't overwrite it; the
    /// 90 frames give the win panel three seconds to open before it is looked up.
    /// </summary>
    static GameWinMenu Finish(float timeLeft) {
        Load("Level" + GameData.currentLevel);
        GameData.gameTime = timeLeft;
        Hit("Finish");
        Run(90);
        return Find<GameWinMenu>("GameWinMenu");
    }

    static LevelButtonControl Button(int level) {
        return Find<LevelButtonControl>("Button" + level);
    }

    /// <summary>
    /// Gives one word per star, the name of its shown sprite or "-" when its renderer is off; for
    /// grade 2 on an open button that is "LightStar LightStar DarkStar".
    /// </summary>
    static string Stars(LevelButtonControl button) {
        tk2dSprite[] stars = { button.star1, button.star2, button.star3 };
        return string.Join(" ", Array.ConvertAll(stars, s => s.renderer.enabled ? s.spriteNames[s.spriteId] : "-"));
    }

    [Fact]
    public void GameOverPanelOpensWhenTimeRunsOutAndItsButtonsWork() {
        Load("Level1");
        GameOverMenu menu = GameOverMenu.GetInstance();
        GameData.gameTime = 0;
        Run(30);
        // With no time left, one second is enough for the panel to open and to show the fourth
        // message.
        Assert.Equal(GameData.gameOverMsg[3], menu.gameoverTip.text);
        Assert.True(GameData.isGameOver);
        Assert.True(GameData.isStop);
        Assert.Equal(Vector3.one, menu.menubg.transform.localScale);
        Assert.Equal(menu.tweenVector.x, menu.backButton.transform.localPosition.x);
        Assert.True(menu.gameOverSound.isPlaying);

        // Retry goes through the loading widget, and three seconds later a new panel instance
        // exists and the game-over flag is clear.
        menu.retryButton.Release();
        Assert.NotNull(GameObject.Find("LoadingWidget"));
        Run(90);
        Assert.NotSame(menu, GameOverMenu.GetInstance());
        Assert.False(GameData.isGameOver);
        GameOverMenu.GetInstance().chooseButton.Release();
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
        Load("Level1");
        GameOverMenu.GetInstance().backButton.Release();
        Assert.Equal("StartSurface", Application.loadedLevelName);
    }

    [Fact]
    public void CarHittingTheDogEndsTheRunOtherObjectsDoNot() {
        Load("Level1");
        // The finish object touching the dog counts for nothing; only the car does.
        Hit("Dog", "Finish");
        Assert.False(GameData.isGameOver);
        // Counts vibrations from here, so that the hit below is shown to add exactly one.
        int vibrations = Handheld.vibrations;
        Hit("Dog");
        Assert.Equal(GameData.gameOverMsg[1], GameOverMenu.GetInstance().gameoverTip.text);
        Assert.True(GameData.isGameOver);
        Assert.True(Find<JingtaiBody>("Dog").hitSound.isPlaying);
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        // The panel is switched on one frame after the crash, not during the collision call.
        Run(1);
        Assert.True(GameOverMenu.GetInstance().isOn);
    }

    [Fact]
    public void EachBodyTypeHasItsMessageAndTheCarrierCrashesToo() {
        Load("Level1");
        // Renaming the car checks that a body hit by "Carrier" also ends the run, with the message
        // chosen by the body's type: Human gives 0 and Building gives 2.
        GameObject.Find("Car").name = "Carrier";
        JingtaiBody body = Find<JingtaiBody>("Dog");
        body.type = "Human";
        Hit("Dog", "Carrier");
        Assert.Equal(GameData.gameOverMsg[0], GameOverMenu.GetInstance().gameoverTip.text);
        body.type = "Building";
        Hit("Dog", "Carrier");
        Assert.Equal(GameData.gameOverMsg[2], GameOverMenu.GetInstance().gameoverTip.text);
    }

    [Fact]
    public void GoldTimeShowsThreeSpinningStarsSavesTheGradeAndNextLoadsTheNextLevel() {
        // 35 seconds left is above the highest threshold in the theory below, so all three stars
        // show.
        GameWinMenu menu = Finish(35);
        for (int i = 0; i < 3; i++) {
            Assert.Equal(Vector3.one, menu.stars[i].transform.localScale);
            // The second three stars are the spinning ones; a nonzero z angle shows that they
            // turned.
            Assert.NotEqual(0, menu.stars[i + 3].transform.rotation.eulerAngles.z);
        }
        // The grade is saved under "Level" plus the level number.
        Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
        Assert.Equal(menu.tweenVector.x, menu.nextButton.transform.localPosition.x);

        menu.nextButton.Release();
        Assert.Equal(2, GameData.currentLevel);
        Assert.NotNull(GameObject.Find("LoadingWidget"));
        Run(90);
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    /// <summary>
    /// Thresholds traced by these cases: 30 gives 3, 20 gives 2, 10 gives 1, and 9.9 just below 10
    /// gives 0.
    /// </summary>
    [Theory]
    [InlineData(30, 3)]
    [InlineData(20, 2)]
    [InlineData(10, 1)]
    [InlineData(9.9f, 0)]
    public void TheGradeComesFromTheTimeLeftAndEveryGradeShowsTheButtons(float timeLeft, int grade) {
        GameWinMenu menu = Finish(timeLeft);
        Assert.Equal(grade, PlayerPrefs.GetInt("Level1", -1));
        // Each grade shows two star objects at full scale, one from each half of the array, so
        // grade 2 gives 4 and grade 0 gives none.
        Assert.Equal(2 * grade, Array.FindAll(menu.stars, s => s.transform.localScale.x == 1).Length);
        Assert.Equal(menu.tweenVector.x, menu.backButton.transform.localPosition.x);
    }

    [Fact]
    public void OnlyABetterGradeIsSavedUnderTheBuildsKey() {
        PlayerPrefs.SetInt("Level1", 3);
        // A worse grade, 1 against the stored 3, leaves the stored value in place.
        Finish(15);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
        // A debug build saves under "DebugLevel1", and the release key keeps its 3.
        GameData.isDebugVersion = true;
        Finish(15);
        Assert.Equal(1, PlayerPrefs.GetInt("DebugLevel1", -1));
        Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
    }

    [Fact]
    public void NextAfterTheLastLevelGoesToChooseLevelOnly() {
        // On the last level Next goes straight to level choice with no loading widget, and 120
        // frames later nothing else has loaded.
        GameData.currentLevel = GameData.totalLevel;
        Finish(35).nextButton.Release();
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
        Assert.Null(GameObject.Find("LoadingWidget"));
        Run(120);
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
    }

    [Fact]
    public void LevelCompleteResetReplaysFreshChooseAndBackLeave() {
        // Reset reloads the same level with the game running again and no win panel left over.
        Finish(35).resetButton.Release();
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(GameData.isStop);
        Assert.Null(GameObject.Find("GameWinMenu"));
        Finish(35).chooseButton.Release();
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
        Finish(35).backButton.Release();
        Assert.Equal("StartSurface", Application.loadedLevelName);
    }

    [Fact]
    public void LevelButtonsShowTheirGradeOpenTheNextLevelAndStartIt() {
        // A stored grade of 2 lights two stars on button 1 and opens button 2 with three dark
        // stars; button 3 stays locked with no stars shown.
        PlayerPrefs.SetInt("Level1", 2);
        Load("ChooseLevel");
        Assert.Equal("LightStar LightStar DarkStar", Stars(Button(1)));
        Assert.True(Button(2).button.enabled);
        Assert.Equal("DarkStar DarkStar DarkStar", Stars(Button(2)));
        Assert.False(Button(3).button.enabled);
        Assert.Equal("- - -", Stars(Button(3)));

        // Pressing shows one landmark of the button; its index differs by button, 3 for button 1
        // and 1 for button 2.
        Button(1).button.Press();
        Assert.True(Button(1).landMarks[3].renderer.enabled);
        Button(2).button.Press();
        Assert.True(Button(2).landMarks[1].renderer.enabled);
        Assert.Equal("Level 2", ChooseLevelControl.GetInstance().levelText.text);
        Button(2).button.Release();
        // Releasing resets the landmark index to 0 and starts loading that level.
        Assert.Equal(0, Button(2).currenLandMarkIndex);
        Assert.NotNull(GameObject.Find("LoadingWidget"));
        Run(90);
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    [Fact]
    public void GradeZeroKeepsTheNextLevelLockedAndADebugBuildOpensAll() {
        // Grade 0 on level 1 keeps button 2 disabled, so pressing it neither loads nor sets the
        // level text.
        PlayerPrefs.SetInt("Level1", 0);
        Load("ChooseLevel");
        Button(2).button.Press();
        Button(2).button.Release();
        Assert.Null(GameObject.Find("LoadingWidget"));
        Assert.Equal("", ChooseLevelControl.GetInstance().levelText.text);

        // In a debug build every button is open, and stars come from the "DebugLevel" keys.
        GameData.isDebugVersion = true;
        PlayerPrefs.SetInt("DebugLevel3", 3);
        Load("ChooseLevel");
        Assert.True(Button(2).button.enabled && Button(3).button.enabled);
        Assert.Equal("DarkStar DarkStar DarkStar", Stars(Button(2)));
        Assert.Equal("LightStar LightStar LightStar", Stars(Button(3)));
    }

    [Fact]
    public void TheLevelNumberFollowsTheButtonPrefix() {
        // The number after "Button" is parsed as a whole, so "Button12" is level 12 and not level
        // 1.
        Scene(() => {
            Scenes.LevelButton("Button12");
            Scenes.LevelButton("Button3");
        });
        Assert.Equal(12, Button(12).level);
        Assert.Equal(3, Button(3).level);
    }

    [Fact]
    public void LoadingWidgetClearsAdsThenLoadsTheLevelAsItsCarMoves() {
        // Both ad objects are created first, so the test can show that the widget removes them on
        // its first frame.
        UnityEngine.Object.Instantiate(Resources.Load("housead"));
        UnityEngine.Object.Instantiate(Resources.Load("moregames"));
        GameData.currentLevel = 2;
        int ads = AdsHandler.Instance.requests;
        GameData.InstantiateLoading(new Vector3(0, -1000, -2));
        LoadingWidgetControl widget = Find<LoadingWidgetControl>("LoadingWidget");
        Assert.Equal(new Vector3(0, -1000, -2), widget.transform.position);
        Run(1);
        Assert.Null(GameObject.Find("housead"));
        Assert.Null(GameObject.Find("moregames"));
        Assert.Equal("Dot", widget.animation1.playing);
        // No load has started after 42 frames, so the loop waits for the frame on which it begins.
        Run(42);
        Assert.Null(widget.loadingOperation);
        while (widget.loadingOperation == null) {
            Run(1);
        }
        Run(1);
        // One frame into loading the progress is 0.25, and the car sits at x = -2.5.
        Assert.Equal(0.25f, widget.loadingOperation.progress);
        Assert.Equal(-2.5f, widget.car.transform.localPosition.x);
        // No ad is requested while loading, only once the level has loaded, three frames later.
        Assert.Equal(ads, AdsHandler.Instance.requests);
        Run(3);
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal(ads + 1, AdsHandler.Instance.requests);
    }

    static HelpControl Help() {
        Scene(() => {
            HelpControl help = Scenes.Make("Help").AddComponent<HelpControl>();
            help.pagesParent = Scenes.Make("Pages");
            // Pages can scroll from 0 to 10 units, and the scrollbar value is their share of that
            // range.
            help.limitVector = new Vector2(0, 10);
            help.bgMusic = help.gameObject.AddComponent<AudioSource>();
            help.b_Goback = Scenes.Button("Back", help.gameObject, 0);
            help.silder = Scenes.Make("Scrollbar").AddComponent<tk2dUIScrollbar>();
            help.camera = Scenes.Make("Camera", null, -6.4f, -3.6f).AddComponent<Camera>();
        });
        return Find<HelpControl>("Help");
    }

    /// <summary>Presses at (x, y) pixels, moves up by dy pixels and lets go.</summary>
    static void Drag(float x, float y, float dy) {
        // Each phase gets its own frame: the press, the move while held, then the release.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseDown = true;
        Run(1);
        Input.mousePosition = new Vector3(x, y + dy, 0);
        Run(1);
        Input.mouseUp = true;
        Run(1);
    }

    [Fact]
    public void HelpPlaysMusicScrollsByDragAndEscapeGoesBack() {
        HelpControl help = Help();
        Assert.True(help.bgMusic.isPlaying);
        // A drag of 300 pixels up moves the pages 3 units, which is 3/10 of the range, so the
        // scrollbar shows 0.3.
        Drag(800, 100, 300);
        Assert.Equal(3, help.pagesParent.transform.position.y, 3);
        Assert.Equal(0.3f, help.silder.Value, 3);
        Input.keyUp = KeyCode.Escape;
        Run(1);
        Assert.Equal("StartSurface", Application.loadedLevelName);
        // The Back button goes to the start screen as well, just as Escape does.
        Help().b_Goback.Release();
        Assert.Equal("StartSurface", Application.loadedLevelName);
    }

    [Fact]
    public void HelpScrollIsHeldAtItsLimitsFollowsTheScrollbarAndIgnoresTheLeftSide() {
        HelpControl help = Help();
        // An oversized drag stops at 10 with the scrollbar at 1, and an oversized drag back stops
        // at 0.
        Drag(800, 0, 2000);
        Assert.Equal(10, help.pagesParent.transform.position.y);
        Assert.Equal(1, help.silder.Value);
        Drag(800, 2000, -3000);
        Assert.Equal(0, help.pagesParent.transform.position.y);
        Assert.Equal(0, help.silder.Value);
        // Setting the scrollbar moves the pages: 0.5 of 10 is 5.
        help.silder.Value = 0.5f;
        Run(1);
        Assert.Equal(5, help.pagesParent.transform.position.y);
        // A drag starting at x = 300 is ignored and leaves the pages at 5.
        Drag(300, 0, 200);
        Assert.Equal(5, help.pagesParent.transform.position.y);
    }

    [Fact]
    public void TipShowsOnceWhenItsRenderedPointIsWithin40Units() {
        Load("Level1");
        Renderer point = Find<Renderer>("TipPoint");
        tk2dSprite tip = GameMain.GetInstance().tip;
        // At the start the tip stays hidden for three frames.
        Run(3);
        Assert.False(tip.renderer.enabled);
        // With the point's renderer off, moving the car to x = 70 shows no tip; turning it back on
        // shows the "DogAhead" tip within two frames.
        point.enabled = false;
        Run(1);
        GameObject.Find("Car").transform.position = new Vector3(70, 0, 0);
        Run(3);
        Assert.False(tip.renderer.enabled);
        point.enabled = true;
        Run(2);
        Assert.True(tip.renderer.enabled);
        Assert.Equal("DogAhead", tip.spriteNames[tip.spriteId]);
        // Once hidden, the tip stays hidden, so it appears only once.
        tip.renderer.enabled = false;
        Run(3);
        Assert.False(tip.renderer.enabled);
    }

    [Fact]
    public void PauseFreezesTheCarAndGivesItsVelocitiesBack() {
        Load("Level1");
        Rigidbody body = Find<Rigidbody>("Car");
        body.velocity = new Vector3(5, 0, 0);
        body.angularVelocity = new Vector3(0, 0, 1);
        GameData.isStop = true;
        Run(1);
        Assert.True(body.isKinematic);
        // The velocities are zeroed while frozen, so the values seen afterwards are the saved
        // ones, 5 along x and 1 about z.
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector3.zero;
        Run(1);
        GameData.isStop = false;
        Run(1);
        Assert.False(body.isKinematic);
        Assert.Equal(new Vector3(5, 0, 0), body.velocity);
        Assert.Equal(new Vector3(0, 0, 1), body.angularVelocity);
    }

    [Fact]
    public void ChangeSceneShowsTheProgressThenLoadsTheScene() {
        changeScene.changeSceneName = "ChooseLevel";
        Scene(() => {
            tk2dTextMesh text = Scenes.Text("Progress", null);
            text.gameObject.AddComponent<changeScene>().text = text;
        });
        Run(1);
        // After one frame the progress text reads "0.25", and the named scene has loaded three
        // frames later.
        Assert.Equal("0.25", Find<tk2dTextMesh>("Progress").text);
        Run(3);
        Assert.Equal("ChooseLevel", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingWidgetInstanceLogsEveryFrame() {
        Scene(() => Scenes.Make("Instance").AddComponent<LoadingWidgetInstance>());
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Run(2);
        Console.SetOut(console);
        // Two frames give two log lines, and splitting on the phrase leaves three pieces.
        Assert.Equal(3, log.ToString().Split("Update Instantiate").Length);
    }

    [Fact]
    public void ALevelStartsFreshCountsDownWhileRunningAndTheFinishOpensThePanel() {
        // Both flags start set, to show that loading the level clears the game-over flag.
        GameData.isGameOver = true;
        GameData.isStop = true;
        Load("Level1");
        Assert.False(GameData.isGameOver);
        // Load's frame and these 29 make 30 frames, one second, and the time shown is 59.
        Run(29);
        Assert.Equal(59, GameData.gameTime, 3);
        GameData.isStop = true;
        // While stopped, a further second leaves the time unchanged.
        Run(30);
        Assert.Equal(59, GameData.gameTime, 3);
        GameData.isStop = false;
        // Only the car touching the finish stops the game and opens the win panel; the dog
        // touching it does neither.
        Hit("Finish", "Dog");
        Assert.False(GameData.isStop);
        Hit("Finish");
        Assert.True(GameData.isStop);
        Assert.NotNull(GameObject.Find("GameWinMenu"));
    }
}
