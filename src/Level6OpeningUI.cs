/*
 * Runs the level 6 closing dialogue of four voiced lines, which drive andrina's and lucas's
 * animations. After the last line, a coroutine plays a particle burst, removes the characters and
 * dialogue, and types a closing message letter by letter on a black background. It then posts
 * Go2Map. This override of OnTextEnded replaces the base behaviour of posting OnSceneDone, so the
 * scene ends through the map route.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;

public class Level6OpeningUI : LevelOpeningUI
{
    public SkeletonAnimation andrina;
    public SkeletonAnimation lucas;
    public SkeletonAnimation ethan;
    public SpriteRenderer backGround;
    public RectTransform bubble;
    public Text endText;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Indices 1 to 3 change poses; index 0 and any other value keep the current animations.
    /// </summary>
    protected override void OnTextEnd(int index)
    {
        if (index == 1)
        {
            andrina.AnimationState.SetAnimation(0, "lv1_1", true);
            lucas.AnimationState.SetAnimation(0, "moren", true);
        }
        else if (index == 2)
        {
            andrina.AnimationState.SetAnimation(0, "daiji", true);
            lucas.AnimationState.SetAnimation(0, "ending_2", true);
        }else if(index == 3)
        {
            andrina.AnimationState.SetAnimation(0, "lv5_1", true);
            lucas.AnimationState.SetAnimation(0, "moren", true);
        }
    }

    /// <summary>
    /// Loads the prefab from Resources and instantiates a copy under parent at the given local
    /// position with unit scale. It then starts the copy and returns it to the caller.
    /// </summary>
    protected ParticleSystem showUnityParticle(string path, Transform parent, Vector3 postion)
    {
        var particle = Resources.Load<ParticleSystem>(path);
        particle = Object.Instantiate(particle);
        particle.transform.SetParent(parent);
        particle.transform.localScale = Vector3.one;
        particle.transform.localPosition = postion;
        particle.Play();
        return particle;
    }

    protected override void OnTextEnded(bool allDone, int index)
    {
        if (allDone)
        {
            andrina.AnimationState.SetAnimation(0, "daiji", true);
            StartCoroutine(TypeWords());
        }
        else
        {
            OnTextEnd(index);
        }
    }

    IEnumerator TypeWords()
    {
        yield return new WaitForSeconds(0.5f);
        showUnityParticle("prefeb/particles_finishlevel", this.canvas, new Vector3(0, -561, 1));
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        yield return new WaitForSeconds(3f);
        // Destroying the text manager, characters and bubble clears the stage so that only the
        // background and endText remain.
        Destroy(textManager.gameObject);
        Destroy(andrina.gameObject);
        Destroy(lucas.gameObject);
        Destroy(ethan.gameObject);
        Destroy(bubble.gameObject);
        backGround.color = new Color(0, 0, 0, 255);

        AudioManager.Instance.PlaySoundEffect("UI/Type");
        string words = "What will happen next? What will Andrina choose? Stay tuned for our next APP!";
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level6/5");

        // Each step shows one more character and waits 0.065 s, so a 20-character message takes
        // about 1.3 s to type.
        for (int i = 0; i < words.Length; i++)
        {
            endText.text = words.Substring(0, i + 1);
            yield return new WaitForSeconds(0.065f);
        }
        yield return new WaitForSeconds(1.5f);
        // Handled by LevelOpeningManager.Go2Map, which preloads the map assets and then loads
        // MapScene.
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("Go2Map");
    }

    protected override void InitText()
    {
        words = new string[] { "Andrina! Where are you going? Who is he?",
         "Oh, Lucas. You came back?",
 "Yes. I came back for you.",
 "what?" };
        sounds = new string[] { "sounds/levels/level6/1", "sounds/levels/level6/2", "sounds/levels/level6/3", "sounds/levels/level6/4" };
    }
}
