// The scene table's part for the chapter openings 1-5: the heroine (and the boy), the dialogue and, for
// locked chapters, the lock the UI puts over them.
using Spine.Unity;
using UnityEngine;

public static partial class Scenes
{
    static void Level1OpeningScene()
    {
        GameObject canvas = OpeningCanvas("bg/lv1.jpg");
        SkeletonAnimation andrina = Skel(null, "andrina", AndrinaSlots, "", -1.5f, -1);
        canvas.AddComponent<Level1OpeningLayer>().andrina = andrina;
        OpeningUI<Level1OpeningUI>(canvas).andrina = andrina;
        canvas.AddComponent<Level1OpeningManager>().showObject = Objs(canvas);
    }

    static void Level2OpeningScene()
    {
        GameObject canvas = OpeningCanvas("bg/lv2.jpg");
        SkeletonAnimation andrina = Still("andrina", AndrinaSlots, -1.5f);
        canvas.AddComponent<Level2OpeningLayer>().andrina = andrina;
        OpeningUI<Level2OpeningUI>(canvas).andrina = andrina;
        canvas.AddComponent<Level2OpeningManager>().showObject = Objs(canvas);
    }

    static void Level3OpeningScene()
    {
        GameObject canvas = OpeningCanvas("bg/lv3.jpg");
        SkeletonAnimation andrina = Still("andrina", AndrinaSlots, -1.5f);
        // The freezing effect: hidden and still until line 1 ends; its one run's end resumes the lines.
        SkeletonAnimation frozen = Hidden("frozen", "girl/2_1,girl/1_1", 1.5f, -1, "animation:2");
        frozen.animationName = "animation";
        frozen.loop = false;
        Level3OpeningLayer layer = canvas.AddComponent<Level3OpeningLayer>();
        layer.andrina = andrina;
        layer.frozen = frozen;
        Level3OpeningUI ui = OpeningUI<Level3OpeningUI>(canvas);
        ui.andrina = andrina;
        ui.frozen = frozen;
        canvas.AddComponent<Level3OpeningManager>().showObject = Objs(canvas);
    }

    static void Level4OpeningScene()
    {
        GameObject canvas = OpeningCanvas("bg/lv3.jpg");
        SkeletonAnimation andrina = Still("andrina", AndrinaSlots, -1.5f), ethan = Still("ethan", EthanSlots, 1.5f);
        Level4OpeningLayer layer = canvas.AddComponent<Level4OpeningLayer>();
        layer.andrina = andrina;
        layer.ethan = ethan;
        Level4OpeningUI ui = OpeningUI<Level4OpeningUI>(canvas);
        ui.andrina = andrina;
        ui.ethan = ethan;
        canvas.AddComponent<Level4OpeningManager>().showObject = Objs(canvas);
    }

    static void Level5OpeningScene()
    {
        GameObject canvas = OpeningCanvas("bg/lv1.jpg");
        SkeletonAnimation andrina = Still("andrina", AndrinaSlots, -1.5f), ethan = Still("ethan", EthanSlots, 1.5f);
        Level5OpeningLayer layer = canvas.AddComponent<Level5OpeningLayer>();
        layer.andrina = andrina;
        layer.ethan = ethan;
        Level5OpeningUI ui = OpeningUI<Level5OpeningUI>(canvas);
        ui.andrina = andrina;
        ui.ethan = ethan;
        canvas.AddComponent<Level5OpeningManager>().showObject = Objs(canvas);
    }

    // The canvas with the background LoadingScene preloaded. Each scene adds its layer and UI before
    // the manager, so their Start has run when a preloaded background completes the load at once.
    static GameObject OpeningCanvas(string background)
    {
        GameObject canvas = Canvas();
        Img(canvas, "bg", 0, 0, 768, 1136, background);
        return canvas;
    }

    static T OpeningUI<T>(GameObject canvas) where T : LevelOpeningUI
    {
        T ui = canvas.AddComponent<T>();
        ui.textManager = Dialogue(canvas);
        return ui;
    }

    // A skeleton that stands still until the UI's AnimationStart sets its timeScale.
    static SkeletonAnimation Still(string name, string slots, float x)
    {
        SkeletonAnimation skeleton = Skel(null, name, slots, "", x, -1);
        skeleton.timeScale = 0;
        return skeleton;
    }
}
