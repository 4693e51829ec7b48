/*
 * Runs the level-four opening's five dialogue lines. At indexes 1 to 4, one skeleton gets a level
 * animation while the other is set to "daiji" or "moren". The two characters alternate in this
 * way, and AnimationStart runs both at normal speed.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level4OpeningUI : LevelOpeningUI
{
    public SkeletonAnimation andrina, ethan;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Index 0 and any index above 4 change nothing. For example, index 2 gives the character
    /// "lv4_2" and the other skeleton "moren", and index 3 reverses the roles.
    /// </summary>
    override protected void OnTextEnd(int index)
    {
        if (index == 1)
        {
            andrina.AnimationState.SetAnimation(0, "daiji", true);
            ethan.AnimationState.SetAnimation(0, "lv4_1", true);

        }
        else if (index == 2)
        {
            andrina.AnimationState.SetAnimation(0, "lv4_2", true);
            ethan.AnimationState.SetAnimation(0, "moren", true);

        }
        else if (index == 3)
        {
            andrina.AnimationState.SetAnimation(0, "daiji", true);
            ethan.AnimationState.SetAnimation(0, "lv4_2", true);

        }
        else if (index == 4)
        {
            andrina.AnimationState.SetAnimation(0, "lv4_3", true);
            ethan.AnimationState.SetAnimation(0, "moren", true);
        }
    }

    /// <summary>
    /// Both skeletons must be set to timeScale 1, since each is animated separately.
    /// </summary>
    override protected void AnimationStart()
    {
        andrina.timeScale = 1f;
        ethan.timeScale = 1f;
    }

    override protected void InitText()
    {
        // Five lines matched by index with five voice clips.
        words = new string[] { "Oh, thank God! You are awake! Do you feel better?" , "Yes, I’m fine. What happened?" , "I’m so sorry. I was testing my powers. I can't seem to control it very well." , "It's okay." , "Oh, my gosh! You are injured and really messed up! Come, let me help you." };
        sounds = new string[] { "sounds/levels/level4/1","sounds/levels/level4/2","sounds/levels/level4/3","sounds/levels/level4/4","sounds/levels/level4/5" };
    }
}
