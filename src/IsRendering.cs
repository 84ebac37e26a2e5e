/*
 * Shows a tip once, when its object is rendered within 40 units of the car. OnWillRenderObject
 * stamps the time, and a stamp that changed between frames means the object was drawn. After that,
 * inCameraView stays true and stops the check.
 */
using UnityEngine;

public class IsRendering : MonoBehaviour {
    public bool inCameraView;
    public string tipName;
    public float lastTime;
    public float curTime;
    public float distance;
    void Update ()
    {
        if (!inCameraView && Car.GetInstance() != null) {
            if (lastTime != curTime) {
                distance = Vector3.Distance(gameObject.transform.position, Car.GetInstance().gameObject.transform.position);
                if (distance < 40) {
                    inCameraView = true;
                    GameMain.GetInstance().OnShowTip(tipName);
                }
            }
            else {
                inCameraView = false;
                
            }
            lastTime = curTime;
        }
    }
    void OnWillRenderObject ()
    {
        curTime = Time.time;
    }
}
