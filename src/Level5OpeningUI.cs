/*
 * Runs the level 5 dialogue of five voiced lines and switches the two characters' looping
 * animations as certain lines end.
 */
using UnityEngine;
using Spine.Unity;

public class Level5OpeningUI : LevelOpeningUI
{
    public SkeletonAnimation andrina;
    public SkeletonAnimation ethan;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The base class calls this with the index of the line that just ended. Only indices 2, 3 and
    /// 4 change poses; any other index keeps the current animations.
    /// </summary>
    protected override void OnTextEnd(int index)
    {
        if (index == 2)
        {
            andrina.AnimationState.SetAnimation(0, "lv5_1", true);
            ethan.AnimationState.SetAnimation(0, "moren", true);
        }
        else if (index == 3)
        {
            andrina.AnimationState.SetAnimation(0, "daiji", true);
            ethan.AnimationState.SetAnimation(0, "lv4_2", true);
        }
        else if(index == 4)
        {
            andrina.AnimationState.SetAnimation(0, "lv5_2", true);
            ethan.AnimationState.SetAnimation(0, "moren", true);
        }
    }

    /// <summary>
    /// Runs when the dialogue starts, either right away or after an unlock. A timeScale of 1 plays
    /// both skeletons at normal speed.
    /// </summary>
    protected override void AnimationStart()
    {
        andrina.timeScale = 1;
        ethan.timeScale = 1;
    }

    protected override void InitText()
    {
        words = new string[] { "I feel much better. Thank you so much!",
     "My mom is the enchantress of The North Sea. Maybe she can help you.",
 "Really? Please, take me to visit her!",
 "Ok, no problem!",
 "Thank you so much! Please wait for a moment. I need to prepare for it." };
        // Each clip path matches the line at the same index in words.
        sounds = new string[] { "sounds/levels/level5/1", "sounds/levels/level5/2", "sounds/levels/level5/3", "sounds/levels/level5/4", "sounds/levels/level5/5" };
    }

}
