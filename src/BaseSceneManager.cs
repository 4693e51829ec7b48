/*
 * Scene controller that gathers the assets a scene needs and posts "LoadedComplate" once they and
 * any DynamicAsset components are ready. Start clears the cached flag on the assets the previous
 * scene left in the static cacheAssets. SetAllAssets then loads newAssets and merges them with
 * that handed-over list into allAssets. loadNextCache goes the other way: it fills cacheAssets for
 * the next scene, marks them cached once loaded, and calls AfterCacheLoaded. DynamicAsset
 * components under showObject are initialized last, and OnLoadComplete posts the notification.
 */
using mygame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class BaseSceneManager : MonoBehaviour {
    [Header("可以手动面板加载，如果需要在上个界面预加载一般留空，当前界面加载请赋值")]
    public ResManager.Asset[] newAssets;
    private ResManager.Asset[] allAssets;

    [Header("记录是否清除此界面已加载的缓存")]
    public bool isCleanCache = true;

    private DynamicAsset[] preloadDyAssets = null;

    [Tooltip("面板中有DynamicAsset脚本的物体的父节点 如Canva（自动遍历父节点下所有节点并动态显示）")]
    public GameObject[] showObject = null;

    /// <summary>
    /// This is static so it outlives the scene: loadNextCache sets it in one scene, and
    /// SetAllAssets in the next scene consumes it and sets it to null.
    /// </summary>
    private static ResManager.Asset[] cacheAssets = null;

    List<DynamicAsset> dynamicAssetList = new List<DynamicAsset>();

    public ResManager.Asset[] assets {
        get { return allAssets; }
    }

    // Use this for initialization
    protected virtual void Start() {
        if (EventSystem.current) {
            EventSystem.current.pixelDragThreshold = 10;
        }
        CleanAssetCache();

        SetAllAssets();
    }

    protected void loadNextCache(string[] url, ResManager.AssetType[] type) {
        if (url != null) {
            if (url.Length != type.Length) {
                Debug.LogError("请检查缓存路径和方式数组不对应！！");
            }
            // An empty url array loads nothing and goes straight to AfterCacheLoaded.
            if (url.Length == 0) {
                CacheLoaded();
                return;
            }

            List<ResManager.Asset> urlList = new List<ResManager.Asset>();
            for (int i = 0; i < url.Length; i++) {
                // Each url is paired with the type at the same index, and every entry loads from
                // StreamingAssets.
                urlList.Add(new ResManager.Asset(url[i], type[i], ResManager.AssetPath.StreamingAssets, false));
            }
            cacheAssets = urlList.ToArray();

            if (cacheAssets != null && cacheAssets.Length > 0) {
                ResManager.Instance.LoadGroup(cacheAssets, CacheLoaded);
            }
            else {
                CacheLoaded();
            }
        }
        else {
            CacheLoaded();
        }
    }

    /// <summary>
    /// The parameter defaults to null, so the no-load paths can call this directly and only the
    /// hook runs.
    /// </summary>
    private void CacheLoaded(ResManager.Asset[] assets = null) {
        if (assets != null && assets.Length > 0) {
            foreach (var asset in assets) {
                asset.cached = true;
            }
        }

        AfterCacheLoaded();
    }

    protected virtual void AfterCacheLoaded() {

    }

    protected void SetAllAssets() {
        // Kept for the LoadGroup callback, which runs after the handed-over list is cleared below.
        ResManager.Asset[] cached = cacheAssets;
        if (newAssets != null && newAssets.Length > 0) {
            ResManager.Instance.LoadGroup(newAssets, (a) => {
                if (cached != null && cached.Length > 0) {
                    // Example: 2 new assets and 3 cached ones give 5 entries, indexes 0–1 from
                    // newAssets and 2–4 from cached[0..2].
                    allAssets = new ResManager.Asset[newAssets.Length + cached.Length];
                    for (int i = 0; i < (newAssets.Length + cached.Length); i++) {
                        if (i < newAssets.Length) {
                            allAssets[i] = newAssets[i];
                        }
                        else {
                            allAssets[i] = cached[i - newAssets.Length];
                        }
                    }
                }
                else {
                    // With no handed-over list, allAssets is a copy of newAssets.
                    allAssets = (ResManager.Asset[])newAssets.Clone();
                }

                LoadDynamicAssets();
            });
        }
        else {
            if (cacheAssets != null && cacheAssets.Length > 0) {
                allAssets = (ResManager.Asset[])cacheAssets.Clone();

                LoadDynamicAssets();
            }
            else {
                LoadDynamicAssets();
            }
        }

        // Clearing here ends the hand-over, so the list is consumed by the next scene that calls
        // SetAllAssets.
        if (cacheAssets != null) {
            cacheAssets = null;
        }
    }

    private void LoadDynamicAssets() {
        SetAssetsInChild();

        // preloadDyAssets stays null when showObject is empty, and OnLoadComplete then runs
        // directly.
        if (preloadDyAssets != null && preloadDyAssets.Length > 0) {
            //遍历预加载物体中需要加载的资源
            DynamicAsset.Init(preloadDyAssets, OnLoadComplete);
        }
        else {
            OnLoadComplete();
        }
    }

    private void SetAssetsInChild() {
        if (showObject != null && showObject.Length > 0) {
            foreach (GameObject obj in showObject) {
                if (obj != null) {
                    // Overwritten on each pass; dynamicAssetList collects all of them, and since it is
                    // never cleared, a second call adds duplicates.
                    preloadDyAssets = obj.GetComponentsInChildren<DynamicAsset>();

                    dynamicAssetList.AddRange(preloadDyAssets);
                }
            }
            // The combined list replaces the last root's components, so every showObject root is
            // initialized.
            preloadDyAssets = dynamicAssetList.ToArray();
        }
    }

    /**
     * 清除缓存里的资源
     */
    private void CleanAssetCache() {
        // Handed-over assets lose their cached flag only when isCleanCache is true; otherwise they
        // stay marked.
        if (isCleanCache && cacheAssets != null && cacheAssets.Length > 0) {
            foreach (var asset in cacheAssets) {
                asset.cached = false;
            }
        }
    }

    protected virtual void OnLoadComplete() {
        // BaseLayer instances listen for this post to run OnLoadedComplete.
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("LoadedComplate");
    }

    protected virtual void OnDestroy() {
    }
}
