/*
 * Prepares the level-three opening for two skeletons. Besides hiding the bag and applying the
 * default outfit, it fills the wand stick and crystal slots on both the character and the frozen
 * skeleton. Their textures come from the shape and color numbers in GameConfigs magicData.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level3OpeningLayer : BaseLayer
{

    public SkeletonAnimation andrina,frozen;
    Slot top, bottom, cloak, cloakBack;
    /// <summary>
    /// stick and crystal belong to the character skeleton; fStick and fCrystal belong to the frozen
    /// skeleton.
    /// </summary>
    Slot stick, crystal,fStick,fCrystal;

    protected override void Start()
    {
        base.Start();
        // Only the bag is hidden here, because the wand slots are kept visible and filled later.
        andrina.skeleton.FindSlot("bag_1").a = 0;
        stick = andrina.skeleton.FindSlot("andrina_1");
        crystal = andrina.skeleton.FindSlot("andrina_2");

        top = andrina.skeleton.FindSlot("top");
        bottom = andrina.skeleton.FindSlot("dress");
        cloak = andrina.skeleton.FindSlot("coat_1");
        cloakBack = andrina.skeleton.FindSlot("coat_2");

        fStick= frozen.skeleton.FindSlot("girl/2_1");
        fCrystal = frozen.skeleton.FindSlot("girl/1_1");
        AudioManager.Instance.PlayBgMusic("sounds/bg/lv3", true, true);
    }
    override protected void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        CreateAttachmentByTexture(top, "levels/level5/top/1");
        CreateAttachmentByTexture(bottom, "levels/level5/bottom/1");
        CreateAttachmentByTexture(cloak, "levels/level5/cloak/1_1");
        CreateAttachmentByTexture(cloakBack, "levels/level5/cloak/1_2");

        // All four keys are read from magicData, and the same numbers feed both skeletons.
        int stickSharpe = SingleTon<GameConfigs>.Instance.magicData["stickSharpe"];
        int stickColor = SingleTon<GameConfigs>.Instance.magicData["stickColor"];
        int crystalSharpe = SingleTon<GameConfigs>.Instance.magicData["crystalSharpe"];
        int crystalColor = SingleTon<GameConfigs>.Instance.magicData["crystalColor"];

        // With stickSharpe 2 and stickColor 3 this gives "levels/magicstick/stick/2_3"; the frozen
        // skeleton uses the same "2_3" under levels/level2.
        CreateAttachmentByTexture(stick, "levels/magicstick/stick/" + stickSharpe + "_" + stickColor);
        CreateAttachmentByTexture(crystal, "levels/magicstick/crystal/" + crystalSharpe + "_" + crystalColor);

        CreateAttachmentByTexture(fStick, "levels/level2/stick/" + stickSharpe + "_" + stickColor);
        CreateAttachmentByTexture(fCrystal, "levels/level2/crystal/" + crystalSharpe + "_" + crystalColor);
    }
}
