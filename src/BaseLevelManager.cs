/*
 * Level scene manager. Its Start registers for "OnSceneDone" and "Go2Map". Either notification
 * queues the loading-screen images into the shared cache through loadNextCache. Once they load,
 * AfterCacheLoaded may show an ad and then moves to the map scene by way of LoadingScene.
 */
using mygame;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseLevelManager : BaseSceneManager {

    protected override void Start() {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("OnSceneDone", onSceneDone);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("Go2Map", Go2Map);
    }

    protected virtual void onSceneDone(Notification nofification) {
        // Unsubscribing first keeps a repeated post from starting a second cache load.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", onSceneDone);

        var url = new string[] { "loading/back.png", "SpineRes/loading/skeleton.png" };
        var types = new ResManager.AssetType[]{ResManager.AssetType.Sprite,
            ResManager.AssetType.Texture2D};
        loadNextCache(url, types);
    }

    protected virtual void Go2Map(Notification nofification) {
        // This does the same load as onSceneDone but removes only the OnSceneDone subscription, so
        // Go2Map stays registered until OnDestroy.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", onSceneDone);

        var url = new string[] { "loading/back.png", "SpineRes/loading/skeleton.png" };
        var types = new ResManager.AssetType[]{ResManager.AssetType.Sprite,
            ResManager.AssetType.Texture2D};
        loadNextCache(url, types);
    }

    protected override void AfterCacheLoaded() {
        if(!PluginManager.Instance.IsAdRemovedByIAP)
            PluginManager.Instance.adsPlugin.ShowAd(2722);
        // The next scene name and a time of 2 go into LoadingSceneManager's static fields before
        // LoadScene, since they are set here and not passed to the loading scene.
        LoadingSceneManager.nextScene = "map";
        LoadingSceneManager.time = 2;
         SceneManager.LoadScene("LoadingScene");
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone", onSceneDone);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("Go2Map", Go2Map);
    }

}
