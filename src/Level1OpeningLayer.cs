/*
 * Prepares the level-one opening. Start hides three character slots by zeroing their alpha, keeps
 * four outfit slots and starts looping level music. OnLoadedComplete then puts the default outfit
 * textures into those four slots.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level1OpeningLayer : BaseLayer {

    public SkeletonAnimation andrina;
    /// <summary>
    /// Assigned in Start; OnLoadedComplete passes them to CreateAttachmentByTexture, so both
    /// methods rely on the same slot names.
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
        AudioManager.Instance.PlayBgMusic("sounds/bg/lv1", true, true);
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
