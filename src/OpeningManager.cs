/*
 * Scene manager for the game's intro. When the intro dialogue posts OnSceneDone, it unsubscribes,
 * preloads the map's xml and skeleton texture, and loads MapScene once the cache is ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningManager : BaseSceneManager
{
    protected override void Start()
    {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("OnSceneDone", OnSceneDone);
    }

    void OnSceneDone(Notification no) {
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", OnSceneDone);
        string[] urls = new string[] { "map/map.xml", "SpineRes/map/skeleton.png" };
        // Types pair with the paths at the same index.
        ResManager.AssetType[] type = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D };
        loadNextCache(urls, type);
    }

    protected override void AfterCacheLoaded()
    {
        base.AfterCacheLoaded();
        SceneManager.LoadScene("MapScene");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", OnSceneDone);
    }
}
