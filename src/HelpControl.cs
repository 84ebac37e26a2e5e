/*
 * Scrolls a column of help pages vertically by dragging and keeps a scrollbar in step both ways.
 * The pages' y is held between limitVector.x and limitVector.y, and the scrollbar value is the
 * position's fraction of that range. When no drag is active, a scrollbar change moves the pages
 * instead. Escape returns to the start screen.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour {
    public GameObject pagesParent;
    public Vector2 limitVector;
    public static bool scaleFlag = false;
    bool isTouch = false;
    int currentPage = 0;
    float deltaTime;
    Vector3 begin;
    Vector3 tempPos;
    float initPos;
    public AudioSource bgMusic;
    public tk2dUIItem b_Goback;
    public tk2dUIScrollbar silder;
    float percent;

		public Camera camera;
	void OnEnable()
	{
		b_Goback.OnClick+=GameData.LoadStartSurface;
	}
	void OnDisable()
	{
		
		b_Goback.OnClick-=GameData.LoadStartSurface;

    }
    void Start () {
        bgMusic.mute = !GameData.isOnBgm;
        bgMusic.volume = GameData.bgmValue;
        if (GameData.isOnBgm) {
            bgMusic.Play();
        }
        // Pages start at the limitVector.x end with the scrollbar at 0, and tempPos keeps the x
        // and z from here for every later move.
        tempPos = pagesParent.transform.position;
        tempPos.y = limitVector.x;
        pagesParent.transform.position = tempPos;
        percent = 0;
        silder.Value = percent;
    }
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            GameData.LoadStartSurface();
        }

        if (Input.GetMouseButtonDown(0)) {
            begin = camera.ScreenToWorldPoint(Input.mousePosition);
            // A drag begins only when the press lands right of world x -3.
            if (begin.x > -3.0f) {
                initPos = pagesParent.transform.position.y;
                isTouch = true;
            }
        }
        if (isTouch) {
            tempPos.y = initPos + (camera.ScreenToWorldPoint(Input.mousePosition).y - begin.y);
            if (tempPos.y > limitVector.y) {
                tempPos.y = limitVector.y;
                pagesParent.transform.position = tempPos;
                // On hitting a limit the drag origin is reset to the current pointer, so moving
                // back responds at once instead of first retracing the overshoot.
                begin = camera.ScreenToWorldPoint(Input.mousePosition);
                initPos = pagesParent.transform.position.y;
            }
            else if (tempPos.y < limitVector.x) {
                tempPos.y = limitVector.x;
                pagesParent.transform.position = tempPos;
                begin = camera.ScreenToWorldPoint(Input.mousePosition);
                initPos = pagesParent.transform.position.y;
            }
            else {
                pagesParent.transform.position = tempPos;
            }
            // For example, limits 0 and 10 with y 2.5 give 0.25. The two limits must differ.
            percent = (tempPos.y - limitVector.x) / (limitVector.y - limitVector.x);
            silder.Value = percent;
        }
        else if(Mathf.Abs(silder.Value - percent) > 0.01f) {
            tempPos.y = limitVector.x + (limitVector.y - limitVector.x) * silder.Value;
            pagesParent.transform.position = tempPos;
            percent = silder.Value;
        }

        if (Input.GetMouseButtonUp(0)) {
            isTouch = false;
        }
    }

    
}
