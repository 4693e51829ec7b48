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

    static ResManager()
    {
        Engine.Resetting += () => instance = null;
    }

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
        if (instance == null)
        {
            instance = this;
        }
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
    /// Loads one image as a new Texture2D (the caller owns it; it is not kept in the table).
    /// warnIfMissing: log a warning when the file is missing; nameAfterFile: name the texture after
    /// its file; onError: called with the path when the file is missing; atOnce: load and call back
    /// now, else on the next frame. Callers that pass them pass the defaults.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> done, bool warnIfMissing = true, bool nameAfterFile = true, Action<string> onError = null, bool atOnce = true)
    {
        if (!atOnce)
        {
            StartCoroutine(LoadTextureLater(path, done, warnIfMissing, nameAfterFile, onError));
            return;
        }
        Texture2D texture = ReadTexture(Path.Combine(Application.streamingAssetsPath, path), warnIfMissing);
        if (texture == null)
        {
            onError?.Invoke(path);
            return;
        }
        if (!nameAfterFile)
        {
            texture.name = "";
        }
        done(texture);
    }

    IEnumerator LoadTextureLater(string path, Action<Texture2D> done, bool warnIfMissing, bool nameAfterFile, Action<string> onError)
    {
        yield return null;
        LoadTexture2DFromStreamingAsset(path, done, warnIfMissing, nameAfterFile, onError, true);
    }

    static void Load(Asset asset)
    {
        string file = Path.Combine(Application.streamingAssetsPath, asset.url);
        if (asset.type != AssetType.Sprites)
        {
            asset.texture = ReadTexture(file, true);
            if (asset.texture != null && asset.type == AssetType.Sprite)
            {
                asset.sprite = Sprite.Create(asset.texture, new Rect(0, 0, asset.texture.width, asset.texture.height), new Vector2(0.5f, 0.5f));
                asset.sprite.name = asset.texture.name;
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
        asset.texture = ReadTexture(Path.Combine(Path.GetDirectoryName(file), atlas.GetAttribute("imagePath")), true);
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

    static float Number(XmlElement element, string name)
    {
        return float.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
    }

    static Texture2D ReadTexture(string file, bool warnIfMissing)
    {
        if (!File.Exists(file))
        {
            if (warnIfMissing)
            {
                Debug.LogWarning("ResManager: missing " + Path.GetRelativePath(Application.streamingAssetsPath, file));
            }
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.name = Path.GetFileNameWithoutExtension(file);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture;
    }
}
