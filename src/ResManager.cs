using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads images and sprite sheets from StreamingAssets and keeps them by url; when a scene is left
/// (sceneLoaded) the assets not marked cached are released.
/// </summary>
public class ResManager : MonoBehaviour
{
    public enum AssetType { Sprite, Sprites, Texture2D }
    public enum AssetPath { StreamingAssets }

    public class Asset
    {
        public string url;
        public AssetType type;
        public AssetPath path;
        // Kept when the scene is left; BaseSceneManager sets it to hand preloaded assets on.
        public bool cached;
        public Sprite sprite;
        public Dictionary<string, Sprite> sprites;
        public Texture2D texture;

        public Asset(string url, AssetType type, AssetPath path, bool cached)
        {
            this.url = url;
            this.type = type;
            this.path = path;
            this.cached = cached;
        }
    }

    private static ResManager instance;
    private Dictionary<string, Asset> loaded = new Dictionary<string, Asset>();

    public static ResManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ResManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ResManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (string url in new List<string>(loaded.Keys))
        {
            if (!loaded[url].cached)
            {
                loaded.Remove(url);
            }
        }
    }

    /// <summary>
    /// From the next frame on, loads the group's assets (those already loaded are shared), then
    /// calls done with the group. The group's Asset objects become the loaded table's entries.
    /// </summary>
    public void LoadGroup(Asset[] group, Action<Asset[]> done)
    {
        StartCoroutine(LoadLater(group, done));
    }

    IEnumerator LoadLater(Asset[] group, Action<Asset[]> done)
    {
        yield return null;
        foreach (Asset asset in group)
        {
            Asset old;
            if (loaded.TryGetValue(asset.url, out old) && old.type == asset.type)
            {
                asset.sprite = old.sprite;
                asset.sprites = old.sprites;
                asset.texture = old.texture;
            }
            else
            {
                Load(asset);
            }
            if (asset.texture != null)
            {
                loaded[asset.url] = asset;
            }
        }
        done(group);
    }

    public Asset GetAsset(string url, AssetPath path)
    {
        Asset asset;
        loaded.TryGetValue(url, out asset);
        return asset;
    }

    /// <summary>
    /// Loads one image now as a new Texture2D named after its file (the caller owns it; it is not
    /// kept in the table); a missing file logs a warning and done is not called. The callers pass
    /// nothing after done, or true, true, null, true: what this does.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> done, bool warnIfMissing = true, bool nameAfterFile = true, Action<string> onError = null, bool atOnce = true)
    {
        Texture2D texture = ReadTexture(Path.Combine(Application.streamingAssetsPath, path));
        if (texture != null)
        {
            done(texture);
        }
    }

    static void Load(Asset asset)
    {
        string file = Path.Combine(Application.streamingAssetsPath, asset.url);
        if (asset.type != AssetType.Sprites)
        {
            asset.texture = ReadTexture(file);
            if (asset.texture != null && asset.type == AssetType.Sprite)
            {
                asset.sprite = WholeSprite(asset.texture);
            }
            return;
        }
        if (!File.Exists(file))
        {
            Debug.LogWarning("ResManager: missing " + asset.url);
            return;
        }
        // <TextureAtlas imagePath="x.png"><SubTexture name="a" x="0" y="0" width="10" height="10"/>
        XmlDocument xml = new XmlDocument();
        xml.Load(file);
        XmlElement atlas = xml.DocumentElement;
        asset.texture = ReadTexture(Path.Combine(Path.GetDirectoryName(file), atlas.GetAttribute("imagePath")));
        if (asset.texture == null)
        {
            return;
        }
        asset.sprites = new Dictionary<string, Sprite>();
        foreach (XmlElement sub in atlas.GetElementsByTagName("SubTexture"))
        {
            float w = Number(sub, "width"), h = Number(sub, "height");
            // The sheet counts y from the top, a sprite's rect from the bottom.
            Rect rect = new Rect(Number(sub, "x"), asset.texture.height - Number(sub, "y") - h, w, h);
            Sprite sprite = Sprite.Create(asset.texture, rect, new Vector2(0.5f, 0.5f));
            sprite.name = sub.GetAttribute("name");
            asset.sprites[sprite.name] = sprite;
        }
    }

    // One sprite over all of the texture, named as it.
    internal static Sprite WholeSprite(Texture2D texture)
    {
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = texture.name;
        return sprite;
    }

    static float Number(XmlElement element, string name)
    {
        return float.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
    }

    static Texture2D ReadTexture(string file)
    {
        if (!File.Exists(file))
        {
            Debug.LogWarning("ResManager: missing " + Path.GetRelativePath(Application.streamingAssetsPath, file));
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.name = Path.GetFileNameWithoutExtension(file);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture;
    }
}
