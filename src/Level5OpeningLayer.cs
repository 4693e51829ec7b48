/*
 * Prepares the level-five opening. It hides the character's bag and wand slots and applies the
 * default outfit after loading. It also hides thirteen slots on the second skeleton:
 * "lv4/ice_face" plus numbered sets 1 to 3 of "lv4/dirt", "lv4/ice_tail", "lv4/haicao_" and
 * "lv4/hurt".
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level5OpeningLayer : BaseLayer {

    public SkeletonAnimation andrina, ethan;
    Slot top, bottom, cloak, cloakBack;

    protected override void Start()
    {
        base.Start();
        andrina.skeleton.FindSlot("bag_1").a = 0;
        andrina.skeleton.FindSlot("andrina_1").a = 0;
        andrina.skeleton.FindSlot("andrina_2").a = 0;

        top = andrina.skeleton.FindSlot("top");
        bottom = andrina.skeleton.FindSlot("dress");
        cloak = andrina.skeleton.FindSlot("coat_1");
        cloakBack = andrina.skeleton.FindSlot("coat_2");
        // Each loop below builds names from i + 1, so i from 0 to 2 covers suffixes 1, 2 and 3.
        ethan.skeleton.FindSlot("lv4/ice_face").a = 0;
        for (int i = 0; i < 3; i++)
        {
            // The dirt and ice_tail names have no underscore before the number, unlike
            // "lv4/haicao_".
            ethan.skeleton.FindSlot("lv4/dirt"+(i+1)).a = 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/ice_tail" + (i + 1)).a = 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/haicao_" + (i + 1)).a = 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/hurt" + (i + 1)).a = 0;
        }
        AudioManager.Instance.PlayBgMusic("sounds/bg/lv5", true, true);
    }

    override protected void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        CreateAttachmentByTexture(top, "levels/level5/top/1");
        CreateAttachmentByTexture(bottom, "levels/level5/bottom/1");
        CreateAttachmentByTexture(cloak, "levels/level5/cloak/1_1");
        CreateAttachmentByTexture(cloakBack, "levels/level5/cloak/1_2");
    }
}
