// The scene table's part for level 2 (wand): the item list the parts are dragged out of, the work area
// they are dropped on, the choice list, the stick and crystal and the medicine bottle.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level2()
    {
        GameObject canvas = Canvas();
        Img(canvas, "bg", 0, 0, 768, 1136, "bg/lv2.jpg");
        // The wand: the controller puts the chosen textures on these and moves the crystal to (-37, 191).
        Image stick = Img(canvas, "stick", -37, 0, 60, 300);
        Image crystal = Img(canvas, "crystal", -37, 191);
        // The work area beside the list: each item is dropped on the target that bears its name.
        GameObject layer = Obj(canvas, "collisionLayer");
        string[] items = { "sSharpe", "sColor", "cSharpe", "cColor", "medicine" };
        foreach (string item in items) Col(layer, item, 60, 80, 600, 700);
        TouchScrollRect scroll1 = List(canvas, "scroll1", false, items);
        Banners(scroll1, "levels/level2/level2_banner1.xml");
        List(canvas, "scroll2", true, "1", "2", "3", "4", "5");
        Level2Controller controller = canvas.AddComponent<Level2Controller>();
        canvas.AddComponent<Level2Layer>();
        controller.stick = stick;
        controller.crystal = crystal;
        controller.collisionLayer = layer.transform;
        // A world-space skeleton, hidden and still until the medicine: it slides in to x 0.12, pours
        // at timeScale 0.3, then slides out by 10.
        SkeletonAnimation bottle = Hidden("bottle", "bottle", -5, 0.5f);
        bottle.animationName = "animation";
        bottle.loop = false;
        controller.bottle = bottle;
        // After the controller, whose Start must have run when the load completes; the sheets no image
        // shows are what the opening preloads.
        Level2Manager manager = canvas.AddComponent<Level2Manager>();
        manager.showObject = Objs(canvas);
        manager.newAssets = new[] {
            new ResManager.Asset("levels/level2/level2_use.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false),
            new ResManager.Asset("levels/level2/level2_banner2.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false) };
    }
}
