// The scene table's part for level 5 (dress-up) and the ending chapter. Level 5: the heroine, her
// targets in collisionLayer named as the items dropped on them, the closed/open bag the game opens
// from, the item list and the choice list. The bag game is prefeb/BagGame. The ending: the heroine in
// her level 5 outfit, the boys, the dialogue in its bubble and the teaser's text.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level5()
    {
        GameObject canvas = Canvas();
        Img(canvas, "bg", 0, 0, 768, 1136, "bg/lv1.jpg");
        SkeletonAnimation andrina = Skel(canvas, "andrina", AndrinaSlots, "", 100, -50);
        GameObject layer = Obj(canvas, "collisionLayer");
        // Level with their items in the list, so each drop is a drag across it.
        Col(layer, "cloak", 100, 260, 260, 120);
        Col(layer, "top", 100, 130, 220, 140);
        Col(layer, "bottom", 100, -40, 240, 200);
        Col(layer, "bag", 260, 40, 100, 160);
        Col(layer, "game", 100, 50, 300, 500);
        Image bag = Img(canvas, "bag", 100, 0, 200, 200);
        bag.enabled = false;
        // Items are dragged onto the heroine; a tap on one would open the choices of the last.
        string[] items = { "top", "bottom", "cloak", "bag", "game" };
        TouchScrollRect list = List(canvas, "scroll1", false, items);
        list.canClick = false;
        Banners(list, "levels/level5/level5_banner1.xml");
        List(canvas, "scroll2", true, "1", "2", "3", "4", "5", "6", "7", "8");
        Level5Controller controller = canvas.AddComponent<Level5Controller>();
        controller.andrina = andrina;
        controller.bag = bag;
        controller.collisionLayer = layer.transform;
        canvas.AddComponent<Level5Layer>().andrina = andrina;
        // After the controller and layer, whose Start must have run when the load completes.
        Level5Manager manager = canvas.AddComponent<Level5Manager>();
        manager.showObject = Objs(canvas);
        manager.newAssets = new[] {
            new ResManager.Asset("levels/level5/level5_use.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false),
            new ResManager.Asset("levels/level5/level5_banner2.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false) };
    }

    static void Level6OpeningScene()
    {
        GameObject canvas = Canvas();
        GameObject background = Obj(null, "background", 0, 0, 7.68f, 11.36f);
        SpriteRenderer bg = background.AddComponent<SpriteRenderer>();
        Dyn(background, "bg/bgending.jpg");
        SkeletonAnimation andrina = Skel(null, "andrina", AndrinaSlots, "", -1.5f, -1);
        SkeletonAnimation lucas = Skel(null, "lucas", "", "", 1.5f, -1), ethan = Skel(null, "ethan", EthanSlots, "", 2.5f, -2);
        Level6OpeningLayer layer = canvas.AddComponent<Level6OpeningLayer>();
        layer.andrina = andrina;
        layer.ethan = ethan;
        Image bubble = Img(canvas, "bubble", 0, -450, 720, 220);
        Level6OpeningUI ui = OpeningUI<Level6OpeningUI>(canvas);
        ui.andrina = andrina;
        ui.lucas = lucas;
        ui.ethan = ethan;
        ui.backGround = bg;
        ui.bubble = bubble.rectTransform;
        ui.endText = Obj(canvas, "endText", 0, 0, 700, 300).AddComponent<Text>();
        canvas.AddComponent<Level6OpeningManager>().showObject = Objs(canvas, background);
    }
}
