/*
 * Prepares the level-four opening with the character and a second skeleton. It hides the
 * character's bag and wand slots and applies her default outfit. It also hides three "lv4/haicao_"
 * slots on the second skeleton and gives it hair textures once loading completes.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level4OpeningLayer : BaseLayer {

    public SkeletonAnimation andrina, ethan;
    Slot top, bottom, cloak, cloakBack;
    /// <summary>
    /// Hair slots on the second skeleton, filled in OnLoadedComplete.
    /// </summary>
    Slot hair, hairBack;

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

        hair = ethan.skeleton.FindSlot("hair1_1");
        hairBack = ethan.skeleton.FindSlot("hair1_2");

        // Hides "lv4/haicao_1" through "lv4/haicao_3" by setting alpha to zero; i runs 0..2 and
        // the name adds one.
        for(int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/haicao_" + (i + 1)).a = 0;
        }
        AudioManager.Instance.PlayBgMusic("sounds/bg/lv4", true, true);
    }

    override protected void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        CreateAttachmentByTexture(top, "levels/level5/top/1");
        CreateAttachmentByTexture(bottom, "levels/level5/bottom/1");
        CreateAttachmentByTexture(cloak, "levels/level5/cloak/1_1");
        CreateAttachmentByTexture(cloakBack, "levels/level5/cloak/1_2");
        // The front and back hair come from separate textures, hair1_1 and hair2_1.
        CreateAttachmentByTexture(hair, "levels/level4/hair/hair1_1");
        CreateAttachmentByTexture(hairBack, "levels/level4/hair/hair2_1");
    }
}
