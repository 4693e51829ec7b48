/*
 * Runs the level-three opening dialogue of three lines. When index 1 arrives, it pauses the text,
 * shows the frozen skeleton and starts its animation with two magic sounds. When that animation
 * completes, it hides the skeleton, changes the character's animation and resumes the text. Index
 * 2 switches the character to a third animation.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level3OpeningUI : LevelOpeningUI
{
    public SkeletonAnimation andrina,frozen;

    protected override void Start()
    {
        base.Start();
    }
    override protected void AnimationStart()
    {
        andrina.timeScale = 1f;
    }

    override protected void OnTextEnd(int index)
    {
        if (index == 1)
        {
            // The text stays paused until the Complete callback below resumes it, so the dialogue
            // waits for the frozen animation.
            textManager.pauseText();
            frozen.GetComponent<MeshRenderer>().enabled = true;
            frozen.timeScale = 1f;

            StartCoroutine(PlaySound());
            // Hiding the frozen skeleton, switching to "lv3_2" and resuming the text all happen
            // together inside this callback.
            frozen.state.Complete += delegate {
                frozen.GetComponent<MeshRenderer>().enabled = false;
                andrina.AnimationState.SetAnimation(0, "lv3_2", true);
                textManager.resumeText(Vector3.zero);
                textManager.showText(Vector3.zero);
            };
        }
        else if (index == 2)
        {
            andrina.AnimationState.SetAnimation(0, "lv3_3", true);
        }
    }

    /// <summary>
    /// Plays the magic effect now and again two seconds later. This runs separately from the
    /// Complete callback, so the timing of the two is not tied.
    /// </summary>
    IEnumerator PlaySound()
    {
        AudioManager.Instance.PlaySoundEffect("UI/magic", 1, 0, true);
        yield return new WaitForSeconds(2);
        AudioManager.Instance.PlaySoundEffect("UI/magic", 1, 0, true);
    }

    override protected void InitText()
    {
        // Three lines matched by index with three voice clips.
        words = new string[] { "This is a good place to test my wand. Please! I hope it works!", "Oh no!! I froze a man! What can I do?", "Ok, ok, stay calm. I need to thaw him as soon as possible!" };
        sounds = new string[] {"sounds/levels/level3/1","sounds/levels/level3/2","sounds/levels/level3/3" };
    }
}
