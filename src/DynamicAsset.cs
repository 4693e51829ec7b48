using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a ResManager asset on this object's Image or SpriteRenderer: url is the asset's path
/// under StreamingAssets, spriteName the sprite's name when the asset is a sheet (.xml).
/// </summary>
public class DynamicAsset : MonoBehaviour
{
    public string url;
    public string spriteName;

    /// <summary>
    /// Puts each one's sprite on its object, then calls done. Assets that are not loaded yet (no
    /// preload before this scene) are loaded first, which calls done on a later frame.
    /// </summary>
    public static void Init(DynamicAsset[] dynamicAssets, Action done)
    {
        List<ResManager.Asset> missing = new List<ResManager.Asset>();
        foreach (DynamicAsset dynamicAsset in dynamicAssets)
        {
            if (ResManager.Instance.GetAsset(dynamicAsset.url, ResManager.AssetPath.StreamingAssets) == null
                && !missing.Exists(a => a.url == dynamicAsset.url))
            {
                ResManager.AssetType type = dynamicAsset.url.EndsWith(".xml") ? ResManager.AssetType.Sprites : ResManager.AssetType.Sprite;
                missing.Add(new ResManager.Asset(dynamicAsset.url, type, ResManager.AssetPath.StreamingAssets, false));
            }
        }
        if (missing.Count == 0)
        {
            Show(dynamicAssets, done);
        }
        else
        {
            ResManager.Instance.LoadGroup(missing.ToArray(), (group) => Show(dynamicAssets, done));
        }
    }

    static void Show(DynamicAsset[] dynamicAssets, Action done)
    {
        foreach (DynamicAsset dynamicAsset in dynamicAssets)
        {
            if (dynamicAsset != null)
            {
                dynamicAsset.Show();
            }
        }
        done();
    }

    void Show()
    {
        ResManager.Asset asset = ResManager.Instance.GetAsset(url, ResManager.AssetPath.StreamingAssets);
        Sprite sprite = null;
        if (asset != null && !string.IsNullOrEmpty(spriteName) && asset.sprites != null)
        {
            asset.sprites.TryGetValue(spriteName, out sprite);
        }
        else if (asset != null && asset.sprite != null)
        {
            sprite = asset.sprite;
        }
        else if (asset != null && asset.texture != null)
        {
            // Loaded as a plain texture: one sprite over all of it.
            sprite = asset.sprite = ResManager.WholeSprite(asset.texture);
        }
        if (sprite == null)
        {
            Debug.LogWarning("DynamicAsset: nothing loaded for " + url + " " + spriteName);
            return;
        }
        Image image = GetComponent<Image>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (image != null)
        {
            image.sprite = sprite;
        }
        else if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
        }
    }
}
