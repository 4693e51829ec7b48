/*
 * Plays Level1 with simulated drags, taps and timed frames, and checks what the scene shows after
 * each step. The helpers find objects by hierarchy path, so a renamed or moved object fails in
 * Find with its path in the message. PlayLevel starts with the pearl game, because the cleanser
 * stays locked until that ends. It then strokes the continuous tools and drops the three fish. The
 * tests reuse it to check the ticks, the next button, finishing the level and the way back to the
 * map.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level1Tests : GameTest
{
    /// <summary>
    /// Items holds the list entries; Game is the pearl mini-game's content, which exists only while
    /// that game is open.
    /// </summary>
    const string Items = "Canvas/scroll1/viewport/content/", Game = "Canvas/PearlGame(Clone)/content/";

    static void LoadLevel()
    {
        // levelNum is set before the scene loads, replacing GameTest's 5, and a further 1.5 s
        // passes before the first drag.
        AppConfigs.levelNum = 1;
        Load("Level1");
        Engine.Run(1.5f);
    }

    // Drags the list item onto its target on the heroine; the list comes back meanwhile.
    static void Use(string item, string target = null, float seconds = 1)
    {
        // With no target, the item is dropped on the collider of the same name under
        // collisionLayer. The drag lasts the given seconds, and one more second lets the list come
        // back.
        Engine.Drag(Find(Items + item), Find("Canvas/collisionLayer/" + (target ?? item)), seconds);
        Engine.Run(1);
    }

    static ScrollViewItem Item(string name) { return Find(Items + name).GetComponent<ScrollViewItem>(); }
    /// <summary>
    /// An item counts as ticked once it has an active "done" child, which GameObject.Find reaches
    /// by path.
    /// </summary>
    static bool Ticked(string item) { return GameObject.Find(Items + item + "/done") != null; }
    static Slot Slot(string name) { return Find("Canvas/content/andrina").GetComponent<SkeletonAnimation>().skeleton.FindSlot(name); }
    static bool NextShown() { return Find("Canvas/next(Clone)").GetComponent<Image>().enabled; }

    // Strokes with a continuous tool until done() holds (at most 12 strokes).
    static void Stroke(string item, System.Func<bool> done)
    {
        // Each stroke is a four-second drag plus a second's wait, so a tool that does not finish
        // fails after 12 strokes with its name in the message.
        for (int i = 0; i < 12 && !done(); i++) Use(item, null, 4);
        Assert.True(done(), item + " stroked to its end");
    }

    // Drops the pearl and plays the pearl game through, checking each step on the way.
    static void PlayPearlGame()
    {
        Use("pearl");
        // The five-second drag into the bowl leaves the pearl at sprite p_3. The waits between
        // taps let each step's animation end before the next tap.
        Engine.Drag(Find(Game + "stick"), Find(Game + "bowl/stick_in"), 5);
        Assert.Equal("p_3", Find(Game + "bowl/pearl").GetComponent<Image>().sprite.name);
        Engine.Run(1.5f);
        Assert.True(Find(Game + "blender").GetComponent<MeshRenderer>().enabled && Find(Game + "blender").transform.localPosition.x == 0, "the blender comes");
        Engine.Tap(Find(Game + "blender/button"));
        Engine.Run(6.5f);
        Assert.True(Logged("Play add powder"), "poured");
        foreach (string leaf in new[] { "leaf1", "leaf2", "leaf3" })
        {
            Engine.Tap(Find(Game + leaf));
            Engine.Run(1.7f);
        }
        Assert.Equal(new Vector3(-11, 32, 0), Find(Game + "leaf3").transform.localPosition);
        Engine.Tap(Find(Game + "bottle"));
        Engine.Run(5.5f);
        // Counted exactly: the bottle's drops log three "Play Ding" lines.
        Assert.Equal(3, Engine.Log.FindAll(l => l == "Play Ding").Count);
        Engine.Tap(Find(Game + "blender/button"));
        Engine.Run(4);
        Assert.False(Find(Game + "leaf1").GetComponent<Image>().enabled, "blended");
        Engine.Tap(Find(Game + "blender/button"));
        Engine.Run(4.5f);
        Assert.Null(GameObject.Find("Canvas/PearlGame(Clone)"));
    }

    // Plays every tool of the level: the pearl game, cleanser, puff, comb, then the three fish.
    static void PlayLevel()
    {
        PlayPearlGame();
        // Lathering stops at 70 bubbles, which locks fish and puff and turns the cleanser into the
        // shower. Further strokes rinse off every bubble, tick the cleanser and unlock the other
        // two.
        Stroke("cleanser", () => Find("Canvas/GameLayer/bubbleLayer").transform.childCount == 70);
        Assert.False(Item("fish").isEnabled() || Item("puff").isEnabled(), "the other items locked while lathering");
        Assert.Equal("shower", Find(Items + "cleanser").GetComponent<Image>().sprite.name);
        Stroke("cleanser", () => Ticked("cleanser"));
        Assert.Equal(0, Find("Canvas/GameLayer/bubbleLayer").transform.childCount);
        Assert.True(Item("fish").isEnabled() && Item("puff").isEnabled() && !Item("cleanser").isEnabled(), "items unlocked after the shower");
        Stroke("puff", () => Ticked("puff"));
        Assert.Equal(0, Slot("red").a);
        Stroke("comb", () => Ticked("comb"));
        // The comb loads hair textures 1_1 and 2_1 on the way, yet hair_1 ends on page 1_2.
        Assert.True(Logged("path = levels/level1/hair/1_1") && Logged("path = levels/level1/hair/2_1"), "first hair textures");
        Assert.Equal("1_2", ((AtlasRegion)((RegionAttachment)Slot("hair_1").Attachment).RendererObject).page.name);
        Assert.False(NextShown());
        // One fish goes to each of the three spots; three seconds later the zw_ slots are
        // transparent.
        for (int i = 1; i <= 3; i++) Use("fish", "fish_" + i);
        Engine.Run(3);
        Assert.True(Slot("zw_1").a == 0 && Slot("zw_2").a == 0 && Slot("zw_3").a == 0, "the zw_ marks hidden");
    }

    [Fact]
    public void SpaLevel()
    {
        LoadLevel();
        Assert.False(Item("cleanser").isEnabled(), "the cleanser waits for the pearl game");
        PlayLevel();
        foreach (string item in new[] { "pearl", "cleanser", "fish", "comb", "puff" }) Assert.True(Ticked(item), item + " ticked");
        Assert.True(NextShown(), "the fifth tick shows next");
    }

    [Fact]
    public void PearlGame()
    {
        LoadLevel();
        PlayPearlGame();
        Assert.True(Ticked("pearl") && Item("cleanser").isEnabled(), "the end ticks pearl and unlocks the cleanser");
        Assert.False(Item("pearl").isEnabled());
    }

    [Fact]
    public void FinishingAndLeavingALevel()
    {
        LoadLevel();
        PlayLevel();
        // Tapping next at once counts one finished level and raises the lock from 1 to 2. The
        // loading scene follows within three seconds with the ad line, then the map.
        Engine.Tap(Find("Canvas/next(Clone)"));
        Assert.Equal(1, AppConfigs.levelCount);
        Assert.Equal(2, AppConfigs.getLevelLockNum());
        Engine.Run(0.6f);
        Assert.True(Find("Canvas/particles_finishlevel(Clone)").GetComponent<ParticleSystem>().isPlaying);
        RunUntilScene("LoadingScene", 3);
        Assert.True(Logged("ShowAd 2722"));
        RunUntilScene("MapScene", 5);
        // The map button leaves at once; with the ads bought off no ad shows.
        PluginManager.ApprovePurchases = true;
        PluginManager.Instance.Purchase(AppConfigs.Iapid_ads, _ => { });
        LoadLevel();
        // The log is cleared after the reload so that the earlier ShowAd line cannot satisfy the
        // final check.
        Engine.Log.Clear();
        Engine.Tap(Find("Canvas/map(Clone)"));
        RunUntilScene("LoadingScene", 1);
        Assert.Equal(2, AppConfigs.levelCount);
        Assert.False(Logged("ShowAd"));
    }

    [Fact]
    public void RemovedColliderDisablesItsItemOnlyWhenNoneOfItsNameIsLeft()
    {
        LoadLevel();
        // A once-only drop: the drag crosses fish_1 on its way to fish_2, and only fish_1 gets a fish.
        Use("fish", "fish_2", 0.5f);
        Assert.Equal(1, Find("Canvas/fishLayer").transform.childCount);
        // Another item dragged while the fish is on: the fish keeps changing its own sprite.
        Use("puff", null, 0.5f);
        // Only fish_1's collider is removed. The fish item stays usable while fish_2 and fish_3
        // are left, and dragging the puff meanwhile does not change that.
        Assert.Null(GameObject.Find("Canvas/collisionLayer/fish_1"));
        Assert.NotNull(GameObject.Find("Canvas/collisionLayer/fish_2"));
        Assert.True(Item("fish").isEnabled(), "fish_2 and fish_3 are left");
        Use("fish", "fish_2");
        Use("fish", "fish_3");
        Assert.False(Item("fish").isEnabled(), "no fish spot left");
        Assert.True(Item("puff").isEnabled());
    }
}
