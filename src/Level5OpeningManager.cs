/*
 * Preloads the asset paths and matching asset types that the shared opening manager loads once the
 * level 5 dialogue ends. Paths and types pair by index, so both arrays must stay the same length
 * and order.
 */
using UnityEngine;

public class Level5OpeningManager : LevelOpeningManager {
    protected override void InitResources()
    {
        urls = new string[] { "levels/level5/level5_use.xml", "levels/level5/level5_banner2.xml", "levels/level5/level5_banner1.xml",  "SpineRes/andrina/skeleton.png", "bg/lv1.jpg" };
        type = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites, ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite };
    }
}
