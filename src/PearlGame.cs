/*
 * Runs a popup minigame as a chain of steps, each started by the completion callback of the one
 * before. Stirring the stick in the bowl 240 times moves the progress marker and swaps the pearl
 * sprite at 120 and 240; then the stick and bowl slide out and the blender slides in. Tapping the
 * blender button pours the bowl, three leaves are tapped in one at a time, the bottle is tapped
 * for three drops of oil, and two more button taps blend and finish. The single listener field is
 * rebound at each step and each handler unsubscribes itself, so one tap target is live at a time.
 */
using SpineFramework;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;

public class PearlGame : BasePopManager
{
    public UGUIDrag stick;
    public Image pearl;
    public Image bowl;
    public SkeletonAnimation blender;
    public SkeletonAnimation skeletonBowl;
    public Image button;
    public Image[] leaves;
    public Image bottle;
    public Image oil;
    public Image arrow;
    public Image di;
    public Image hand;
    public Image cover;
    public Image progress;
    public Image progressBar;

    /// <summary>
    /// leafIndex and waterIndex each run from 0 to 3 as leaves are added and drops fall.
    /// </summary>
    int stickCount = 0;
    int leafIndex = 0;
    int waterIndex = 0;
    /// <summary>
    /// Starting x of the progress marker, read in OnLoadComplete and used as the empty-bar
    /// position.
    /// </summary>
    float posX;
    bool isPlay;
    /// <summary>
    /// Handle returned by PlayMusic for the current looping sound; each stop call uses the latest
    /// handle.
    /// </summary>
    string soundName = String.Empty;

    public Action<bool> closeAction;
    bool isDone = false;

    private EventTriggerListener listener = null;

    protected override void OnLoadComplete()
    {
        // Props stay hidden during the popup's open animation and are shown again in
        // AfterAnimation.
        foreach (Image item in leaves)
        {
            item.enabled = false;
        }

        oil.enabled = false;
        bottle.enabled = false;
        di.enabled = false;

        base.OnLoadComplete();
        posX = progress.transform.localPosition.x;
    }

    protected override void AfterAnimation()
    {
        base.AfterAnimation();

        stick.enabled = true;
        foreach (Image item in leaves)
        {
            item.enabled = true;
        }
        oil.enabled = true;
        bottle.enabled = true;
        di.enabled = true;

        // The arrow bobs 15 units up and down, one second per cycle, forever.
        Sequence seq = DOTween.Sequence();
        seq.Append(arrow.transform.DOBlendableLocalMoveBy(new Vector3(0, 15, 0), 0.5f));
        seq.Append(arrow.transform.DOBlendableLocalMoveBy(new Vector3(0, -15, 0), 0.5f)).SetLoops(-1);
        seq.Play();

        Vector3 oldPosition = hand.transform.localPosition;
        // The hint hand moves on a loop until the tenth stir kills its tweens in OnStickInBowl.
        hand.transform.DOBlendableLocalMoveBy(new Vector3(-20, -100, 0), 0.8f).OnComplete(() =>
        {
            hand.transform.localPosition = oldPosition;
        }).SetLoops(-1);

        stick.OnEndDragAction += OnDragEnd;
    }

    void OnDragEnd(UGUIDrag drag, PointerEventData data)
    {
        // Ending a drag stops the stirring loop and clears isPlay, so the next contact starts it
        // again.
        AudioManager.Instance.StopMusicByGUID(soundName);
        isPlay = false;
    }

    public void OnStickInBowl()
    {
        if (!progressBar.enabled)
        {
            progressBar.enabled = true;
        }
        // While the stick is in the bowl the cover's canvas sorts at 3; OnStickOutBowl puts it
        // back to 1.
        cover.GetComponent<Canvas>().sortingOrder = 3;
        stickCount++;
        // The marker moves from posX toward 0 over 240 stirs: at 120 it sits at posX * 0.5 and at
        // 240 at 0, after which it is reset to posX.
        progress.transform.SetLocalPosX(posX * (1 - (stickCount * 1f / (120 * 2))));
        if (stickCount == 10)
        {
            hand.enabled = false;
            hand.transform.DOKill(false);
        }
        float per = 120;
        // isPlay keeps one looping sound per contact; drag end or leaving the bowl clears it.
        if (!isPlay)
        {
            isPlay = true;
            soundName = AudioManager.Instance.PlayMusic("Tools/blanket", 1, true, false, true);
        }
        // per is a float, so stickCount / per is float division; at 120 the sprite becomes "p_2",
        // and at 240 it becomes "p_3" and the stirring step ends.
        if (stickCount % per == 0)
        {
            pearl.sprite = ResManager.Instance.GetAsset("levels/level1/pearl_game.xml", ResManager.AssetPath.StreamingAssets).sprites["p_" + ((stickCount / per) + 1)];
            if ((stickCount / per) == 2)
            {
                progressBar.enabled = false;
                progress.transform.SetLocalPosX(posX);
                cover.enabled = false;
                AudioManager.Instance.StopMusicByGUID(soundName);
                Indicators.Instance.removeIndicators();
                stick.enabled = false;
                stick.transform.DOLocalMoveX(1000, 1);
                bowl.transform.DOLocalMoveX(-1000, 1);
                blender.GetComponent<MeshRenderer>().enabled = true;
                // The blender tween's completion hands on to OnBlenderOut, which arms the button
                // for the first tap.
                blender.transform.DOLocalMoveX(0, 1).OnComplete(OnBlenderOut);
            }
        }
    }

