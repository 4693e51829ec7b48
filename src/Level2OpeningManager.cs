/*
 * Lists the four assets for the level-two opening: three sprite sheets and a background sprite,
 * matched by index in urls and type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level2OpeningManager : LevelOpeningManager {

    override protected void InitResources()
    {
        urls = new string[] { "levels/level2/level2_use.xml", "levels/level2/level2_banner1.xml", "levels/level2/level2_banner2.xml" , "bg/lv2.jpg" };
        type = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Sprites, ResManager.AssetType.Sprites , ResManager.AssetType.Sprite };
    }
}
