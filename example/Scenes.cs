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
