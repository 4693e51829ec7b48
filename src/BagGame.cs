/*
 * Runs a six-pair reveal popup. After the open animation, each "big" image under content flies
 * onto its matching "small" one, then the bigs are hidden and the smalls shown. Starting a drag on
 * a small records which pair it is, and onToolEnterRect reveals that pair's big image with a spin,
 * a particle and a count. The sixth counted reveal marks the game done and closes the popup after
 * 0.8 s, and closeAction reports whether it was finished.
 */
using SpineFramework;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;

public class BagGame : BasePopManager
{
    /// <summary>
    /// Filled in Init; slot i pairs big i+1 with small i+1, and index picks which pair
    /// onToolEnterRect acts on.
    /// </summary>
    Transform[] big = new Transform[6];
    Transform[] small = new Transform[6];
    bool isDone;
    int doneCount;
    int index = 0;


    public Action<bool> closeAction;


    protected override void AfterAnimation()
    {
        base.AfterAnimation();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        for (int i = 0; i < 6; i++)
        {
            big[i] = transform.Find("content/big" + (i + 1));
            small[i] = transform.Find("content/small" + (i + 1));
            small[i].GetComponent<UGUIDrag>().OnBeginDragAction += OnBeginDragAction;
        }

        //动画
        yield return new WaitForSeconds(0.8f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/cracking", 1f, 0f, true);
        Vector3[] oldPossition = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            // Saved so the bigs snap back to their own spots after the fly-in, ready to be
            // re-shown in place.
            oldPossition[i] = big[i].position;
            big[i].DOMove(small[i].position, 0.5f);
        }

        yield return new WaitForSeconds(0.51f);
        for (int i = 0; i < 6; i++)
        {
            big[i].GetComponent<Image>().enabled = false;
            small[i].GetComponent<Image>().enabled = true;
            big[i].position = oldPossition[i];
        }
    }

    void OnBeginDragAction(UGUIDrag drag, PointerEventData data)
    {
        string name = drag.name;
        // Reads the last character of the dragged object's name as a 1-based number, so "small3"
        // gives index 2; a name not ending in a digit 1 to 6 throws here or indexes out of range
        // later.
        index = int.Parse(name.Substring(name.Length - 1)) - 1;
    }

    protected override void BeforeCloseAction()
    {
        for (int i = 0; i < 6; i++)
        {
            big[i].GetComponent<Image>().enabled = false;
        }
    }


    protected override void OnCloseAction()
    {
        if (closeAction != null)
        {
            closeAction(isDone);
        }
    }

    public void judge()
    {
        // Counts calls, not distinct pairs, and only the exact count 6 finishes the game.
        doneCount++;
        if (doneCount == 6)
        {
            isDone = true;
            closeBtn.enabled = false;
            StartCoroutine(DelayClose());
        }
    }

    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(0.8f);
        close();
    }

    public void onToolEnterRect()
    {
        small[index].GetComponent<Image>().enabled = false;
        big[index].GetComponent<Image>().enabled = true;
        big[index].transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f, RotateMode.LocalAxisAdd);

        // Checked before judge increments the count, so the sound plays on the first, third and
        // fifth reveal (counts 0, 2 and 4).
        if (doneCount % 2 == 0)
        {
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level5/yes", 1f, 0f, true);
        }

        showUGUIParticle("prefeb/smallParticle", big[index].parent, big[index].localPosition);
        judge();
    }

    protected Particle2DUGUI showUGUIParticle(string path, Transform parent, Vector3 postion)
    {
        AudioManager.Instance.PlaySoundEffect("UI/magic", 1f, 0f, true);
        Particle2DUGUI particle = Resources.Load<Particle2DUGUI>(path);
        particle = Instantiate<Particle2DUGUI>(particle);
        particle.transform.SetParent(parent);
        // Scale is reset after parenting so the particle keeps unit scale under its new parent.
        particle.transform.localScale = Vector3.one;
        particle.rectTransform.localPosition = postion;
        particle.Play();
        return particle;
    }
}
