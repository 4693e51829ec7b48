/*
 * Lists the four level-four opening assets: two sprite sheets, the second skeleton's image as a
 * Texture2D, and a background sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level4OpeningManager : LevelOpeningManager {

    override protected void InitResources()
    {
        urls = new string[] { "levels/level4/level4_use.xml", "levels/level4/level4_banner1.xml" , "SpineRes/ethan/skeleton.png", "bg/lv1.jpg" };
        type = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D , ResManager.AssetType.Sprite };
    }
}
