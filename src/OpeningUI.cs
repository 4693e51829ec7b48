/*
 * Plays the intro story: seven voiced lines shown by the TextManager while the background image
 * scrolls for 15 seconds. At index 3, the scroll is cut short and the girl starts animating. At
 * index 5, the background and girl are hidden and the child and parent skeletons are shown. When
 * every line is done, it posts OnSceneDone, which OpeningManager handles.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class OpeningUI : BaseLayer
{
    public Image bigBackground;
    public SkeletonAnimation girl;
    public SkeletonAnimation child;
    public SkeletonAnimation parent;
    public TextManager textManager;

    protected override void Start()
    {
        base.Start();
        AudioManager.Instance.PlayBgMusic("sounds/bg/opening", true, true);
        ModuleManager.Instance.EnterModule("salon2.0_noncore_story", false);
    }
    private void OnTextEnded(bool allDone, int index)
    {
        if (allDone)
        {
            SingleTon<NotificationCenter>.Instance.postNotificationEvent("OnSceneDone");
        }else if (index == 3)
        {
            // Stops the running scroll tween so the next line's fixed position is not overwritten.
            bigBackground.transform.DOKill();
            // Jumps to where the scroll ends, at sprite height minus 1136. For example, a
            // 2000-pixel-tall sprite ends 864 units up.
            bigBackground.rectTransform.anchoredPosition = new Vector3(0, bigBackground.sprite.rect.height - 1136, 0);
            girl.timeScale = 1;
        }else if(index == 5)
        {
            bigBackground.enabled = false;
            girl.gameObject.SetActive(false);
            child.GetComponent<MeshRenderer>().enabled = true;
            parent.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    protected override void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        string[] words = new string[] { "This is the coldest place on earth and it is not habitable to man.",
   "But under the heavy ice of the sea, there is a beautiful and huge ice castle!",
   "A secret mermaid’s royal family has been living and ruling this place for ages.",
   "Andrina is the inheritor of this royal family and she will become a real queen once she is 16.",
   "However, controlling the ice is her priority for now!",
   "Her parents worry a lot about it because no one can inherit the crown without the power to control it.",
   "And obviously, their only daughter has yet to do it."
        };
        string[] sounds = new string[words.Length];
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i] = "sounds/openning/" + (i + 1);
        }
        textManager.setData(words, sounds);
        textManager.onTextEnd = OnTextEnded;
        textManager.showText(Vector3.zero);
        // Moves the background up by its height beyond 1136 over 15 seconds; the DOKill at index 3
        // can end this early.
        bigBackground.transform.DOBlendableLocalMoveBy(new Vector3(0, bigBackground.sprite.rect.height - 1136, 0), 15);
    }
}
