// Stand-in for 2D Toolkit (tk2d), a sprite and UI toolkit that renders: plain components holding
// what the scripts set, and a UI item the host presses and releases.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
    public event Action OnClick;
    /// <summary>Where the item sends the method names below, as set in the inspector.</summary>
    public GameObject sendMessageTarget;
    public string onDownMethod;
    public string onUpMethod;
    public string onClickMethod;
    public string onReleaseMethod;

    public void Press() {
        Send(onDownMethod);
    }

    /// <summary>Released over the item: up, then click, then release. A disabled item does nothing.</summary>
    public void Release() {
        Send(onUpMethod);
        if (enabled && OnClick != null) {
            OnClick();
        }
        Send(onClickMethod);
        Send(onReleaseMethod);
    }

    void Send(string methodName) {
        if (enabled && sendMessageTarget != null && !string.IsNullOrEmpty(methodName)) {
            sendMessageTarget.SendMessage(methodName);
        }
    }
}

public class tk2dSprite : MonoBehaviour {
    public int spriteId;
    /// <summary>The names of the sprites in its collection, by id.</summary>
    public string[] spriteNames = new string[0];

    public int GetSpriteIdByName(string name) {
        return Array.IndexOf(spriteNames, name);
    }
}

public class tk2dTextMesh : MonoBehaviour {
    public string text = "";

    /// <summary>Nothing to draw here: the text is what shows.</summary>
    public void Commit() {
    }
}

public class tk2dUIScrollbar : MonoBehaviour {
    public float Value;
}

public class tk2dSpriteAnimator : MonoBehaviour {
    public string playing;

    public void Play(string clipName) {
        playing = clipName;
    }
}
