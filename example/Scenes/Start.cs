// The scene table's part for the start: launch, home, loading and the story opening.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This is the first scene Program loads; its logo's transform is handed to LaunchUI.
    /// </summary>
    static void LaunchScene()
    {
        GameObject canvas = Canvas();
        canvas.AddComponent<LaunchPageManager>();
        canvas.AddComponent<LaunchUI>().logo = Img(canvas, "logo", 0, 100, 400, 300).transform;
    }

    static void HomeScene()
    {
        GameObject canvas = Canvas();
        SkeletonAnimation logo = Skel(null, "logo", "logo", "", 0, 5);
        HomeManager manager = canvas.AddComponent<HomeManager>();
        manager.showObject = Objs(canvas);
        HomeLayer layer = canvas.AddComponent<HomeLayer>();
        layer.logo = logo;
        // The sound plays from the logo's own object; Resources.Load gives null when no clip lies
        // at that path.
        layer.sound = logo.gameObject.AddComponent<AudioSource>();
        layer.sound.clip = Resources.Load<AudioClip>("sounds/home/logo");
        layer.layer = Img(canvas, "bg", 0, 0, 768, 1136, "home/bg.jpg");
        HomeUIController ui = canvas.AddComponent<HomeUIController>();
        // The play group starts at scale zero, so the play button and its particle stay unseen
        // until something scales it up.
        GameObject content = Obj(canvas, "pContent", 0, -300);
        content.transform.localScale = Vector3.zero;
        ui.pContent = content.transform;
        // The button's click calls the UI's OnPlayClick; its sprite comes from the home sheet
        // through the DynamicAsset added next.
        ui.playBtn = Btn(content, "play", 0, 0, ui.OnPlayClick).transform;
        Dyn(ui.playBtn.gameObject, "home/home.xml", "play");
        Obj(content, "particle").AddComponent<Particle2DUGUI>();
        Dyn(Btn(canvas, "rate", -300, 500, ui.OnRateClick).gameObject, "home/home.xml", "rate");
        Dyn(Btn(canvas, "shop", 300, 500, ui.OnShopClick).gameObject, "home/home.xml", "shop");
        Dyn(Btn(canvas, "privacy", -300, -500, ui.OnPrivacyClick).gameObject, "home/home.xml", "privacy");
    }

    static void LoadingScene()
    {
        GameObject canvas = Canvas();
        canvas.AddComponent<LoadingSceneManager>().showObject = Objs(canvas);
        canvas.AddComponent<LoadingLayer>();
        canvas.AddComponent<Loading>();
        Img(canvas, "back", 0, 0, 768, 1136, "loading/back.png");
        Skel(canvas, "loading", "loading");
    }

    static void OpeningScene()
    {
        GameObject canvas = Canvas();
        canvas.AddComponent<OpeningManager>().showObject = Objs(canvas);
        OpeningUI ui = canvas.AddComponent<OpeningUI>();
        ui.bigBackground = Img(canvas, "bg", 0, 0, 768, 1136, "openning/op1.jpg");
        // The girl stands still with timeScale 0 until it is set again.
        ui.girl = Skel(canvas, "girl", "girl");
        ui.girl.timeScale = 0;
        ui.child = Skel(canvas, "child", "child");
        ui.parent = Skel(canvas, "parent", "parent");
        // The child and parent are built but not drawn until their renderers are turned on.
        ui.child.GetComponent<MeshRenderer>().enabled = false;
        ui.parent.GetComponent<MeshRenderer>().enabled = false;
        // The dialogue box is the same one the chapter openings use, placed low on the canvas.
        ui.textManager = Dialogue(canvas);
    }
}
