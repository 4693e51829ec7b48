/*
 * Base scene manager for level openings. It listens for OnSceneDone and Go2Map, preloads the next
 * scene's assets through loadNextCache, and loads the destination scene in AfterCacheLoaded.
 * nextScene picks that destination: it starts as levels, and Go2Map switches it to map. Subclasses
 * fill urls and type in InitResources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelOpeningManager : BaseSceneManager {
    protected string[] urls;
    protected ResManager.AssetType[] type;
    protected string nextScene = "levels";
    protected override void Start() {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("OnSceneDone", OnSceneDone);
		SingleTon<NotificationCenter>.Instance.AddNotificationEvent("Go2Map", Go2Map);
    }

    /// <summary>
    /// Unsubscribes first so that a repeated notification cannot start a second load. urls and type
    /// come from the subclass's InitResources.
    /// </summary>
    protected virtual void OnSceneDone(Notification no){
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", OnSceneDone);
        InitResources();

        loadNextCache(urls, type);
    }

    protected virtual void InitResources() {

    }

    private void Go2Map(Notification no) 
	{
        // Also unsubscribed first; setting nextScene before loading makes AfterCacheLoaded go to the
        // map.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("Go2Map", Go2Map);
        nextScene = "map";
        string[] mapUrls = new string[] { "map/map.xml", "SpineRes/map/skeleton.png" };
        ResManager.AssetType[] mapTypes = new ResManager.AssetType[] { ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D };
        loadNextCache(mapUrls, mapTypes);
    }

    protected override void AfterCacheLoaded()
    {
        base.AfterCacheLoaded();
        if(nextScene == "levels")
        {
            // levelNum counts from 1 while LevelScenes counts from 0, so level 5 loads
            // LevelScenes[4].
            SceneManager.LoadScene(MyScenesConfigs.LevelScenes[AppConfigs.levelNum - 1]);
        }
        else
        {
            // Shows an ad before leaving for the map only when ads have not been removed by
            // purchase.
            if (!PluginManager.Instance.IsAdRemovedByIAP)
            {
                PluginManager.Instance.adsPlugin.ShowAd(2722);
            }
            SceneManager.LoadScene("MapScene");
        }

    }

    /// <summary>
    /// Removes both handlers again in case either notification never arrived.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", OnSceneDone);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("Go2Map", Go2Map);
    }
}
