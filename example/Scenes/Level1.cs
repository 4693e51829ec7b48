// The scene table's part for level 1 (spa): the heroine and her targets, the item list the tools are
// dragged out of, the bubble and fish layers and the progress bar. The pearl game is prefeb/PearlGame.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level1()
    {
        GameObject canvas = Canvas();
        Img(canvas, "bg", 0, 0, 768, 1136, "bg/lv1.jpg");
        GameObject content = Obj(canvas, "content");
        Obj(Obj(canvas, "GameLayer"), "bubbleLayer");
        Obj(canvas, "fishLayer");
        // The targets on the heroine: tools find theirs by name, the fish spots' numbers name the zw_ marks.
        GameObject layer = Obj(canvas, "collisionLayer");
        Col(layer, "pearl", 150, 0, 200, 200);
        Col(layer, "cleanser", 150, 100, 300, 300);
        Col(layer, "puff", 150, 100, 200, 150);
        Col(layer, "comb", 150, 300, 300, 150);
        Col(layer, "fish_1", 60, -150, 80, 80);
        Col(layer, "fish_2", 240, -250, 80, 80);
        Col(layer, "fish_3", 150, -330, 80, 80);
        // Item 1 (cleanser) waits for the pearl game; item 2 (fish) shows the next fish.
        foreach (ScrollViewItem item in List(canvas, "scroll1", false, "pearl", "cleanser", "fish", "comb", "puff").getItems())
            Dyn(item.gameObject, "levels/level1/level1_banner1.xml", item.name == "fish" ? "fish1" : item.name);
        List(canvas, "scroll2", true);
        Image bar = ProgressBar(canvas, out Image progress);
        Level1Controller controller = canvas.AddComponent<Level1Controller>();
        canvas.AddComponent<Level1Layer>();
        controller.andrina = Skel(content, "andrina", "red,dark,hair_1,hair_2,zw_1,zw_2,zw_3", "", 150, 0);
        controller.content = content.transform;
        controller.collisionLayer = layer.transform;
        controller.progressBar = bar;
        controller.progress = progress;
        // After the controller, whose Start must have run when the load completes; level1_use.xml is
        // what the opening preloads and no image shows.
        Level1Manager manager = canvas.AddComponent<Level1Manager>();
        manager.showObject = Objs(canvas);
        manager.newAssets = new[] { new ResManager.Asset("levels/level1/level1_use.xml", ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false) };
    }
}
