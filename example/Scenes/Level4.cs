// The scene table's part for level 4 (the treatment): the boy in the zoomable content, his targets in
// collisionLayer named as the tools that take them (numbered as the slots they clear; "down" is where
// the sponge and tweezers zoom), the ice plate, the seaweeds to lift off his healed wounds onto the
// seaweed plate, and the item list. Both plates wait off screen right and slide in by 400.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level4()
    {
        const string use = "levels/level4/level4_use.xml";
        GameObject canvas = Canvas();
        Img(canvas, "bg", 0, 0, 768, 1136, "bg/lv1.jpg");
        Level4Controller c = canvas.AddComponent<Level4Controller>();
        canvas.AddComponent<Level4Layer>();
        // In world units, as the zoom moves it: by a fiftieth of the target's canvas position.
        GameObject content = Obj(null, "content");
        c.content = content.transform;
        c.ethan = Skel(content, "ethan", EthanSlots);
        GameObject layer = Obj(canvas, "collisionLayer");
        c.collisionLayer = layer.transform;
        // The towel and comb zoom on their target, which then lies at the centre, twice as large: placed
        // within their own size of it, a stroke onto them still rubs them zoomed. The sponge's spots lie
        // around twice "down"'s position, the point its zoom keeps in place, for the same reason.
        Col(layer, "towel", 50, 100, 220, 220);
        Col(layer, "comb", 50, 200, 300, 220);
        Col(layer, "down", 60, -100, 400, 400);
        for (int i = 0; i < 3; i++)
        {
            Col(layer, "sponge_" + (i + 1), 40 + 80 * i, -200, 160, 160);
            Col(layer, "tweezers_" + (i + 1), -40 + 100 * i, i == 1 ? -275 : -225, 100, 100);
            Col(layer, "seaweed_" + (i + 1), -100 + 140 * i, -150, 80, 80);
        }
        // Its name holds "tweezers", so the tweezers aim at it too; zoomed on "down" it slides in at the
        // top right, off the tweezers' ways from the centre to the shards.
        c.icePlate = Col(layer, "tweezersPlate", 585, 50, 200, 150);
        c.iceInPlate = Img(c.icePlate.gameObject, "iceInPlate", 0, 0);
        c.iceInPlate.enabled = false;
        // The seaweeds lie over the wounds, shown by the boy's haicao slots; named 1-3 they aim at the plate's "plate123".
        c.seaweedPlate = Obj(canvas, "seaweedPlate", 600, -400, 250, 200).transform;
        Col(c.seaweedPlate.gameObject, "plate123", 0, 0, 250, 200);
        c.seaWeeds = new UGUIDrag[3];
        c.hands = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            UGUIDrag weed = c.seaWeeds[i] = Tool(canvas, (i + 1).ToString(), -100 + 140 * i, -150, c.OnSeaweedEnterPlate);
            weed.enabled = false;
            weed.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            Dyn(weed.gameObject, use, "seaweed");
            CollisionTriggerTool tool = weed.GetComponent<CollisionTriggerTool>();
            tool.layerPath = "Canvas/seaweedPlate";
            tool.sendHoverEvtOnce = true;
            c.hands[i] = Img(canvas, "hand" + (i + 1), -60 + 140 * i, -190, 60, 60);
            c.hands[i].enabled = false;
        }
        // Drags only: the second list is never opened, only slid out with the first at the end.
        string[] items = { "towel", "comb", "sponge", "tweezers", "seaweed" };
        TouchScrollRect list = List(canvas, "scroll1", false, items);
        list.canClick = false;
        List(canvas, "scroll2", true);
        Banners(list, "levels/level4/level4_banner1.xml");
        c.progressBar = ProgressBar(canvas, out c.progress);
        Level4Manager manager = canvas.AddComponent<Level4Manager>();
        manager.showObject = Objs(canvas);
        manager.newAssets = new[] { new ResManager.Asset(use, ResManager.AssetType.Sprites, ResManager.AssetPath.StreamingAssets, false) };
    }
}
