/*
 * Lists the five level-three opening assets: two sprite sheets and three single sprites, matched
 * by index in urls and type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level3OpeningManager : LevelOpeningManager {

    override protected void InitResources()
    {
        urls = new string[]{ "levels/level3/level3_use.xml", "levels/level3/level3_banner1.xml" , "levels/level3/ethan.png", "levels/level3/ice1.png" , "bg/lv3.jpg"};
        type = new ResManager.AssetType[]{ ResManager.AssetType.Sprites,ResManager.AssetType.Sprites, ResManager.AssetType.Sprite,ResManager.AssetType.Sprite,ResManager.AssetType.Sprite};
    }
}
