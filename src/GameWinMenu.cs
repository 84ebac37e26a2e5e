/*
 * Runs the level-complete panel. On Start it grades the remaining time against GameData's gold,
 * silver and copper thresholds, stores the best grade in PlayerPrefs, and plays an entrance that
 * grows the background and then each earned star in turn. The last star tween's completion, or the
 * background's for grade 0, calls ShowButton, which slides the four buttons from x = tweenVector.y
 * to x = tweenVector.x. Next advances GameData.currentLevel and loads it behind the loading
 * widget, reset reloads the current scene, and the other two buttons go through GameData's scene
 * loaders.
 */
using UnityEngine;

public class GameWinMenu : MonoBehaviour {
    public GameObject s1;
    public GameObject s2;
    public GameObject s3;
    /// <summary>
    /// Indexes 0 to 2 are the stars that grow in. Indexes 3 to 5 are shown at once at full scale
    /// and spun by Play1, Play2 and Play3 as the matching lower star starts growing, so the array
    /// needs at least six entries.
    /// </summary>
    public tk2dSprite[] stars;
    public GameObject menubg;
    public tk2dUIItem nextButton;
    public tk2dUIItem backButton;
    public tk2dUIItem resetButton;
    public tk2dUIItem chooseButton;
    public float showtime;
    public AudioSource starSound;
    public AudioSource winSound;
    public Vector2 tweenVector;
    public Vector3 tempPosition;
    public AudioSource menuChange;
    public GameObject loadingPlayerPrefs;
    float m_time = 0.5f;
    /// <summary>
    /// Set from gameTime in Start, 0 to 3, and saved by SaveGrade.
    /// </summary>
    int grade;

	void OnEnable()
	{
		chooseButton.OnClick+=GameData.LoadChooseLevel;
		backButton.OnClick+=GameData.LoadStartSurface;
		
	}
	void OnDisable()
	{
		chooseButton.OnClick-=GameData.LoadChooseLevel;
		backButton.OnClick-=GameData.LoadStartSurface;
	}
    private void LoadChooseLevel() {
        Application.LoadLevel("ChooseLevel");
    }

    private void LoadStartSurface() {
        Application.LoadLevel("StartSurface");
    }

    /// <summary>
    /// Keeps only the best result. The default -1 means no record, so even grade 0 is stored on a
    /// first finish. For example, with currentLevel 4, a stored 1 and a new grade 2, Level4 becomes
    /// 2, and a later grade 1 leaves it at 2. Debug builds write a separate DebugLevel key.
    /// </summary>
    private void SaveGrade() {
        if (GameData.isDebugVersion) {
            if (grade > PlayerPrefs.GetInt("DebugLevel" + GameData.currentLevel, -1)) {
                PlayerPrefs.SetInt("DebugLevel" + GameData.currentLevel, grade);
            }
        }
        else {
            if (grade > PlayerPrefs.GetInt("Level" + GameData.currentLevel, -1)) {
                PlayerPrefs.SetInt("Level" + GameData.currentLevel, grade);
            }
        }
    }


