/*
 * Shows the failure panel once a run ends and routes its buttons to the start screen, a level
 * reload or the level list. Start hides everything and parks the buttons and tip at x =
 * tweenVector.y. Update polls GameData, and on the first game over or expired timer it calls Show,
 * which grows the background and slides each item to x = tweenVector.x. The isOn flag makes this
 * happen only once per scene.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {
    public tk2dUIItem chooseButton;
    public tk2dUIItem retryButton;
    public tk2dUIItem backButton;
    public tk2dSprite textSprit;
    public AudioSource gameOverSound;
    public bool isOn;
    public Vector2 tweenVector;
    public Vector3 tempPosition;
    public AudioSource menuChange;
    public GameObject menubg;
    public GameObject collider;
    public tk2dTextMesh gameoverTip;
    private float m_time = 0.5f;
    /// <summary>
    /// Set in Awake, so GetInstance returns null before this panel has woken.
    /// </summary>
    private static GameOverMenu instance;

    public static GameOverMenu GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }
    void OnEnable() {
        // Adding the handlers here and removing the same ones in OnDisable keeps a click from
        // firing twice after the object is disabled and re-enabled.
        backButton.OnClick += GameData.LoadStartSurface;
        retryButton.OnClick += OnReset;
        chooseButton.OnClick += GameData.LoadChooseLevel;

    }
    void OnDisable() {
        backButton.OnClick -= GameData.LoadStartSurface;
        retryButton.OnClick -= OnReset;
        chooseButton.OnClick -= GameData.LoadChooseLevel;

    }
    // Use this for initialization
    void Start() {
        // An x and y scale of 0 hides the whole panel until StartShowPauseMenu restores it when
        // the background tween starts playing.
        transform.localScale = new Vector3(0, 0, 1);
        tempPosition = backButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        backButton.transform.localPosition = tempPosition;
        tempPosition = retryButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        retryButton.transform.localPosition = tempPosition;
        tempPosition = chooseButton.transform.localPosition;
        tempPosition.x = tweenVector.y;
        chooseButton.transform.localPosition = tempPosition;
        tempPosition = gameoverTip.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.y;
        gameoverTip.gameObject.transform.localPosition = tempPosition;
        // The background keeps full y and z scale but starts with zero width, so Show's tween to
        // Vector3.one opens it horizontally.
        tempPosition = Vector3.one;
        tempPosition.x = 0;
        menubg.transform.localScale = tempPosition;
        menuChange.volume = GameData.soundValue;
    }
    private void OnReset() {
        GameData.InstantiateLoading(new Vector3(-12.13993f,-27.93769f, - 4));
        StartCoroutine(GameData.WaitAndLoadLevel(3f));
    }
    // Update is called once per frame
    void Update() {
        // This path expects whoever set isGameOver to have already put a message in the tip, as
        // the collision handler does. isOn is set right after Show, so later frames skip both
        // branches.
        if (GameData.isGameOver && !isOn) {
            Show();
            isOn = true;
            if (GameData.isOnBgm) {
                // Only the oncomplete callback of this 0.5 s iTween is relied on here. It calls
                // PlayGameOverSound by name, so that method must keep its name.
                iTween.MoveTo(this.gameObject, iTween.Hash("name", "playGameOverSound", "time", 0.5, "oncomplete", "PlayGameOverSound"));
            }
        }

        if (GameData.gameTime <= 0 && !isOn) {
            Show();
            isOn = true;
            SetGameOverTip(GameData.gameOverMsg[3]);
            GameData.isGameOver = true;
            if (GameData.isOnBgm) {
                iTween.MoveTo(this.gameObject, iTween.Hash("name", "playGameOverSound", "time", 0.5, "oncomplete", "PlayGameOverSound"));
            }
        }
    }
    public void PlayGameOverSound () {
        gameOverSound.volume = GameData.bgmValue;
        gameOverSound.loop = false;
        gameOverSound.Play();
    }
    public void Show () {
        Instantiate(Resources.Load("housead"));
        Car.GetInstance().whistle.Stop();
        collider.transform.localScale = Vector3.one;
        // With m_time at 0.5 the entrance is staggered: background 0.4 s, retry 0.5 s, choose
        // 0.625 s, back 0.75 s and tip 0.875 s. Every piece but the tip plays the menu sound when
        // it lands.
        Holoville.HOTween.HOTween.To(menubg.transform, m_time * 0.8f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).OnPlay(StartShowPauseMenu).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = retryButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(retryButton.transform, m_time, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = chooseButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(chooseButton.transform, m_time * 1.25f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = backButton.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(backButton.transform, m_time  * 1.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(PlayEffect));
        tempPosition = gameoverTip.gameObject.transform.localPosition;
        tempPosition.x = tweenVector.x;
		Holoville.HOTween.HOTween.To(gameoverTip.transform, m_time * 1.75f, new Holoville.HOTween.TweenParms().Prop("localPosition", tempPosition).Ease(Holoville.HOTween.EaseType.Linear));
    }
    void StartShowPauseMenu () {
        // Makes the panel visible only once the background tween actually starts, and sets isStop
        // in GameData.
        gameObject.transform.localScale = Vector3.one;
        GameData.isStop = true;
    }
    public void SetGameOverTip (string result) {
        gameoverTip.text = result;
        gameoverTip.Commit();
    }
    public void PlayEffect () {
        if (GameData.isOnSound) {
            menuChange.Stop();
            menuChange.pitch = 1.0f;
            menuChange.Play();
        }
    }
}
