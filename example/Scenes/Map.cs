// The scene table's part for the map: the level icons, the head marker and the home button.
using UnityEngine;

public static partial class Scenes
{
    static void MapScene()
    {
        GameObject canvas = Canvas();
        Skel(canvas, "map", "map");
        // The layers start before the manager: with the map art handed on from the loading scene the
        // manager's load completes within its Start, and MapUI must have found its icons by then.
        canvas.AddComponent<MapLayer>();
        MapUI ui = canvas.AddComponent<MapUI>();
        GameObject levels = Obj(canvas, "levels", 0, 0, 768, 1136);
        float[] xy = { -200, -400, 150, -250, -150, -50, 200, 150, -100, 350 };
        for (int i = 0; i < 5; i++)
            Img(levels, "level" + (i + 1), xy[2 * i], xy[2 * i + 1], 120, 120).transform.localScale = Vector3.zero;
        ui.head = Img(canvas, "head", 0, 0, 100, 100, "map/map.xml", "head").transform;
        ui.head.localScale = Vector3.zero;
        MapManager manager = canvas.AddComponent<MapManager>();
        manager.showObject = Objs(canvas);
        Dyn(Btn(canvas, "home", -300, 500, manager.OnHomeClicked).gameObject, "map/map.xml", "home");
    }
}
