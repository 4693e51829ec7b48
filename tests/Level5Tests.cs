/*
 * Drives level 5 through the shared test engine. Dragging a list item onto the heroine opens a
 * second list of choices, and tapping a choice changes textures on her skeleton and stores the
 * choice in GameConfigs.Instance.andrinaData. Dropping "game" opens a bag puzzle whose six broken
 * pieces are dragged back to their places. Every test except Ending starts with LoadLevel; Ending
 * loads the level 6 opening with outfit data set by hand. Results are read back from atlas page
 * names on slots, from a "done" child under each ticked item, and from logged sound and ad lines.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level5Tests : GameTest
{
    /// <summary>
    /// Choices has no trailing slash, so child names are joined to it with "/", while Items and
    /// Game already end in one.
    /// </summary>
    const string Items = "Canvas/scroll1/viewport/content/", Choices = "Canvas/scroll2/viewport/content", Game = "Canvas/BagGame(Clone)/content/";

    /// <summary>
    /// With the map lock at 5 this is the newest level, so finishing it is what moves the lock to 6
    /// in Level5DressUp.
    /// </summary>
    static void LoadLevel()
    {
        AppConfigs.levelNum = 5;
        AppConfigs.levelCount = 4;
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 5);
        Load("Level5");
        Engine.Run(1.5f);
    }

    static SkeletonAnimation Skeleton(string path) { return Find(path).GetComponent<SkeletonAnimation>(); }
    // The textures (named after their files) the layer put on the slots.
    static string Tex(SkeletonAnimation s, params string[] slots)
    {
        // Names are joined with single spaces in slot order. A slot holding no region attachment
        // makes the casts or the member access throw.
        return string.Join(" ", slots.Select(n => ((AtlasRegion)((RegionAttachment)s.skeleton.FindSlot(n).Attachment).RendererObject).page.name));
    }
    static string Tex(params string[] slots) { return Tex(Skeleton("Canvas/andrina"), slots); }
    static bool Ticked(string item) { return GameObject.Find(Items + item + "/done") != null; }
    /// <summary>
    /// Visibility here is the Image component's enabled flag, not whether the object is active.
    /// </summary>
    static bool Shown(string path) { return Find(path).GetComponent<Image>().enabled; }

    // Drags the item onto the heroine, taps the choice, then the list's back button.
    static void Choose(string item, int index)
    {
        Engine.Drag(Find(Items + item), Find("Canvas/collisionLayer/" + item));
        Engine.Run(1.5f);
        // GetChild is zero-based, so index 1 taps the second choice, which Level5DressUp reads
        // back as 2 for "bottom".
        Engine.Tap(Find(Choices).transform.GetChild(index).gameObject);
        Engine.Tap(Find("Canvas/scroll2/back"));
        Engine.Run(1);
    }

    // Drops "game" on the heroine: the bag shows closed, opens, and the game comes and breaks apart.
    static void OpenBagGame()
    {
        Engine.Drag(Find(Items + "game"), Find("Canvas/collisionLayer/game"));
        Engine.Run(0.5f);
        Assert.True(Shown("Canvas/bag"));
        // These 4 s cover the bag opening and the game arriving and breaking, after which BagGame
        // finds every small piece shown and every big one hidden.
        Engine.Run(4);
    }

    static void Restore(int piece)
    {
        Engine.Drag(Find(Game + "small" + piece), Find(Game + "places/place_small" + piece));
        Engine.Run(0.5f);
    }

    [Fact]
    public void Level5DressUp()
    {
        LoadLevel();
        Engine.Drag(Find(Items + "top"), Find("Canvas/collisionLayer/top"));
        Engine.Run(1.5f);
        // The list holds eight items named for level 5 (top_5_1 to top_5_8), while each sprite
        // carries only the choice number, such as top_3.
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "top_5_" + i), Find(Choices).GetComponentsInChildren<ScrollViewItem>().Select(i => i.name));
        Assert.Equal("top_3", Find(Choices + "/top_5_3").GetComponent<Image>().sprite.name);
        Engine.Tap(Find(Choices + "/top_5_3"));
        // The texture changes on the tap itself, before any frame has run.
        Assert.Equal("3", Tex("top"));
        Assert.True(Ticked("top") && Logged("Play ding"));
        Engine.Tap(Find("Canvas/scroll2/back"));
        Engine.Run(1);
        Choose("bottom", 1);
        Choose("cloak", 4);
        Choose("bag", 1);
        Assert.Equal(5, Find(Choices).transform.childCount);
        // A cloak uses two slots, so choice 5 shows as "5_1 5_2".
        Assert.Equal("2 5_1 5_2 2", Tex("dress", "coat_1", "coat_2", "bag_1"));
        Assert.Equal(1, Skeleton("Canvas/andrina").skeleton.FindSlot("bag_1").a);
        var data = GameConfigs.Instance.andrinaData;
        Assert.Equal(new[] { 3, 2, 5, 2 }, new[] { data["top"], data["bottom"], data["cloak"], data["bag"] });
        Assert.False(Shown("Canvas/next(Clone)"));
        OpenBagGame();
        for (int i = 1; i <= 6; i++) Restore(i);
        Engine.Run(4);
        Assert.True(Ticked("game") && Shown("Canvas/next(Clone)"));
        Engine.Tap(Find("Canvas/next(Clone)"));
        // Counting the log here restricts the later check to lines written after the next button
        // was tapped.
        int lines = Engine.Log.Count;
        RunUntilScene("Level6OpeningScene", 3);
        Assert.Equal(5, AppConfigs.levelCount);
        Assert.Equal(6, PlayerPrefs.GetInt(AppConfigs.keyForMapLock));
        // Chapter 6 is behind the lock like chapters 2-5.
        Engine.Run(0.5f);
        // The opening of chapter 6 is looked up under a screen lock, and its first line, "Play 1",
        // must not have played behind it.
        Find("Canvas/ScreenLock(Clone)");
        Assert.DoesNotContain("Play 1", Engine.Log.Skip(lines));
    }

    [Fact]
    public void BagGame()
    {
        LoadLevel();
        OpenBagGame();
        // The bag texture is named "<bag>_2". With no bag chosen this gives "1_2", and choosing
        // bag 3 gives "3_2".
        Assert.Equal("1_2", Find("Canvas/bag").GetComponent<Image>().sprite.texture.name);
        Assert.True(Logged("Play cracking"));
        for (int i = 1; i <= 6; i++)
        {
            Assert.True(Shown(Game + "small" + i) && !Shown(Game + "big" + i), "piece " + i + " broken off");
            // Each big piece already sits where its place is, so restoring a piece means dropping
            // the small one on that place.
            Assert.Equal(Find(Game + "places/place_small" + i).transform.position, Find(Game + "big" + i).transform.position);
        }
        // A piece dropped short goes back and stays broken.
        Engine.Drag(Find(Game + "small2"), Find(Game + "small1"));
        Engine.Run(0.5f);
        Assert.True(Shown(Game + "small2") && !Shown(Game + "big2"));
        for (int i = 1; i <= 6; i++)
        {
            Restore(i);
            Assert.True(Shown(Game + "big" + i) && !Shown(Game + "small" + i), "piece " + i + " restored");
            // Pieces 1 to 5 leave the game open. After piece 6, the close button is disabled while
            // the game ends by itself.
            Assert.True(i == 6 ? !Find(Game + "close").GetComponent<Button>().enabled : GameObject.Find("Canvas/BagGame(Clone)") != null);
        }
        Assert.Equal(3, Engine.Log.Count(l => l == "Play yes"));
        Engine.Run(2);
        Assert.Null(GameObject.Find("Canvas/BagGame(Clone)"));
        Assert.True(Ticked("game") && Logged("Play pop_up_close"));
        Engine.Run(2);
        Assert.False(Shown("Canvas/bag"));
        // Precision 1 compares to one decimal place, so the list must be back near x = -302.
        Assert.Equal(-302, Find("Canvas/scroll1").transform.localPosition.x, 1);
    }

    [Fact]
    public void Ending()
    {
        AppConfigs.levelNum = 5;
        // Saving the unlock with levelNum 5 keeps the screen lock off this opening, which the
        // check for "Play 1" below relies on.
        UnlockManager.instance.SaveLevelUnlock();
        var data = GameConfigs.Instance.andrinaData;
        data["top"] = 3; data["bottom"] = 2; data["cloak"] = 5; data["bag"] = 4;
        Load("Level6OpeningScene");
        Engine.Run(0.5f);
        SkeletonAnimation andrina = Skeleton("andrina"), lucas = Skeleton("lucas");
        Assert.Equal("3 2 5_1 5_2 4", Tex(andrina, "top", "dress", "coat_1", "coat_2", "bag_1"));
        Assert.Equal(0, andrina.skeleton.FindSlot("andrina_1").a + andrina.skeleton.FindSlot("andrina_2").a + Skeleton("ethan").skeleton.FindSlot("lv4/hurt2").a);
        Assert.Equal("bgending", Find("background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Logged("Play ending") && Logged("Play 1") && GameObject.Find("Canvas/ScreenLock(Clone)") == null);
        string[] poses = { "lv1_1 moren", "daiji ending_2", "lv5_1 moren", "daiji moren" };
        foreach (string pose in poses)
        {
            Engine.Tap(Find("Canvas/text"));
            Engine.Run(0.2f);
            // Each string is the heroine's track-0 entry followed by Lucas's, read 0.2 s after
            // each tap.
            Assert.Equal(pose, andrina.state.GetCurrent(0) + " " + lucas.state.GetCurrent(0));
        }
        Assert.True(Logged("Play 4"));
        Engine.Run(3.5f);
        Assert.Null(GameObject.Find("Canvas/text"));
        Assert.Null(GameObject.Find("andrina"));
        Text end = Find("Canvas/endText").GetComponent<Text>();
        Engine.Run(2);
        // The arguments are reversed on purpose: the text typed so far must be a prefix of the
        // full sentence, 10 to 50 characters long after 2 s.
        Assert.InRange(end.text.Length, 10, 50);
        Assert.StartsWith(end.text, "What will happen next? What will Andrina choose? Stay tuned for our next APP!");
        Engine.Run(3.5f);
        // After 3.5 s more, the whole sentence has been typed.
        Assert.EndsWith("next APP!", end.text);
        Assert.True(Logged("Play Type") && Logged("Play 5"));
        RunUntilScene("MapScene", 3);
        Assert.True(Logged("ShowAd 2722"));
    }

    [Fact]
    public void LevelStartsUndressedTicksEachItemOnceAndQuittingTheGameCountsNothing()
    {
        GameConfigs.Instance.andrinaData["top"] = 7;
        LoadLevel();
        // Loading resets the stored top choice from 7 back to 1, which is why the heroine starts
        // undressed.
        Assert.Equal(1, GameConfigs.Instance.andrinaData["top"]);
        Assert.Equal("1 1 1_1 1_2", Tex("top", "dress", "coat_1", "coat_2"));
        Assert.Equal(0, Skeleton("Canvas/andrina").skeleton.FindSlot("bag_1").a);
        // Four choices for one item tick it once, so with the bag tick the log holds exactly two
        // "Play ding" lines.
        for (int i = 0; i < 4; i++) Choose("top", i);
        Choose("bag", 2);
        // Index 3 gives top 4 and index 2 gives bag 3.
        Assert.Equal("4 3", Tex("top", "bag_1"));
        Assert.Equal(2, Engine.Log.Count(l => l == "Play ding"));
        // The chosen bag is the one that opens.
        OpenBagGame();
        Assert.Equal("3_2", Find("Canvas/bag").GetComponent<Image>().sprite.texture.name);
        Restore(6);
        Engine.Tap(Find(Game + "close"));
        // Closing after one restore hides all six big pieces, including the one just put back.
        Assert.False(Enumerable.Range(1, 6).Any(i => Shown(Game + "big" + i)), "the close hides all six pieces");
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("Canvas/BagGame(Clone)"));
        Assert.False(Ticked("game") || Shown("Canvas/bag") || Shown("Canvas/next(Clone)"));
        // The map button leaves for the map, not for the ending.
        Engine.Tap(Find("Canvas/map(Clone)"));
        RunUntilScene("LoadingScene", 2);
        RunUntilScene("MapScene", 4);
        // Leaving by the map counts the level as well: the count still goes from 4 to 5.
        Assert.Equal(5, AppConfigs.levelCount);
    }
}
