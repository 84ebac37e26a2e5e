/*
 * Register maps each scene name to a builder that the engine runs when that scene loads. It also
 * builds the LoadingWidget and GameWinMenu prefabs, which stay idle until copied. Make, Sprite,
 * Button and Text each create one named object, optionally under a parent, and add a component;
 * the builders use them and wire each script's public fields to what they create. Other code finds
 * these objects by the names given here, such as Car, Dog, Finish and Button1 to Button3.
 */
using UnityEngine;

/// <summary>
/// The scenes and prefabs the editor would hold, built in code with their fields set as the scenes
/// set them. Art is blank: a sprite is a placeholder that knows its collection's names.
/// </summary>
public static class Scenes {
    public static void Register() {
        Engine.scenes["ChooseLevel"] = ChooseLevel;
        // Every level from 1 to totalLevel, 3 here, uses the same builder, so Level1 to Level3 are
        // alike.
        for (int n = 1; n <= GameData.totalLevel; n++) {
            Engine.scenes["Level" + n] = Level;
        }
        Engine.Prefab("LoadingWidget", LoadingWidget);
        Engine.Prefab("GameWinMenu", GameWinMenu);
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
        GameObject made = new GameObject(name);
        // The parent is set before the position because setting a parent keeps the world position.
        // In the other order, a local (0, 2) under a parent at (100, 0) would be kept as world (0,
        // 2) and end up as local (-100, 2).
        if (parent != null) {
            made.transform.parent = parent.transform;
        }
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    public static tk2dSprite Sprite(string name, GameObject parent, params string[] spriteNames) {
        GameObject made = Make(name, parent);
        // The Renderer lets the sprite be shown or hidden through renderer.enabled, and the order
        // of spriteNames sets the ids, such as 0 for DarkStar.
        made.AddComponent<Renderer>();
        tk2dSprite sprite = made.AddComponent<tk2dSprite>();
        sprite.spriteNames = spriteNames;
        return sprite;
    }

    public static tk2dUIItem Button(string name, GameObject parent, float y) {
        return Make(name, parent, 0, y).AddComponent<tk2dUIItem>();
    }

    public static tk2dTextMesh Text(string name, GameObject parent) {
        return Make(name, parent).AddComponent<tk2dTextMesh>();
    }

    static void ChooseLevel() {
        ChooseLevelControl control = Make("ChooseLevelControl").AddComponent<ChooseLevelControl>();
        control.levelText = Text("LevelText", control.gameObject);
        for (int n = 1; n <= GameData.totalLevel; n++) {
            LevelButton("Button" + n);
        }
    }

    public static LevelButtonControl LevelButton(string name) {
        tk2dUIItem button = Button(name, null, 0);
        // Pointing the target at the button's own object sends the messages named below to
        // components there, including the LevelButtonControl added next.
        button.sendMessageTarget = button.gameObject;
        button.onDownMethod = "OnDown";
        button.onUpMethod = "OnUp";
        button.onClickMethod = "LoadLevel";
        button.onReleaseMethod = "OnRelease";
        LevelButtonControl control = button.gameObject.AddComponent<LevelButtonControl>();
        control.button = button;
        // There are four land mark sprites with no names, then three star sprites whose id 0 is
        // DarkStar and id 1 is LightStar.
        control.landMarks = new tk2dSprite[4];
        for (int i = 0; i < 4; i++) {
            control.landMarks[i] = Sprite("LandMark" + i, button.gameObject);
        }
        control.star1 = Sprite("Star1", button.gameObject, "DarkStar", "LightStar");
        control.star2 = Sprite("Star2", button.gameObject, "DarkStar", "LightStar");
        control.star3 = Sprite("Star3", button.gameObject, "DarkStar", "LightStar");
        return control;
    }

    static void Level() {
        GameObject car = Make("Car");
        car.AddComponent<Car>().whistle = car.AddComponent<AudioSource>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<physicStop>();
        GameMain main = Make("GameMain").AddComponent<GameMain>();
        main.tip = Sprite("Tip", main.gameObject, "SlowDown", "DogAhead");
        // The tip starts hidden; TipPoint at x 100 carries the DogAhead tip name and lies on the
        // car's way to the dog at x 150 and the finish at x 300.
        main.tip.renderer.enabled = false;
        IsRendering tipPoint = Make("TipPoint", null, 100, 0).AddComponent<IsRendering>();
        tipPoint.gameObject.AddComponent<Renderer>();
        tipPoint.tipName = "DogAhead";
        JingtaiBody dog = Make("Dog", null, 150, 20).AddComponent<JingtaiBody>();
        dog.type = "Dog";
        dog.hitSound = dog.gameObject.AddComponent<AudioSource>();
        Make("Finish", null, 300, 0).AddComponent<FinishBody>();

        GameOverMenu menu = Make("GameOverMenu").AddComponent<GameOverMenu>();
        GameObject panel = menu.gameObject;
        // The menu's buttons stack down the panel at y 2, 0 and -2.
        menu.retryButton = Button("Retry", panel, 2);
        menu.chooseButton = Button("Choose", panel, 0);
        menu.backButton = Button("Back", panel, -2);
        menu.textSprit = Sprite("GameOverText", panel);
        menu.gameOverSound = panel.AddComponent<AudioSource>();
        menu.menuChange = panel.AddComponent<AudioSource>();
        menu.menubg = Sprite("Background", panel).gameObject;
        menu.collider = Make("Collider", panel);
        menu.gameoverTip = Text("GameOverTip", panel);
        menu.tweenVector = new Vector2(0, 20);
    }

    static GameObject LoadingWidget() {
        LoadingWidgetControl widget = Make("LoadingWidget").AddComponent<LoadingWidgetControl>();
        widget.animation1 = Make("Dot", widget.gameObject).AddComponent<tk2dSpriteAnimator>();
        widget.car = Sprite("LoadingCar", widget.gameObject);
        widget.limitVector = new Vector2(-5, 5);
        return widget.gameObject;
    }

    static GameObject GameWinMenu() {
        GameWinMenu menu = Make("GameWinMenu").AddComponent<GameWinMenu>();
        GameObject panel = menu.gameObject;
        // Program reads stars 0 to 2 as the shown stars and 3 to 5 as the spinning ones.
        menu.stars = new tk2dSprite[6];
        for (int i = 0; i < 6; i++) {
            menu.stars[i] = Sprite("Star" + i, panel);
        }
        menu.menubg = Sprite("Background", panel).gameObject;
        menu.nextButton = Button("Next", panel, 3);
        menu.resetButton = Button("Reset", panel, 1);
        menu.chooseButton = Button("Choose", panel, -1);
        menu.backButton = Button("Back", panel, -3);
        menu.starSound = panel.AddComponent<AudioSource>();
        menu.winSound = panel.AddComponent<AudioSource>();
        menu.menuChange = panel.AddComponent<AudioSource>();
        menu.tweenVector = new Vector2(0, 20);
        // Prefab stores this object without running it, and Instantiate makes the running copies.
        return panel;
    }
}
