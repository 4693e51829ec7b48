/*
 * Checks the chapter opening scenes: outfits carried onto the skeletons from earlier levels,
 * dialogue lines advanced by taps, the poses each line sets, and the move to the level scene. The
 * screen lock over an opening stays until a rewarded video, a purchase or a still-valid video
 * unlock lifts it. Tests that must start unlocked call UnlockManager.instance.SaveLevelUnlock
 * first.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OpeningTests : GameTest
{
    const string Popup = "Canvas/MiniIapPopup(Clone)/content/", Lock = "Canvas/ScreenLock(Clone)";

    static SkeletonAnimation Skeleton(string name) { return Find(name).GetComponent<SkeletonAnimation>(); }

    // The texture a layer put on the slot (named after its file).
    static string Tex(SkeletonAnimation s, string slot)
    {
        return ((AtlasRegion)((RegionAttachment)s.skeleton.FindSlot(slot).Attachment).RendererObject).page.name;
    }

    /// <summary>
    /// Concatenating with "" turns the track-0 entry into text, and an empty track gives "".
    /// </summary>
    static string Pose(SkeletonAnimation s) { return s.state.GetCurrent(0) + ""; }

    static string Line { get { return Find("Canvas/text").GetComponent<Text>().text; } }

    static string Message { get { return Find(Popup + "message").GetComponent<Text>().text; } }

    static void TapAndWait(string path) { Engine.Tap(Find(path)); Engine.Run(0.2f); }

    [Fact]
    public void ChapterOpenings()
    {
        AppConfigs.levelNum = 4;
        UnlockManager.instance.SaveLevelUnlock();
        Load("Level4OpeningScene");
        Engine.Run(0.5f);
        SkeletonAnimation andrina = Skeleton("andrina"), ethan = Skeleton("ethan");
        Assert.Equal(new[] { "1", "1", "1_1", "1_2", "hair1_1", "hair2_1" }, new[] { Tex(andrina, "top"), Tex(andrina, "dress"),
            Tex(andrina, "coat_1"), Tex(andrina, "coat_2"), Tex(ethan, "hair1_1"), Tex(ethan, "hair1_2") });
        // Summing the alphas of the bag slot and the seaweed slot checks that both are hidden in
        // one assertion.
        Assert.Equal(0, andrina.skeleton.FindSlot("bag_1").a + ethan.skeleton.FindSlot("lv4/haicao_3").a);
        Assert.Null(GameObject.Find(Lock));
        Assert.True(Logged("Play lv4") && Logged("Play 1"));
        // Both skeletons run at time scale 1, so neither is held behind a lock.
        Assert.Equal(1, andrina.timeScale * ethan.timeScale);
        Assert.StartsWith("Oh, thank God!", Line);
        TapAndWait("Canvas/text");
        Assert.Equal("daiji lv4_1", Pose(andrina) + " " + Pose(ethan));
        Assert.StartsWith("Yes, I’m fine.", Line);
        RunUntilScene("Level4", 30);
        Engine.Run(0.5f);
        // The level scene lists bg/lv1.jpg among its assets.
        Assert.Contains(UnityEngine.Object.FindObjectOfType<BaseSceneManager>().assets, a => a.url == "bg/lv1.jpg");
        Assert.True(Logged("Play 5"));
        Assert.Equal("lv4_3 moren", Pose(andrina) + " " + Pose(ethan));
        Assert.NotNull(ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets));
        Assert.NotNull(ResManager.Instance.GetAsset("SpineRes/ethan/skeleton.png", ResManager.AssetPath.StreamingAssets));
    }

    [Fact]
    public void ChapterThreeWearsTheWandAndWaitsForTheFreeze()
    {
        AppConfigs.levelNum = 3;
        UnlockManager.instance.SaveLevelUnlock();
        var magic = SingleTon<GameConfigs>.Instance.magicData;
        magic["stickSharpe"] = 2; magic["stickColor"] = 3; magic["crystalSharpe"] = 4; magic["crystalColor"] = 5;
        Load("Level3OpeningScene");
        Engine.Run(0.5f);
        SkeletonAnimation andrina = Skeleton("andrina"), frozen = Skeleton("frozen");
        // The wand is named "<shape>_<colour>": stick 2 and 3 give "2_3", crystal 4 and 5 give
        // "4_5". The frozen man shows the same textures.
        Assert.Equal("2_3 4_5 2_3 4_5 1", Tex(andrina, "andrina_1") + " " + Tex(andrina, "andrina_2") + " " + Tex(frozen, "girl/2_1")
            + " " + Tex(frozen, "girl/1_1") + " " + andrina.skeleton.FindSlot("andrina_1").a);
        Assert.True(Logged("path = levels/magicstick/stick/2_3") && Logged("path = levels/level2/crystal/4_5"));
        MeshRenderer effect = frozen.GetComponent<MeshRenderer>();
        Assert.False(effect.enabled);
        TapAndWait("Canvas/text");
        Engine.Run(1.5f);
        // Line 1 has ended; the next waits while the effect plays.
        Assert.True(effect.enabled && Logged("Play magic"));
        Assert.StartsWith("This is a good place", Line);
        // The next line's sound has not played while the effect runs.
        Assert.False(Logged("Play 2"));
        Engine.Run(0.5f);
        Assert.False(effect.enabled);
        Assert.Equal("lv3_2", Pose(andrina));
        Assert.StartsWith("Oh no!! I froze a man!", Line);
        TapAndWait("Canvas/text");
        Assert.Equal("lv3_3", Pose(andrina));
        Assert.True(Logged("Play 3"));
    }

    [Fact]
    public void ChapterLock()
    {
        AppConfigs.levelNum = 2;
        Load("Level2OpeningScene");
        Engine.Run(0.5f);
        Find(Lock);
        Assert.Equal(IapPopUp.IapShopType.Full_Level, Find("Canvas/MiniIapPopup(Clone)").GetComponent<IapPopUp>().shopType);
        TapAndWait(Popup + "video");
        // Rewarded video is unavailable by default, so the popup shows the not-available message
        // and stays open.
        Assert.True(Logged("ShowRewardedVideo level_lock2 none"));
        Assert.Equal(AppConfigs.Video_NotAvailable, Message);
        TapAndWait(Popup + "close");
        Assert.Null(GameObject.Find("Canvas/MiniIapPopup(Clone)"));
        Engine.Run(5);
        // Five seconds after the popup closes, the dialogue has still not started behind the lock.
        Assert.False(Logged("Play 1"));
        // Tapping the lock opens the popup again. With video available, a single tap on video
        // removes both the popup and the lock.
        TapAndWait(Lock + "/lock");
        PluginManager.RewardVideoAvailable = true;
        TapAndWait(Popup + "video");
        Assert.Null(GameObject.Find("Canvas/MiniIapPopup(Clone)"));
        Assert.Null(GameObject.Find(Lock));
        Assert.True(Logged("Play shiny") && Logged("Play 1"));
        Assert.Equal(1, Skeleton("andrina").timeScale);
        // The video unlock saves its time under the key, and that time unlocks all levels.
        Assert.True(PlayerPrefs.HasKey(UnlockManager.keyVideoUnlockTime) && UnlockManager.instance.GetUnlockAllLevelByHours());
    }

    [Fact]
    public void RefusedPurchaseKeepsTheLockAndApprovedOneLiftsIt()
    {
        AppConfigs.levelNum = 5;
        Load("Level5OpeningScene");
        Engine.Run(0.5f);
        TapAndWait(Popup + "buy");
        Assert.True(Logged("Purchase " + AppConfigs.Iapid_level + " refused"));
        Assert.Equal("Purchase failed", Message);
        Find(Lock);
        Assert.False(UnlockManager.instance.GetUnlockAllLevelByHours() || Logged("Play 1"));
        PluginManager.ApprovePurchases = true;
        TapAndWait(Popup + "buy");
        Assert.Null(GameObject.Find("Canvas/MiniIapPopup(Clone)"));
        Assert.Null(GameObject.Find(Lock));
        Assert.True(Logged("Play 1"));
        Assert.True(UnlockManager.instance.GetUnlockAllLevelByHours());
        // A purchase unlocks all levels without writing the video unlock time.
        Assert.False(PlayerPrefs.HasKey(UnlockManager.keyVideoUnlockTime));
    }

    [Fact]
    public void VideoUnlockLastsItsHoursAndNoLonger()
    {
        string key = UnlockManager.keyVideoUnlockTime;
        // Writes the unlock time as UTC ticks from h hours ago and asks whether the unlock still
        // holds.
        Func<double, bool> savedHoursAgo = h =>
        {
            PlayerPrefs.SetString(key, DateTime.UtcNow.AddHours(-h).Ticks.ToString());
            return UnlockManager.instance.GetUnlockAllLevelByHours();
        };
        Assert.True(savedHoursAgo(UnlockManager.unlockHours - 0.1));
        Assert.False(savedHoursAgo(-1)); // a date in the future passes nothing
        // The last call leaves an expired time saved, so the chapter 4 opening below shows its
        // lock.
        Assert.False(savedHoursAgo(UnlockManager.unlockHours + 0.1));
        AppConfigs.levelNum = 4;
        Load("Level4OpeningScene");
        Engine.Run(0.5f);
        Find(Lock);
        Assert.False(Logged("Play 1"));
        TapAndWait(Popup + "close");
        TapAndWait(Lock + "/map");
        RunUntilScene("MapScene", 2);
        // The map button on the lock leads to the map, with a click sound and an ad.
        Assert.True(Logged("Play button_common") && Logged("ShowAd 2722"));
    }
}
