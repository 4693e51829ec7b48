// Stand-in for the publisher's native plugin bridge to the phone's ads, store and system (the phone is not here).
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginManager
{
    // Switches for tests and the host; Engine.Reset puts them back. The store refuses every
    // purchase and no rewarded video is ready unless a test says otherwise.
    public static bool ApprovePurchases;
    public static bool RewardVideoAvailable;

    static PluginManager instance;
    public static PluginManager Instance { get { return instance ?? (instance = new PluginManager()); } }

    static PluginManager()
    {
        Engine.Resetting += () => { instance = null; ApprovePurchases = RewardVideoAvailable = false; };
    }

    public readonly AdsPlugin adsPlugin = new AdsPlugin();
    public readonly List<string> Purchased = new List<string>();

    public bool IsAdRemovedByIAP { get { return Purchased.Exists(id => id.EndsWith("noads") || id.EndsWith("unlockall")); } }

    public bool IsPurchased(string productId) { return Purchased.Contains(productId); }

    // The store answers on the next frame: done(true) when approved, and the product is then owned.
    public void Purchase(string productId, Action<bool> done)
    {
        PluginRunner.NextFrame(() =>
        {
            bool ok = ApprovePurchases;
            Engine.Write("Purchase " + productId + (ok ? " approved" : " refused"));
            if (ok && !Purchased.Contains(productId)) Purchased.Add(productId);
            done(ok);
        });
    }

    // Answers on the next frame that the network is there.
    public void AddNetworkCheckCallBack(Action<string> callBack)
    {
        PluginRunner.NextFrame(() => callBack("true"));
    }

    public void RateUs() { Engine.Write("RateUs"); }

    public void QuitGame() { Application.Quit(); }
}

public class AdsPlugin
{
    public void ShowAd(int id) { Show(id.ToString()); }

    internal void Show(string what) { Engine.Write("ShowAd " + what); }

    // Answers on the next frame: done(true) when a video was watched to the end, done(false) when there is none.
    public void ShowRewardedVideo(string placement, Action<bool> done)
    {
        bool ok = PluginManager.RewardVideoAvailable;
        Engine.Write("ShowRewardedVideo " + placement + (ok ? "" : " none"));
        PluginRunner.NextFrame(() => done(ok));
    }
}

// The publisher kit's analytics and ads modules: records each module entered; showAd asks for an
// interstitial unless ads were bought off.
public class ModuleManager
{
    static ModuleManager instance;
    public static ModuleManager Instance { get { return instance ?? (instance = new ModuleManager()); } }

    static ModuleManager() { Engine.Resetting += () => instance = null; }

    public readonly List<string> EnteredModules = new List<string>();

    public void EnterModule(string name, bool showAd = true)
    {
        EnteredModules.Add(name);
        if (showAd && !PluginManager.Instance.IsAdRemovedByIAP) PluginManager.Instance.adsPlugin.Show(name);
    }
}

// Runs the plugins' answers on a later frame, as the phone's callbacks arrive.
class PluginRunner : MonoBehaviour
{
    static PluginRunner runner;
    readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();

    internal static void NextFrame(Action a)
    {
        if (runner == null)
        {
            var go = new GameObject("[Plugins]");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<PluginRunner>();
        }
        runner.queue.Add(new KeyValuePair<float, Action>(Time.time, a));
    }

    void Update()
    {
        var due = queue.FindAll(q => q.Key < Time.time);
        queue.RemoveAll(q => q.Key < Time.time);
        foreach (var item in due) item.Value();
    }
}
