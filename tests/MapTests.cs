/*
 * Checks the level map. OpenMap writes the map lock, head level and level count, clears the log
 * and loads MapScene. The tests then read icon sprites, the particle on the newest icon, the
 * head's walk between icons, the rate prompt and the lock arithmetic of AppConfigs.judgeMapLock.
 * Walk taps an icon and steps one frame at a time, recording each icon the head reaches, until the
 * scene changes or 600 frames pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    static void OpenMap(int unlocked, int head, int levelCount = 1, float seconds = 2.5f)
    {
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, unlocked);
        AppConfigs.setHeadLevel(head);
        AppConfigs.levelCount = levelCount;
        // Clearing the log before loading makes Logged see only this visit.
        Engine.Log.Clear();
        Load("MapScene");
        Engine.Run(seconds);
    }

    static GameObject Icon(int level) { return Find("Canvas/levels/level" + level); }

    /// <summary>
    /// The head stands 100 units above an icon, so that point counts as being at the icon.
    /// </summary>
    static Vector3 Spot(int level) { return Icon(level).transform.localPosition + new Vector3(0, 100, 0); }

    /// <summary>Taps the icon and lists the icons the head stands at, in order, until the map is left.</summary>
    static List<int> Walk(int level)
    {
        Transform head = Find("Canvas/head").transform;
        Vector3[] spots = Enumerable.Range(1, 5).Select(Spot).ToArray();
        List<int> path = new List<int>();
        Engine.Tap(Icon(level));
        for (int f = 0; f < 600 && Scene == "MapScene"; f++)
        {
            // FindIndex gives -1 when the head is within 1 unit of no spot, so at is 0 between
            // icons and otherwise the 1-based level.
            int at = System.Array.FindIndex(spots, s => Vector3.Distance(s, head.localPosition) < 1) + 1;
            // An icon is added only when it differs from the last one, so a head resting on icon 5
            // for many frames records it once, and a walk from 5 to 2 reads {5, 4, 3, 2}.
            if (at > 0 && (path.Count == 0 || path[path.Count - 1] != at)) path.Add(at);
            Engine.Frame();
        }
        return path;
    }

    [Fact]
    public void Map()
    {
        AppConfigs.showParticle = true;
        OpenMap(3, 2, 1, 0.5f);
        // With the lock at 3, the passed levels show "n_3", the newest shows "3_2" and the locked
        // ones show "0".
        Assert.Equal(new[] { "1_3", "2_3", "3_2", "0", "0" }, Enumerable.Range(1, 5).Select(i => Icon(i).GetComponent<Image>().sprite.name));
        Assert.NotNull(Icon(3).GetComponentInChildren<Particle2DSystem>());
        Assert.True(Icon(1).transform.localScale.x > 0 && Icon(5).transform.localScale.x == 0, "icons pop in one by one");
        Engine.Run(2);
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(1f, Icon(i).transform.localScale.x, 2));
        Assert.Equal(Spot(2), Find("Canvas/head").transform.localPosition);

        // Tapping a locked icon neither opens the shop nor moves the head or leaves the map.
        Engine.Tap(Icon(4));
        Engine.Run(3);
        Assert.False(Logged("button_shop_pop"));
        Assert.Equal("MapScene", Scene);
        Assert.Equal(2, AppConfigs.getHeadLevel());

        Assert.Equal(new List<int> { 2, 3 }, Walk(3));
        Assert.Equal(3, AppConfigs.getHeadLevel());
        Assert.Equal("LoadingScene", Scene);
        Assert.Equal(2f, LoadingSceneManager.time);
        RunUntilScene("Level3OpeningScene", 5);
        Assert.NotNull(ResManager.Instance.GetAsset("SpineRes/level3/frozen/skeleton.png", ResManager.AssetPath.StreamingAssets));
        Assert.NotNull(ResManager.Instance.GetAsset("bg/lv3.jpg", ResManager.AssetPath.StreamingAssets));

        OpenMap(3, 3);
        Engine.Tap(Find("Canvas/home"));
        RunUntilScene("HomeScene", 2);
        Assert.NotNull(ResManager.Instance.GetAsset("home/bg.jpg", ResManager.AssetPath.StreamingAssets));
    }

    [Fact]
    public void IconSpritesFollowProgressAndParticleShowsOnce()
    {
        OpenMap(1, 1);
        Assert.Equal(new[] { "1_2", "0", "0", "0", "0" }, Enumerable.Range(1, 5).Select(i => Icon(i).GetComponent<Image>().sprite.name));
        Assert.Null(Find("Canvas/levels").GetComponentInChildren<Particle2DSystem>());

        AppConfigs.showParticle = true;
        OpenMap(6, 5);
        Assert.Equal(new[] { "1_3", "2_3", "3_3", "4_3", "5_3" }, Enumerable.Range(1, 5).Select(i => Icon(i).GetComponent<Image>().sprite.name));
        // With the lock at 6 there is no newest icon among the five, so the flag stays set for a
        // later visit.
        Assert.True(AppConfigs.showParticle, "no newest icon on the map: the particle waits");

        OpenMap(5, 5);
        Assert.NotNull(Icon(5).GetComponentInChildren<Particle2DSystem>());
        // Showing the particle clears the flag, so the next visit at the same lock shows none.
        Assert.False(AppConfigs.showParticle);
        OpenMap(5, 5);
        Assert.Null(Find("Canvas/levels").GetComponentInChildren<Particle2DSystem>());
    }

    [Fact]
    public void HeadWalksIconByIconBothWays()
    {
        OpenMap(5, 5);
        Assert.Equal(new List<int> { 5, 4, 3, 2 }, Walk(2));
        Assert.Equal(2, AppConfigs.getHeadLevel());
        Assert.Equal(2, AppConfigs.levelNum);

        OpenMap(5, 1);
        Assert.Equal(new List<int> { 1, 2, 3, 4 }, Walk(4));
        Assert.Equal(4, AppConfigs.getHeadLevel());
        RunUntilScene("Level4OpeningScene", 5);

        OpenMap(5, 4);
        // Tapping the icon the head already stands on records only that icon and loads at once.
        Assert.Equal(new List<int> { 4 }, Walk(4));
        Assert.Equal("LoadingScene", Scene);

        // The intercept layer holds off a second tap until the head is there.
        OpenMap(5, 1);
        Engine.Tap(Icon(2));
        Engine.Run(0.3f);
        Engine.Tap(Icon(4));
        RunUntilScene("LoadingScene", 3);
        // The tap on icon 4, made while the head was still moving, was dropped: level 2 loads.
        Assert.Equal(2, AppConfigs.levelNum);
        Assert.Equal(2, AppConfigs.getHeadLevel());
    }

    [Fact]
    public void RatePromptEveryFourthVisitBlocksTapsUntilClosed()
    {
        // A level count of 8 brings up the prompt, and its why button opens the rate dialog, which
        // holds off the icon tap until it is cancelled.
        OpenMap(2, 1, 8);
        Engine.Tap(Find("Canvas/RateUsWhy(Clone)/content/btn_why"));
        GameObject rateUs = Find("Canvas/RateUs(Clone)");
        Engine.Tap(Icon(1));
        Engine.Run(3);
        Assert.False(Logged("button_shop_pop"));
        Engine.Tap(rateUs.transform.Find("content/btn_cancel").gameObject);
        Engine.Run(0.6f);
        Assert.Equal(new List<int> { 1, 2 }, Walk(2));

        OpenMap(2, 2, 12);
        GameObject prompt = Find("Canvas/RateUsWhy(Clone)");
        Engine.Tap(Icon(1));
        Engine.Run(3);
        Assert.False(Logged("button_shop_pop"));
        Engine.Tap(prompt.transform.Find("content/btn_ok").gameObject);
        // Unity's overloaded equality reports a destroyed object as null, so this shows that OK
        // removed the prompt.
        Assert.True(prompt == null);
        Assert.True(Logged("RateUs"));
        Engine.Run(0.6f);
        Assert.Equal(new List<int> { 2, 1 }, Walk(1));

        OpenMap(2, 1, 16);
        // Once OK has been tapped, count 16 shows no prompt. After clearing the prefs, count 6
        // shows none either.
        Assert.Null(GameObject.Find("Canvas/RateUsWhy(Clone)"));
        PlayerPrefs.DeleteAll();
        OpenMap(2, 1, 6);
        Assert.Null(GameObject.Find("Canvas/RateUsWhy(Clone)"));
    }

    [Fact]
    public void JudgeMapLockAdvancesOnlyFromTheNewestLevel()
    {
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 3);
        AppConfigs.levelNum = 2;
        // Level 2 is below the lock of 3, so neither the lock nor the particle flag changes.
        AppConfigs.judgeMapLock();
        Assert.Equal(3, AppConfigs.getLevelLockNum());
        Assert.False(AppConfigs.showParticle);
        AppConfigs.levelNum = 3;
        // Finishing level 3 with the lock at 3 moves it to 4 and sets the flag. Repeating the call
        // with the lock at 4 changes nothing.
        AppConfigs.judgeMapLock();
        Assert.Equal(4, AppConfigs.getLevelLockNum());
        Assert.True(AppConfigs.showParticle);
        AppConfigs.judgeMapLock();
        Assert.Equal(4, AppConfigs.getLevelLockNum());
        PlayerPrefs.DeleteAll();
        AppConfigs.levelNum = 1;
        // With no saved lock, finishing level 1 gives 2, as if the lock had been 1.
        AppConfigs.judgeMapLock();
        Assert.Equal(2, AppConfigs.getLevelLockNum());
    }
}
