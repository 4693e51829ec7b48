/*
 * Dresses the andrina skeleton for this level. Start enters a module, hides the bag_1 slot and
 * caches six slots. OnLoadedComplete then fills those slots with fixed outfit textures and with a
 * magic stick and crystal chosen from stored magic config.
 */
using Spine.Unity;
using Spine;

public class Level3Layer : BaseLayer
{

    public SkeletonAnimation andrina;

    private Slot top;

    private Slot bottom;

    private Slot cloak;

    private Slot cloakBack;

    private Slot stick;

    private Slot crystal;

    protected override void Start()
    {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_minigame_potion");
        andrina.skeleton.FindSlot("bag_1").a = 0;
        stick = andrina.skeleton.FindSlot("andrina_1");
        crystal = andrina.skeleton.FindSlot("andrina_2");
        top = andrina.skeleton.FindSlot("top");
        bottom = andrina.skeleton.FindSlot("dress");
        cloak = andrina.skeleton.FindSlot("coat_1");
        cloakBack = andrina.skeleton.FindSlot("coat_2");
    }

    protected override void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        // Relies on Start having already cached the slots; the outfit textures come from the
        // level5 folders.
        CreateAttachmentByTexture(top, "levels/level5/top/1");
        CreateAttachmentByTexture(bottom, "levels/level5/bottom/1");
        CreateAttachmentByTexture(cloak, "levels/level5/cloak/1_1");
        CreateAttachmentByTexture(cloakBack, "levels/level5/cloak/1_2");
        //魔法棒
        int stickSharpes = SingleTon<GameConfigs>.Instance.magicData["stickSharpe"];
        int stickColor = SingleTon<GameConfigs>.Instance.magicData["stickColor"];
        int crystalSharpes = SingleTon<GameConfigs>.Instance.magicData["crystalSharpe"];
        int crystalColor = SingleTon<GameConfigs>.Instance.magicData["crystalColor"];
        // Each path joins a shape and a colour, so shape 2 with colour 3 loads
        // levels/magicstick/stick/2_3.
        CreateAttachmentByTexture(stick, "levels/magicstick/stick/" + stickSharpes + "_" + stickColor);
        CreateAttachmentByTexture(crystal, "levels/magicstick/crystal/" + crystalSharpes + "_" + crystalColor);
    }
}
