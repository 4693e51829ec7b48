/*
 * Lists the four assets the level-one opening loads. A parallel array gives each asset's type, so
 * urls[i] is read as type[i].
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level1OpeningManager : LevelOpeningManager {

    override protected void InitResources()
    {
        // The Spine skeleton image is loaded as a Texture2D and the background as a single Sprite.
        urls = new string[]{"levels/level1/level1_use.xml", "levels/level1/level1_banner1.xml" , "SpineRes/level1/andrina/skeleton.png" , "bg/lv1.jpg" };
        type = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D , ResManager.AssetType.Sprite };
    }
}
