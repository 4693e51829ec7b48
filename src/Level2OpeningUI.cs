/*
 * Runs the level-two opening dialogue: one line and its voice clip. It switches the character's
 * animation when the text callback reports index 1.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level2OpeningUI : LevelOpeningUI {

    public SkeletonAnimation andrina;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Only index 1 is acted on; any other index leaves the current animation playing.
    /// </summary>
    override protected void OnTextEnd(int index)
    {
        if (index == 1 )
        {
            andrina.AnimationState.SetAnimation(0, "lv1_2", true);
        }
    }

    override protected void InitText()
    {
        words = new string[]{"Maybe I can do this some other way. How about making a magic wand? Ok, just do it!" };
		sounds = new string[] { "sounds/levels/level2/1"};
    }

    /// <summary>
    /// Sets the character skeleton to normal playback speed when the base class starts the
    /// animation.
    /// </summary>
    override protected void AnimationStart()
    {
        andrina.timeScale = 1f;
    }
}
