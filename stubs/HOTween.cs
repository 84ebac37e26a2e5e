// Stand-in for HOTween (Holoville.HOTween), a tween library: a small working replacement that moves a
// transform's field linearly over time, advanced by the engine loop every frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {

public enum EaseType { Linear }

public enum LoopType { Restart }

public class TweenParms {
    internal string property;
    internal Vector3 endValue;
    internal bool relative;
    internal Action onPlay;
    internal Action onComplete;
    internal int loops = 1;

    public TweenParms Prop(string name, Vector3 value, bool isRelative = false) {
        property = name;
        endValue = value;
        relative = isRelative;
        return this;
    }

    /// <summary>Every tween here moves linearly.</summary>
    public TweenParms Ease(EaseType easeType) {
        return this;
    }

    public TweenParms OnPlay(Action callback) {
        onPlay = callback;
        return this;
    }

    public TweenParms OnComplete(Action callback) {
        onComplete = callback;
        return this;
    }

    /// <summary>-1 loops for ever, restarting from the start value.</summary>
    public TweenParms Loops(int count, LoopType loopType) {
        // Only a negative count repeats; any positive count plays once here, while HOTween plays
        // it that many times.
        loops = count;
        return this;
    }
}

public class Tweener {
    internal Transform target;
    internal Tweener next;
    TweenParms parms;
    float duration;
    float elapsed;
    bool playing;
    FieldInfo field;
    Vector3 from;
    Vector3 to;

    internal Tweener(Transform target, float duration, TweenParms parms) {
        this.target = target;
        this.duration = duration;
        this.parms = parms;
    }

    /// <summary>Moves the tween on; true once it has completed.</summary>
    internal bool Step(float seconds) {
        if (!playing) {
            playing = true;
            // Only a public Transform field can be tweened here, so a property such as position
            // gives no field and the tween fails, while HOTween tweens properties too.
            field = typeof(Transform).GetField(parms.property);
            object start = field.GetValue(target);
            from = start is Quaternion rotation ? rotation.eulerAngles : (Vector3)start;
            to = parms.relative ? from + parms.endValue : parms.endValue;
            if (parms.onPlay != null) {
                parms.onPlay();
            }
        }
        elapsed += seconds;
        if (parms.loops < 0) {
            elapsed %= duration;
        }
        Vector3 value = from + (to - from) * Math.Min(1f, elapsed / duration);
        field.SetValue(target, field.FieldType == typeof(Quaternion) ? new Quaternion { eulerAngles = value } : (object)value);
        if (elapsed < duration) {
            return false;
        }
        if (parms.onComplete != null) {
            parms.onComplete();
        }
        return true;
    }
}

public static class HOTween {
    internal static List<Tweener> tweens = new List<Tweener>();

    /// <summary>Makes the tween and plays it at once.</summary>
    public static Tweener To(Transform target, float duration, TweenParms parms) {
        Tweener tweener = new Tweener(target, duration, parms);
        tweens.Add(tweener);
        return tweener;
    }

    internal static void Advance(float seconds) {
        foreach (Tweener tweener in tweens.ToArray()) {
            if (tweener.target.gameObject.destroyed) {
                tweens.Remove(tweener);
            }
            else if (tweener.Step(seconds)) {
                tweens.Remove(tweener);
                if (tweener.next != null) {
                    tweens.Add(tweener.next);
                }
            }
        }
    }
}

/// <summary>Plays its tweens one after another.</summary>
public class Sequence {
    List<Tweener> tweeners = new List<Tweener>();

    public void Append(Tweener tweener) {
        HOTween.tweens.Remove(tweener);
        if (tweeners.Count > 0) {
            tweeners[tweeners.Count - 1].next = tweener;
        }
        tweeners.Add(tweener);
    }

    public void Play() {
        if (tweeners.Count > 0) {
            HOTween.tweens.Add(tweeners[0]);
        }
    }
}
}
