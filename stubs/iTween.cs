// Stand-in for iTween, a tween library: only MoveTo without a position, which the scripts use as a
// timer. It waits "time" seconds, then sends "oncomplete" to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    float time;
    float elapsed;
    string oncomplete;

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        iTween tween = target.AddComponent<iTween>();
        tween.time = Convert.ToSingle(args["time"]);
        tween.oncomplete = (string)args["oncomplete"];
    }

    void Update() {
        elapsed += Time.deltaTime;
        if (elapsed >= time) {
            enabled = false;
            if (oncomplete != null) {
                gameObject.SendMessage(oncomplete);
            }
        }
    }
}
