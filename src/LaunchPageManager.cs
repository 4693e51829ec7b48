/*
 * Launch scene manager. It registers a network-check callback, and whenever that callback fires,
 * whatever the message, it waits 4.9 s, preloads the home layout, background and three skeleton
 * textures, and then loads HomeScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using SpineFramework;

public class LaunchPageManager : BaseSceneManager
{
    protected override void Start()
    {
        toNext();
    }

    private void toNext()
    {
        PluginManager.Instance.AddNetworkCheckCallBack(CallBack);
    }

    private void CallBack(string msg)
    {
        StartCoroutine(ChangeScene());
    }

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(4.9f);

        string[] url = new string[] {
            "home/home.xml",
            "home/bg.jpg",
            "SpineRes/home/logo/skeleton.png",
            "SpineRes/home/girl/skeleton.png",
            "SpineRes/home/boy/skeleton.png"
        };
        // Each type pairs by index with the path above, so both arrays must keep the same order
        // and length.
        ResManager.AssetType[] type = new ResManager.AssetType[] {
            ResManager.AssetType.Sprites,
            ResManager.AssetType.Sprite,
            ResManager.AssetType.Texture2D,
            ResManager.AssetType.Texture2D,
            ResManager.AssetType.Texture2D
        };
        loadNextCache(url, type);
    }

    protected override void AfterCacheLoaded()
    {
        SceneManager.LoadScene("HomeScene");
    }
}
