/*
 * Sets up the two character skeletons for the level 6 opening. Start hides several slots by
 * setting their alpha to zero and caches andrina's clothing slots. When loading completes,
 * OnLoadedComplete fills those slots with textures, picking each one from an index stored in the
 * game config. OnLoadedComplete depends on the slot fields that Start assigns.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Level6OpeningLayer : BaseLayer
{
    public SkeletonAnimation andrina;
    public SkeletonAnimation ethan;

    private Slot top;
    private Slot bottom;
    private Slot cloak;
    private Slot cloakBack;
    private Slot bag;

    protected override void Start()
    {
        base.Start();

        this.bag = andrina.skeleton.FindSlot("bag_1");

        // An alpha of 0 hides a slot's attachment without removing it from the skeleton.
        andrina.skeleton.FindSlot("andrina_1").a = 0;
        andrina.skeleton.FindSlot("andrina_2").a = 0;

        this.top = andrina.skeleton.FindSlot("top");
        this.bottom = andrina.skeleton.FindSlot("dress");
        this.cloak = andrina.skeleton.FindSlot("coat_1");
        this.cloakBack = andrina.skeleton.FindSlot("coat_2");

        ethan.skeleton.FindSlot("lv4/ice_face").a = 0;
        // Each loop hides three numbered slots with suffixes 1 to 3, for example lv4/dirt1 through
        // lv4/dirt3.
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/dirt" + (i + 1)).a= 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/ice_tail" + (i + 1)).a= 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/haicao_" + (i + 1)).a = 0;
        }
        for (int i = 0; i < 3; i++)
        {
            ethan.skeleton.FindSlot("lv4/hurt" + (i + 1)).a = 0;
        }

        AudioManager.Instance.PlayBgMusic("sounds/bg/ending", true, true);
    }

    protected override  void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        // Each andrinaData value is appended to a folder path to pick a texture. For example, a
        // top index of 2 gives levels/level5/top/2.
        var topIdx = SingleTon<GameConfigs>.Instance.andrinaData["top"];
        var bottomIdx = SingleTon<GameConfigs>.Instance.andrinaData["bottom"];
        var bagIdx = SingleTon<GameConfigs>.Instance.andrinaData["bag"];
        var cloakIdx = SingleTon<GameConfigs>.Instance.andrinaData["cloak"];
        this.CreateAttachmentByTexture(this.bag, "levels/level5/bag/" + bagIdx);
        this.CreateAttachmentByTexture(this.top, "levels/level5/top/" + topIdx);
        this.CreateAttachmentByTexture(this.bottom, "levels/level5/bottom/" + bottomIdx);
        // The cloak takes two textures from the same index: suffix _1 goes on the front slot and
        // _2 on the back slot.
        this.CreateAttachmentByTexture(this.cloak, "levels/level5/cloak/" + cloakIdx + "_1");
        this.CreateAttachmentByTexture(this.cloakBack, "levels/level5/cloak/" + cloakIdx + "_2");
    }
}
