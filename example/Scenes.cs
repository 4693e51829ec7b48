// The scene table: Unity's scene files are not here, so each scene the scripts load is built in code
// with the objects, public fields and inspector wiring its scripts look up, in its plainest form.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const string AndrinaSlots = "bag_1,andrina_1,andrina_2,top,dress,coat_1,coat_2";
    const string EthanSlots = "hair1_1,hair1_2,lv4/ice_face,lv4/dirt1,lv4/dirt2,lv4/dirt3,lv4/ice_tail1,lv4/ice_tail2,lv4/ice_tail3,"
        + "lv4/haicao_1,lv4/haicao_2,lv4/haicao_3,lv4/hurt1,lv4/hurt2,lv4/hurt3";

    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>The scene builder the host hands to the engine: the method named after the scene builds
    /// it; roots are built inactive and woken once their fields are set, as a loaded scene file is.</summary>
    public static void Build(string name)
    {
        MethodInfo build = typeof(Scenes).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        if (build == null)
        {
            Debug.LogError("no scene named " + name);
            return;
        }
        build.Invoke(null, null);
        foreach (GameObject root in roots) root.SetActive(true);
        roots.Clear();
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    /// <summary>The UI root: scale 0.01, so one UI unit is one screen pixel.</summary>
    static GameObject Canvas()
    {
        GameObject go = Root("Canvas");
        go.AddComponent<Canvas>();
        go.transform.localScale = Vector3.one * 0.01f;
        ((RectTransform)go.transform).sizeDelta = new Vector2(768, 1136);
        return go;
    }

    static GameObject Obj(GameObject parent, string name, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        GameObject go = parent == null ? Root(name) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    static Image Img(GameObject parent, string name, float x = 0, float y = 0, float w = 100, float h = 100, string url = null, string sprite = null)
    {
        Image image = Obj(parent, name, x, y, w, h).AddComponent<Image>();
        if (url != null) Dyn(image.gameObject, url, sprite);
        return image;
    }

    static DynamicAsset Dyn(GameObject go, string url, string sprite = null)
    {
        DynamicAsset asset = go.AddComponent<DynamicAsset>();
        asset.url = url;
        asset.spriteName = sprite;
        return asset;
    }

    static Button Btn(GameObject parent, string name, float x, float y, UnityEngine.Events.UnityAction onClick)
    {
        Image image = Img(parent, name, x, y);
        Button button = image.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static SkeletonAnimation Skel(GameObject parent, string name, string slots, string animations = "", float x = 0, float y = 0)
    {
        GameObject go = Obj(parent, name, x, y);
        go.AddComponent<MeshRenderer>();
        SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.slotNames = slots;
        skeleton.animationLengths = animations;
        return skeleton;
    }

    // A world-space skeleton shown and started by the script.
    static SkeletonAnimation Hidden(string name, string slots, float x, float y, string animations = "")
    {
        SkeletonAnimation skeleton = Skel(null, name, slots, animations, x, y);
        skeleton.GetComponent<MeshRenderer>().enabled = false;
        skeleton.timeScale = 0;
        return skeleton;
    }

    static BoxCollider2D Col(GameObject parent, string name, float x, float y, float w, float h)
    {
        BoxCollider2D collider = Obj(parent, name, x, y, w, h).AddComponent<BoxCollider2D>();
        collider.size = new Vector2(w, h);
        return collider;
    }

    /// <summary>A level's side list under its controller: viewport, content, and an item (Image and
    /// ScrollViewItem) for each name, 150 apart from the top; it rests off screen left, as the
    /// controller slides it in by 138. The second list has a "back" button.</summary>
    static TouchScrollRect List(GameObject parent, string name, bool back, params string[] items)
    {
        GameObject go = Obj(parent, name, -440, 0, 150, 900);
        TouchScrollRect list = go.AddComponent<TouchScrollRect>();
        list.horizontal = false;
        list.viewport = (RectTransform)Obj(go, "viewport", 0, 0, 150, 900).transform;
        list.content = (RectTransform)Obj(list.viewport.gameObject, "content", 0, 0, 150, 150 * items.Length).transform;
        for (int i = 0; i < items.Length; i++)
            Img(list.content.gameObject, items[i], 0, 375 - 150 * i, 120, 120).gameObject.AddComponent<ScrollViewItem>();
        if (back) Img(go, "back", 0, 500, 80, 80).gameObject.AddComponent<Button>();
        return list;
    }

    // Each item of the list shows the sprite of the sheet named as the item.
    static void Banners(TouchScrollRect list, string sheet)
    {
        foreach (ScrollViewItem item in list.getItems()) Dyn(item.gameObject, sheet, item.name);
    }

    // A level's progress bar at the top, hidden until the level shows it; progress is its fill.
    static Image ProgressBar(GameObject canvas, out Image progress)
    {
        Image bar = Img(canvas, "progressBar", 0, 480, 400, 40);
        bar.enabled = false;
        progress = Img(bar.gameObject, "progress", -400, 0, 400, 40);
        return bar;
    }

    // The dialogue of the story and the chapter openings.
    static TextManager Dialogue(GameObject canvas)
    {
        return Obj(canvas, "text", 0, -450, 700, 200).AddComponent<TextManager>();
    }

    // A draggable tool that goes back when let go and calls hit on its target.
    static UGUIDrag Tool(GameObject parent, string name, float x, float y, UnityEngine.Events.UnityAction hit)
    {
        GameObject go = Img(parent, name, x, y).gameObject;
        UGUIDrag drag = go.AddComponent<UGUIDrag>();
        drag.releaseAutoBack = true;
        CollisionTriggerTool tool = go.AddComponent<CollisionTriggerTool>();
        tool.layerPath = "Canvas/collisionLayer";
        tool.onHoverCollisionsEvt.AddListener(hit);
        return drag;
    }

    static GameObject[] Objs(params GameObject[] objects)
    {
        return objects;
    }
}
