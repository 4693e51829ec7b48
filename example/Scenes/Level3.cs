// The scene table's part for level 3 (the potion): the frozen boy and the hammer, the kitchen hidden
// until the ice melts (desk, pot, its contents, the cover), the item list, the stirring bar, and the
// spoon the medicine brings. The targets sit in collisionLayer, named as the tools they take.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level3()
    {
        const string use = "levels/level3/level3_use.xml";
        GameObject canvas = Canvas();
        Level3Controller c = canvas.AddComponent<Level3Controller>();
        canvas.AddComponent<Level3Layer>().andrina = c.andrina = Skel(null, "andrina", AndrinaSlots, "", -2, -1);
        // The bedroom shows first; the kitchen's parts come on when the ice has melted.
        c.backGround = Rend(canvas, "bg", 0, 0, "bg/lv3.jpg");
        c.ethan = Rend(canvas, "ethan", 100, -50, "levels/level3/ethan.png");
        c.ice = Rend(canvas, "ice", 100, -50, "levels/level3/ice1.png");
        c.desk = Rend(canvas, "desk", 0, -200, use, "3", false);
        c.pot = Rend(canvas, "pot", 150, 0, use, "4", false);
        c.medicineIn = Rend(canvas, "medicineIn", 150, 40, use, "1", false);
        c.grassIn = Rend(canvas, "grassIn", 110, 20, use, "grass", false);
        c.coralIn = Rend(canvas, "coralIn", 150, 20, use, "coral", false);
        c.fishIn = Rend(canvas, "fishIn", 190, 20, use, "fish", false);
        c.cover = Rend(canvas, "cover", 150, 100, use, "5", false);
        // The bottle pours the water; the medicine is where the spoon goes, then the boy drinks ("2").
        c.bottle = Hidden("bottle", "", 1.5f, 0.5f);
        c.medicine = Hidden("medicine", "spoon1", 0.5f, -2.8f, "2:2");
        // The pot's targets lie far enough right that a drag from any item to them is sideways (an item drag).
        GameObject layer = Obj(canvas, "collisionLayer");
        Col(layer, "hammer", 100, -50, 300, 300);
        foreach (string item in new[] { "water", "grass", "coral", "fish", "spoon", "medicine" })
            Col(layer, item, 150, 0, 500, 500);
        Col(layer, "ladle", 50, -280, 200, 200);
        c.hammer = Tool(canvas, "hammer", -250, -350, c.OnHammerEnterRect);
        // The spoon waits, hidden and still, for the medicine.
        c.spoon = Tool(canvas, "ladle", -200, -350, c.OnSpoonEnterRect);
        c.spoon.enabled = false;
        c.spoon.GetComponent<Image>().enabled = false;
        c.spoon.GetComponent<CollisionTriggerTool>().sendHoverEvtOnce = true;
        Dyn(c.hammer.gameObject, use, "hammer");
        Dyn(c.spoon.gameObject, use, "spoon");
        c.hand = Img(canvas, "hand", -250, -410, 80, 80);
        // Drags only: the second list is empty (the level's end slides it out with the first).
        TouchScrollRect list = List(canvas, "scroll1", false, "water", "grass", "coral", "fish", "medicine", "spoon");
        list.canClick = false;
        List(canvas, "scroll2", false);
        for (int i = 0; i < 5; i++) Dyn(list.content.GetChild(i).gameObject, "levels/level3/level3_banner1.xml", (i + 1).ToString());
        Dyn(list.content.GetChild(5).gameObject, use, "spoon");
        c.progressBar = ProgressBar(canvas, out c.progress);
        c.slight = Img(canvas, "slight", 0, 0, 768, 1136);
        c.slight.color = new Color(1, 1, 1, 0);
        c.slight.raycastTarget = false;
        Level3Manager manager = canvas.AddComponent<Level3Manager>();
        manager.showObject = Objs(canvas);
    }

    static SpriteRenderer Rend(GameObject parent, string name, float x, float y, string url, string sprite = null, bool on = true)
    {
        GameObject go = Obj(parent, name, x, y);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.enabled = on;
        Dyn(go, url, sprite);
        return renderer;
    }
}