    public void OnStickOutBowl()
    {
        cover.GetComponent<Canvas>().sortingOrder = 1;
        isPlay = false;
        AudioManager.Instance.StopMusicByGUID(soundName);
    }

    void OnBlenderOut()
    {
        arrow.enabled = true;
        listener = EventTriggerListener.Get(button.gameObject);
        listener.OnClick += OnBlenderClicked;
    }

    void OnBlenderClicked(GameObject go, PointerEventData eventData)
    {
        AudioManager.Instance.PlaySoundEffect("Effect/click", 1f, 0f, true);
        arrow.enabled = false;
        listener.OnClick -= OnBlenderClicked;
        // The bowl re-enters at height 380 before sliding back to the centre.
        bowl.transform.SetLocalPosY(380);
        bowl.transform.DOLocalMoveX(0, 1).OnComplete(OnPour);
    }

    void OnPour()
    {
        pearl.enabled = false;
        bowl.enabled = false;
        skeletonBowl.GetComponent<MeshRenderer>().enabled = true;
        // The bowl skeleton plays; PourEnd hides it again 3 s later, with the powder sound at 1.3
        // s.
        skeletonBowl.timeScale = 1;
        StartCoroutine(PourEnd());
    }

    IEnumerator PourEnd()
    {
        yield return new WaitForSeconds(1.3f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level1/add powder", 1f, 0f, true);
        yield return new WaitForSeconds(1.7f);
        bowl.enabled = true;
        skeletonBowl.GetComponent<MeshRenderer>().enabled = false;
        bowl.transform.DOLocalMoveX(-1000, 1).OnComplete(ShowLeaf);
    }

    void ShowLeaf()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0f, true);
        leaves[leafIndex].transform.DOLocalMoveX(0, 1).OnComplete(() =>
        {
            // The hint hand sits 70 right and 30 below the leaf now shown.
            hand.transform.localPosition = leaves[leafIndex].transform.localPosition + new Vector3(70, -30, 0);
            hand.enabled = true;
            // Only the first leaf starts the hand's side-to-side loop; later leaves just move the
            // hand while that loop keeps running.
            if (leafIndex == 0)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(hand.transform.DOBlendableLocalMoveBy(new Vector3(-15, 0, 0), 0.8f));
                seq.Append(hand.transform.DOBlendableLocalMoveBy(new Vector3(15, 0, 0), 0.8f)).SetLoops(-1);
                seq.Play();
            }
            listener = EventTriggerListener.Get(leaves[leafIndex].gameObject);
            listener.OnClick += OnLeafClicked;
        });
    }

    void OnLeafClicked(GameObject go, PointerEventData eventData)
    {
        AudioManager.Instance.PlaySoundEffect("UI/show", 1f, 0f, true);
        listener.OnClick -= OnLeafClicked;
        hand.enabled = false;
        // One resting spot per leaf, chosen by leafIndex.
        Vector3[] movePos = new Vector3[3] { new Vector3(-65, 54), new Vector3(21, 65), new Vector3(-11, 32) };
        leaves[leafIndex].transform.DOLocalMove(movePos[leafIndex], 0.5f).OnComplete(() =>
        {
            leafIndex++;
            // After the third leaf the bottle slides in to x -165; until then the next leaf is
            // shown.
            if (leafIndex == 3)
            {
                bottle.transform.DOLocalMoveX(-165, 1).OnComplete(OilOut);
            }
            else
            {
                ShowLeaf();
            }
        });
    }

    void OilOut()
    {
        listener = EventTriggerListener.Get(bottle.gameObject);
        listener.OnClick += OnOilClicked;

        hand.enabled = true;
        hand.transform.localPosition = bottle.transform.localPosition + new Vector3(70, -30, 0);
    }

    void OnOilClicked(GameObject go, PointerEventData eventData)
    {
        hand.enabled = false;
        AudioManager.Instance.PlaySoundEffect("Effect/click", 1f, 0f, true);
        listener.OnClick -= OnOilClicked;
        Sequence seq = DOTween.Sequence();
        seq.Append(oil.transform.DOBlendableLocalMoveBy(new Vector3(0, 100, 0), 0.5f));
        seq.Append(oil.transform.DOBlendableLocalMoveBy(new Vector3(150, 0, 0), 0.5f)).OnComplete(WaterIn);
        seq.Play();
    }

    void WaterIn()
    {
        if (waterIndex == 0)
        {
            di.enabled = true;
        }
        AudioManager.Instance.PlaySoundEffect("Effect/Ding", 1f, 0f, true);
        di.transform.DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.8f).OnComplete(() =>
        {
            // Three drops in all: after the first two, di is reset to (0, -125) and WaterIn runs
            // again; after the third the oil retraces OnOilClicked's path in reverse (left 150,
            // down 100).
            waterIndex++;
            if (waterIndex == 3)
            {
                di.enabled = false;
                Sequence seq = DOTween.Sequence();
                seq.Append(oil.transform.DOBlendableLocalMoveBy(new Vector3(-150, 0, 0), 0.5f));
                seq.Append(oil.transform.DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.5f)).OnComplete(OilDone);
                seq.Play();
            }
            else
            {
                di.transform.localPosition = new Vector3(0, -125, 0);
                WaterIn();
            }
        });
    }

    void OilDone()
    {
        bottle.transform.DOLocalMoveX(-1650, 1).OnComplete(() =>
        {
            arrow.enabled = true;
            listener = EventTriggerListener.Get(button.gameObject);
            listener.OnClick += OnBlenderSecondClicked;
        });
    }

    void OnBlenderSecondClicked(GameObject go, PointerEventData eventData)
    {
        AudioManager.Instance.PlaySoundEffect("Effect/click", 1f, 0f, true);
        arrow.enabled = false;
        listener.OnClick -= OnBlenderSecondClicked;

        // OnBlend sets the blender's timeScale back to 0 after 3.5 s and arms the third tap.
        blender.timeScale = 1;
        soundName = AudioManager.Instance.PlayMusic("Effect/gulp", 1, true, false, true);

        StartCoroutine(OnBlend());
    }

    IEnumerator OnBlend()
    {
        yield return new WaitForSeconds(0.5f);
        // The leaves vanish 0.5 s into the blend.
        foreach (Image item in leaves)
        {
            item.enabled = false;
        }
        yield return new WaitForSeconds(2f);
        AudioManager.Instance.StopMusicByGUID(soundName);
        yield return new WaitForSeconds(1f);
        blender.timeScale = 0;

        arrow.enabled = true;
        listener = EventTriggerListener.Get(button.gameObject);
        listener.OnClick += OnBlenderThirdClicked;
    }

    void OnBlenderThirdClicked(GameObject go, PointerEventData eventData)
    {
        AudioManager.Instance.PlaySoundEffect("Effect/click", 1f, 0f, true);
        soundName = AudioManager.Instance.PlayMusic("Effect/gulp", 1, true, false, true);
        arrow.enabled = false;
        listener.OnClick -= OnBlenderThirdClicked;
        // Plays "m2" once on track 0; GameDone then stops the sound after 2 s and closes 1 s
        // later.
        blender.state.SetAnimation(0, "m2", false);
        blender.timeScale = 1;
        StartCoroutine(GameDone());
    }

    IEnumerator GameDone()
    {
        yield return new WaitForSeconds(2f);
        AudioManager.Instance.StopMusicByGUID(soundName);
        yield return new WaitForSeconds(1f);
        // Props are hidden and isDone set before close, so closeAction gets true only on this
        // path; closing earlier reports false.
        BeforeCloseAction();
        isDone = true;
        close();
    }

    protected override void OnCloseAction()
    {
        if (closeAction != null)
        {
            closeAction(isDone);
        }
    }

    protected override void BeforeCloseAction()
    {
        bowl.enabled = false;
        skeletonBowl.gameObject.SetActive(false);
        pearl.enabled = false;
        bottle.enabled = false;
        oil.enabled = false;
        foreach (Image item in leaves)
        {
            item.enabled = false;
        }
    }
}
