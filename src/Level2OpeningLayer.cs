/*
 * Prepares the level-two opening. It hides three character slots, keeps four outfit slots and
 * loops the level-two music. After loading it applies the default outfit textures.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level2OpeningLayer : BaseLayer {

    public SkeletonAnimation andrina;
    /// <summary>
    /// Assigned in Start and used in OnLoadedComplete.
    /// </summary>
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
        AudioManager.Instance.PlayBgMusic("sounds/bg/lv2", true, true);
    }

    override protected void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        // The default outfit comes from the level5 texture folders, the same first items the
        // dress-up level starts with.
        CreateAttachmentByTexture(top, "levels/level5/top/1");
        CreateAttachmentByTexture(bottom, "levels/level5/bottom/1");
        CreateAttachmentByTexture(cloak, "levels/level5/cloak/1_1");
        CreateAttachmentByTexture(cloakBack, "levels/level5/cloak/1_2");
    }
}
