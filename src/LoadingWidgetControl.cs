using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loading screen: it clears leftover ad objects, starts the async level load after a delay and
/// moves the car along the progress bar.
/// </summary>
public class LoadingWidgetControl : MonoBehaviour {
    public tk2dSpriteAnimator animation1;
    public tk2dSprite car;
    public AsyncOperation loadingOperation;
    public Vector2 limitVector;
    public Vector3 positionVector;
	// Use this for initialization
	void Start () {
        Destroy(GameObject.Find("housead"));
        Destroy(GameObject.Find("moregames"));
        StartCoroutine(LoadNow());
        animation1.Play("Dot");
        positionVector = car.gameObject.transform.localPosition;
        if (loadingOperation != null) {
            // loadingOperation is still null here because LoadNow waits first, so this branch
            // runs only if the field was assigned from outside before Start.
            positionVector.x = limitVector.x + (limitVector.y - limitVector.x) * loadingOperation.progress;
            car.gameObject.transform.localPosition = positionVector;
        }
	}

    void OnDestroy()
    {
        AdsHandler.Instance.LoadAd();
    }
    IEnumerator LoadNow ()
    {
        // The 1.5 s wait keeps the loading screen on show before the scene load begins.
        yield return new WaitForSeconds(1.5f);
        loadingOperation = Application.LoadLevelAsync("Level" + GameData.currentLevel.ToString());
    }
	// Update is called once per frame
	void Update () {
        if (loadingOperation == null) {
            return;
        }
        // progress runs from 0 to 1, so the car x goes from limitVector.x to limitVector.y. In
        // Unity it stalls near 0.9 until activation.
        positionVector.x = limitVector.x + (limitVector.y - limitVector.x) * loadingOperation.progress;
        car.gameObject.transform.localPosition = positionVector;
        
	}
}
