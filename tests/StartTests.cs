/*
 * Walks the startup flow from LaunchScene through HomeScene, LoadingScene and the opening story to
 * the map. At each step it checks timings, sprites, log lines and which StreamingAssets entries
 * ResManager still holds. It also tests two pieces on their own. One is NotificationCenter, when a
 * handler removes others during a post. The other is TextManager's line counting and pausing.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Returns null when ResManager holds no StreamingAssets entry for the url; the tests use that
    /// to tell loaded assets from released ones.
    /// </summary>
    static ResManager.Asset Asset(string url)
    {
        return ResManager.Instance.GetAsset(url, ResManager.AssetPath.StreamingAssets);
    }

    [Fact]
    public void Launch()
    {
        Load("LaunchScene");
        Transform logo = Find("Canvas/logo").transform;
        Engine.Run(1);
        // One second in, the logo's x scale is below 0.9. At 4.5 seconds the scene is still
        // LaunchScene.
        Assert.True(logo.localScale.x < 0.9f, "the logo pulses");
        Engine.Run(3.5f);
        Assert.Equal("LaunchScene", Scene);
        RunUntilScene("HomeScene", 2);
        Assert.NotNull(Asset("home/home.xml").sprites["play"]);
        Assert.Equal("play", Find("Canvas/pContent/play").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Home()
    {
        Load("HomeScene");
        // Loading home plays the home+map sound, enters the salon2.0_cover module and shows that
        // module's ad.
        Assert.True(Logged("Play home+map"));
        Assert.Contains("salon2.0_cover", ModuleManager.Instance.EnteredModules);
        Assert.True(Logged("ShowAd salon2.0_cover"));
        Engine.Run(0.6f);
        // At 0.6 seconds the logo sits at y -1.35, to two decimals, and its sound has played
        // exactly once; a tap on the background plays it a second time.
        Assert.Equal(-1.35f, Find("logo").transform.localPosition.y, 2);
        Assert.Single(Engine.Log.FindAll(l => l == "Play logo"));
        Engine.Run(1);
        Engine.Tap(Find("Canvas/bg"));
        Assert.Equal(2, Engine.Log.FindAll(l => l == "Play logo").Count);
        Engine.Run(2.5f);
        Transform play = Find("Canvas/pContent/play").transform;
        // Two samples half a second apart must differ, showing that the play button keeps
        // rotating.
        float angle = play.localEulerAngles.z;
        Engine.Run(0.5f);
        Assert.NotEqual(angle, play.localEulerAngles.z);

        // Tapping play starts the particle and adds an InterceptLayer, which is gone 1.6 seconds
        // later. The loading scene then targets "opening" with a time of 4.8.
        Engine.Tap(play.gameObject);
        Assert.True(Find("Canvas/pContent/particle").GetComponent<Particle2DUGUI>().isPlaying);
        Assert.NotNull(GameObject.Find("Canvas/InterceptLayer"));
        Engine.Run(1.6f);
        Assert.Null(GameObject.Find("Canvas/InterceptLayer"));
        RunUntilScene("LoadingScene", 1);
        Assert.Equal("opening", LoadingSceneManager.nextScene);
        Assert.Equal(4.8f, LoadingSceneManager.time);
        Assert.Equal("back", Find("Canvas/back").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void HomeWithAdsBoughtOffShowsNoAd()
    {
        // The ads product is bought before the scene loads, so the module is still entered but no
        // log line matches ShowAd.
        PluginManager.ApprovePurchases = true;
        PluginManager.Instance.Purchase(AppConfigs.Iapid_ads, ok => { });
        Engine.Frame();
        Load("HomeScene");
        Assert.Contains("salon2.0_cover", ModuleManager.Instance.EnteredModules);
        Assert.False(Logged("ShowAd"));
    }

    [Fact]
    public void Loading()
    {
        // These statics are set before LoadingScene loads. With time 2 and level 3, the level 3
        // frozen skeleton is still absent at 1.9 seconds, and Level3OpeningScene follows with its
        // background loaded.
        LoadingSceneManager.nextScene = "levels";
        LoadingSceneManager.time = 2;
        AppConfigs.levelNum = 3;
        Load("LoadingScene");
        Engine.Run(1.9f);
        Assert.Null(Asset("SpineRes/level3/frozen/skeleton.png"));
        RunUntilScene("Level3OpeningScene", 1);
        Assert.NotNull(Asset("bg/lv3.jpg"));

        // The map and opening targets each lead to their own scene, and each has a sample asset
        // loaded by the time that scene appears.
        foreach (var next in new[] { ("map", "MapScene", "map/map.xml"), ("opening", "OpeningScene", "openning/op2.jpg") })
        {
            LoadingSceneManager.nextScene = next.Item1;
            Load("LoadingScene");
            RunUntilScene(next.Item2, 6);
            Assert.NotNull(Asset(next.Item3));
        }
    }

    [Fact]
    public void Story()
    {
        Load("OpeningScene");
        Image bg = Find("Canvas/bg").GetComponent<Image>();
        Text text = Find("Canvas/text").GetComponent<Text>();
        // The first line shows with sound 1. After 3.1 seconds the background has panned upward
        // and the second line is showing.
        Assert.StartsWith("This is the coldest place", text.text);
        Assert.True(Logged("Play 1"));
        Engine.Run(1);
        Assert.True(bg.rectTransform.anchoredPosition.y > 0, "the background pans");
        Engine.Run(2.1f);
        Assert.StartsWith("But under the heavy ice", text.text);
        // Two taps leave the background panned to its sprite height minus 1136 and the girl
        // animating at normal speed; the next tap hides the parent renderer.
        Engine.Tap(text.gameObject);
        Engine.Tap(text.gameObject);
        Assert.Equal(bg.sprite.rect.height - 1136, bg.rectTransform.anchoredPosition.y, 1);
        Assert.Equal(1, Find("Canvas/girl").GetComponent<SkeletonAnimation>().timeScale);
        Engine.Tap(text.gameObject);
        Assert.True(Find("Canvas/parent").GetComponent<MeshRenderer>().enabled == false);
        // This tap swaps the scene's art: the background is disabled, the girl is destroyed and
        // the parent and child renderers are shown.
        Engine.Tap(text.gameObject);
        Assert.False(bg.enabled);
        Assert.Null(GameObject.Find("Canvas/girl"));
        Assert.True(Find("Canvas/parent").GetComponent<MeshRenderer>().enabled);
        Assert.True(Find("Canvas/child").GetComponent<MeshRenderer>().enabled);
        // Two more taps reach the closing line with sound 7. A last tap moves on to MapScene,
        // whose atlas has a 1_2 sprite.
        Engine.Tap(text.gameObject);
        Engine.Tap(text.gameObject);
        Assert.Equal("And obviously, their only daughter has yet to do it.", text.text);
        Assert.True(Logged("Play 7"));
        Engine.Tap(text.gameObject);
        RunUntilScene("MapScene", 1);
        Assert.True(Asset("map/map.xml").sprites.ContainsKey("1_2"));
    }

    [Fact]
    public void CachedAssetsAreHandedOnToTheNextSceneOnly()
    {
        Load("HomeScene");
        Engine.Run(3);
        Engine.Tap(Find("Canvas/pContent/play"));
        Engine.Run(1.5f);
        RunUntilScene("LoadingScene", 1);
        // In LoadingScene, loading/back.png is held but not marked cached, and home.xml has been
        // released. Once OpeningScene arrives, back.png is released as well and op1.jpg is loaded.
        Assert.NotNull(Asset("loading/back.png"));
        Assert.False(Asset("loading/back.png").cached);
        Assert.Null(Asset("home/home.xml"));
        RunUntilScene("OpeningScene", 6);
        Assert.Null(Asset("loading/back.png"));
        Assert.NotNull(Asset("openning/op1.jpg"));
    }

    [Fact]
    public void NotificationHandlerRemovedDuringAPostIsSkipped()
    {
        NotificationCenter center = SingleTon<NotificationCenter>.Instance;
        List<string> calls = new List<string>();
        System.Action<Notification> a = null, b = null, c = null;
        // During the first post, a removes itself and b before b is reached. So b never runs,
        // while c still does, and the second post calls only c, which is why a and b each appear
        // once or not at all.
        a = n => { calls.Add("a"); center.RemoveNotificationEvent("e", a); center.RemoveNotificationEvent("e", b); };
        b = n => calls.Add("b");
        c = n => calls.Add("c" + n.getGameDatas()[0]);
        center.AddNotificationEvent("e", a);
        center.AddNotificationEvent("e", b);
        center.AddNotificationEvent("e", c);
        Notification data = new Notification();
        data.setGameDatas(new List<object> { 1 });
        center.postNotificationEvent("e", data);
        center.postNotificationEvent("e", data);
        Assert.Equal(new[] { "a", "c1", "c1" }, calls);
    }

    [Fact]
    public void TextManagerCountsLinesFromOneAndHoldsWhilePaused()
    {
        TextManager manager = new GameObject("text").AddComponent<TextManager>();
        List<string> ends = new List<string>();
        manager.onTextEnd = (done, n) => { ends.Add(done + " " + n); if (n == 1) manager.pauseText(); };
        manager.setData(new[] { "one", "two" }, new[] { "sounds/openning/1", "sounds/openning/2" });
        manager.showText(Vector3.zero);
        Engine.Run(3.1f);
        Assert.Equal(new[] { "False 1" }, ends);
        Engine.Run(4);
        Assert.Equal("one", manager.text.text);
        manager.resumeText(Vector3.zero);
        manager.showText(Vector3.zero);
        Assert.Equal("two", manager.text.text);
        Engine.Tap(manager.gameObject);
        Assert.Equal(new[] { "False 1", "False 2", "True 2" }, ends);
    }
}
