/*
 * Home scene manager that waits for the "OnPlayClicked" notification, preloads the loading
 * screen's assets, and then switches to LoadingScene set up to move on to "opening" after 4.8 s.
 */
using SpineFramework;

using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeManager : BaseSceneManager
{
    protected override void Start()
    {
        base.Start();
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("OnPlayClicked", OnPlayClicked);
    }

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
    }

    private void OnPlayClicked(Notification no)
    {
        // Unsubscribing first means a second notification cannot start another load.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnPlayClicked", OnPlayClicked);
        string[] url = new string[]{
            "loading/back.png",
             "SpineRes/loading/skeleton.png"
        };
        ResManager.AssetType[] type = new ResManager.AssetType[]{
            ResManager.AssetType.Sprite,
            ResManager.AssetType.Texture2D,
        };

        // Once AppConfigs.isFinish is set, only the background image is queued.
        if (AppConfigs.isFinish)
        {
            url = new string[] {
                "loading/back.png",
            };
        }

        loadNextCache(url, type);
    }

    protected override void AfterCacheLoaded()
    {
        LoadingSceneManager.nextScene = "opening";
        LoadingSceneManager.time = 4.8f;
        SceneManager.LoadScene("LoadingScene");
    }
}