	// Use this for initialization
	void Start () {
        // Loads and spawns the housead prefab from Resources, then detaches this panel from its
        // parent so it sits at the scene root.
        Instantiate(Resources.Load("housead"));
        gameObject.transform.parent = null;
        Car.GetInstance().whistle.Stop();
        // Reset and next are wired once in Start, while choose and back are managed in OnEnable
        // and OnDisable.
        resetButton.OnClick += OnReset;
        nextButton.OnClick += OnNextLevel;
        // All stars start at zero scale, and the grade switch below then reveals only the ones
        // earned.
        for (int i = 0; i < stars.Length; i++) {
            stars[i].gameObject.transform.localScale = Vector3.zero;
        }
        tempPosition = nextButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        nextButton.transform.localPosition = tempPosition;

        tempPosition = backButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        backButton.transform.localPosition = tempPosition;
        tempPosition = resetButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        resetButton.transform.localPosition = tempPosition;
        tempPosition = chooseButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        chooseButton.transform.localPosition = tempPosition;
        tempPosition = Vector3.one;
        tempPosition.x = 0;
        menubg.transform.localScale = tempPosition;
        menuChange.volume = GameData.soundValue;
        // The thresholds are checked from highest to lowest, so winGold should be ≥ winSilver ≥
        // winCopper. For example, with gold 30, silver 20 and copper 10, a time of 25 gives grade
        // 2.
        if (GameData.gameTime >= GameData.winGold) {
            grade = 3;
        }
        else if (GameData.gameTime >= GameData.winSilver) {
            grade = 2;
        }
        else if (GameData.gameTime >= GameData.winCopper) {
            grade = 1;
        }
        else {
            grade = 0;
        }
        m_time = 0.5f;
        // Tweens appended to the sequence run one after another. For grade 3 the background takes
        // 0.4 s, then the stars take 0.375 s, 0.5 s and 0.625 s in turn before ShowButton.
        Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence();
        // Grade 3 shows every star, grade 2 shows the outer two (0 and 2), and grade 1 shows the
        // middle one (1), each with its partner from 3 to 5.
        switch (grade) {
            case 3 :
                sequence.Append(Holoville.HOTween.HOTween.To(menubg.transform, m_time * 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect)));
                stars[3].gameObject.transform.localScale = Vector3.one;
                stars[4].gameObject.transform.localScale = Vector3.one;
                stars[5].gameObject.transform.localScale = Vector3.one;

                sequence.Append(Holoville.HOTween.HOTween.To(stars[0].gameObject.transform, m_time * 0.75f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play1)));
				sequence.Append(Holoville.HOTween.HOTween.To(stars[1].gameObject.transform, m_time  * 1f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play2)));
				sequence.Append(Holoville.HOTween.HOTween.To(stars[2].gameObject.transform, m_time * 1.25f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play3).OnComplete(ShowButton)));
                break;
            case 2 :
				sequence.Append(Holoville.HOTween.HOTween.To(menubg.transform, m_time * 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnComplete(PlayEffect)));
                stars[3].gameObject.transform.localScale = Vector3.one;
                stars[5].gameObject.transform.localScale = Vector3.one;
				sequence.Append(Holoville.HOTween.HOTween.To(stars[0].gameObject.transform, m_time * 0.75f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play1)));
				sequence.Append(Holoville.HOTween.HOTween.To(stars[2].gameObject.transform, m_time * 1.25f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play3).OnComplete(ShowButton)));
                break;
            case 1 :
				sequence.Append(Holoville.HOTween.HOTween.To(menubg.transform, m_time * 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnComplete(PlayEffect)));
                stars[4].gameObject.transform.localScale = Vector3.one;
				sequence.Append(Holoville.HOTween.HOTween.To(stars[1].gameObject.transform, m_time, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(Play2).OnComplete(ShowButton)));
                break;
            case 0 :
				// Grade 0 does not use the sequence and has no star, so the buttons slide in once
				// the background has grown.
				Holoville.HOTween.HOTween.To(menubg.transform, m_time * 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnComplete(() => { PlayEffect(); ShowButton(); }));
                break;
        }
        sequence.Play();
        // Saving happens at once in Start, before the animation finishes, so leaving the scene
        // early still keeps the grade.
        SaveGrade();
	}
    public void ShowButton () {
        // With m_time at 0.4, the next, reset, choose and back buttons slide in over 0.3 s, 0.4 s,
        // 0.5 s and 0.6 s.
        m_time = 0.4f;
        tempPosition = nextButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(nextButton.transform, m_time * 0.75f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = resetButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(resetButton.transform, m_time, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = chooseButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(chooseButton.transform, m_time * 1.25f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = backButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(backButton.transform, m_time * 1.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
    }
    public void OnNextLevel () {
        nextButton.enabled = false;

        // Past the last level it goes back to ChooseLevel only.
        GameData.currentLevel++;

        // For example, with totalLevel 10, finishing level 10 makes currentLevel 11 and sends the
        // player to the level list instead of loading a level.
        if (GameData.currentLevel > GameData.totalLevel) {
            GameData.LoadChooseLevel();
            return;
        }
        // Otherwise the loading widget is spawned and the incremented level loads after the 3
        // second wait.
        GameData.InstantiateLoading(new Vector3(-12.13993f, -27.93769f, -4));
        StartCoroutine(GameData.WaitAndLoadLevel(3f));
    }
    public void Play1 () {
        if (GameData.isOnSound) {
            // Play1, Play2 and Play3 use pitches 1.0, 1.2 and 1.6, so each later star's sound
            // plays higher.
            starSound.pitch = 1.0f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
		// Each star spin is a relative 360 degree z rotation over m_time * 5 (2.5 s at 0.5),
		// restarting forever.
		Holoville.HOTween.HOTween.To(stars[3].gameObject.transform, m_time * 5, new Holoville.HOTween.TweenParms().Prop("rotation", new Vector3(0f, 0f, 360), true).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Restart));
    }
    public void Play2 () {
        if (GameData.isOnSound) {
            starSound.pitch = 1.2f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
		Holoville.HOTween.HOTween.To(stars[4].gameObject.transform, m_time * 5, new Holoville.HOTween.TweenParms().Prop("rotation", new Vector3(0f, 0f, 360), true).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Restart));
    }
    public void Play3 () {
        if (GameData.isOnSound) {
            starSound.pitch = 1.6f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
		Holoville.HOTween.HOTween.To(stars[5].gameObject.transform, m_time * 5, new Holoville.HOTween.TweenParms().Prop("rotation", new Vector3(0f, 0f, 360), true).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Restart));
    }
    public void PlayEffect () {
        if (GameData.isOnSound) {
            menuChange.Stop();
            menuChange.pitch = 1.0f;
            menuChange.Play();
        }
    }
    /// <summary>
    /// PlayEffect1 to PlayEffect3 repeat PlayEffect at pitches 1.3, 1.6 and 1.9.
    /// </summary>
    public void PlayEffect1 () {
        if (GameData.isOnSound) {
            menuChange.Stop();
            menuChange.pitch = 1.3f;
            menuChange.Play();
        }
    }
    public void PlayEffect2 () {
        if (GameData.isOnSound) {
            menuChange.Stop();
            menuChange.pitch = 1.6f;
            menuChange.Play();
        }
    }
    public void PlayEffect3 () {
        if (GameData.isOnSound) {
            menuChange.Stop();
            menuChange.pitch = 1.9f;
            menuChange.Play();
        }
    }
    private void OnReset()
    {
        // GameData.Reset runs before the current scene reloads by name.
        GameData.Reset();
        Application.LoadLevel(Application.loadedLevelName);
    }
	
	
    void Update () {

	}
}
