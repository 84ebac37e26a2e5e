/*
 * Sets up one button on the level list from its saved grade. It parses the level number from the
 * button name, reads the same PlayerPrefs keys the win panel writes, lights one star per grade and
 * picks which of four landmark sprites is shown. Levels with no record stay locked unless they are
 * level 1 or the previous level has a grade above 0, and debug builds unlock everything. Press and
 * release swap the landmark between its idle and pressed forms.
 */
using UnityEngine;

public class LevelButtonControl : MonoBehaviour {
    public tk2dUIItem button;
    public tk2dSprite[] landMarks;
    [HideInInspector]
    public int level = -1;
    /// <summary>
    /// A value of -1 means no saved result.
    /// </summary>
    int grade = -1;
    public tk2dSprite star1;
    public tk2dSprite star2;
    public tk2dSprite star3;
    public int currenLandMarkIndex;
    // Use this for initialization
    void Start() {
        // The level number is the text after the "Button" prefix, so "Button12" gives 12. Any
        // other name format makes Convert throw.
        level = System.Convert.ToInt32(button.name.Substring("Button".Length));
        if (GameData.isDebugVersion) {
            grade = PlayerPrefs.GetInt("DebugLevel" + level.ToString(), -1);
        }
        else {
            grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
        }
        
        switch (grade) {
            case -1 :
                star1.spriteId = star1.GetSpriteIdByName("DarkStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                // A previous grade of 0 does not unlock this level. This check reads the normal
                // Level key even in debug builds, which unlock every button below anyway.
                if (level == 1 || PlayerPrefs.GetInt("Level" + (level - 1).ToString(), -1) > 0) {
                    button.enabled = true;
                    FreshLandMark(0);
                }
                else {
                    button.enabled = false;
                    // Locked buttons hide all landmarks, since show is false, and hide their stars
                    // as well.
                    FreshLandMark(0, false);
                    star1.renderer.enabled = false;
                    star2.renderer.enabled = false;
                    star3.renderer.enabled = false;
                }
                break;
            case 0 :
                star1.spriteId = star1.GetSpriteIdByName("DarkStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                FreshLandMark(2);
                break;
            case 1 :
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                FreshLandMark(2);
                break;
            case 2 :
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("LightStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                FreshLandMark(2);
                break;
            case 3 :
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("LightStar");
                star3.spriteId = star3.GetSpriteIdByName("LightStar");
                FreshLandMark(2);
                break;
        }
        if (GameData.isDebugVersion) {
            button.enabled = true;
            FreshLandMark(2);
            star1.renderer.enabled = true;
            star2.renderer.enabled = true;
            star3.renderer.enabled = true;
        }
    }
    void LoadLevel () {
        // Sets the level that the loading widget will load, then spawns that widget.
        GameData.currentLevel = level;
        GameData.InstantiateLoading(new Vector3(0, -1000, -2));
    }

    void OnDown () {
        // Index 3 is the pressed form for levels with a record or in debug builds, and index 1 is
        // the pressed form for levels without a record.
        if (grade > -1 || GameData.isDebugVersion) {
            FreshLandMark(3);
        }
        else {
            FreshLandMark(1);
        }
        ChooseLevelControl.GetInstance().FreshLevelText(this);
    }
    void OnRelease () {
    }
    
    void OnUp () {
        // Integer division rounds down to the even idle index, so 3 becomes 2 and 1 becomes 0.
        FreshLandMark(currenLandMarkIndex / 2 * 2);
    }
    void FreshLandMark (int index, bool show = true) {
        // Needs at least four landmarks. All four are hidden, then only the chosen one is set to
        // show. An index past the array leaves all of them hidden and keeps the previous
        // currenLandMarkIndex.
        landMarks[0].renderer.enabled = false;
        landMarks[1].renderer.enabled = false;
        landMarks[2].renderer.enabled = false;
        landMarks[3].renderer.enabled = false;
        if (index < landMarks.Length) {
            landMarks[index].renderer.enabled = show;
            currenLandMarkIndex = index;
        }
    }
}
