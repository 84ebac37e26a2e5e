/*
 * The last instance to wake is returned by GetInstance; FreshLevelText writes "Level " plus the
 * button's level into the text mesh, then calls Commit.
 */
using UnityEngine;

public class ChooseLevelControl : MonoBehaviour {
    public tk2dTextMesh levelText;
    private static ChooseLevelControl instance;

    public static ChooseLevelControl GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }
    public void FreshLevelText(LevelButtonControl button) {
        levelText.text = "Level " + button.level;
        levelText.Commit();
    }
}
