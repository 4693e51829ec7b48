/*
 * Plays Level2, where each of five list items opens a second list of choices that set the stick
 * and crystal textures. Choosing shape n and colour m shows texture "n_m", where n and m are the
 * 1-based positions of the tapped children. Each item unlocks only after the one before it has
 * been chosen. The medicine saves the four choices in GameConfigs.magicData, and the first test
 * follows them into chapter 3's opening.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level2Tests : GameTest
{
    const string Items = "Canvas/scroll1/viewport/content/", Choices = "Canvas/scroll2/viewport/content";
    /// <summary>
    /// The order of Names is the order of the flags Unlocked returns.
    /// </summary>
    static readonly string[] Names = { "sSharpe", "sColor", "cSharpe", "cColor", "medicine" };

    static void Open()
    {
        Load("Level2");
        Engine.Run(1);
    }

    // Drags the item out of the list onto its target; the choices slide in.
    static void DragOut(string item)
    {
        Engine.Drag(Find(Items + item), Find("Canvas/collisionLayer/" + item));
        Engine.Run(1.5f);
    }

    static void Choose(string item, int index)
    {
        DragOut(item);
        // After the choice is tapped, back returns to the item list, so the next drag starts from
        // there.
        Engine.Tap(Find(Choices).transform.GetChild(index).gameObject);
        Engine.Tap(Find("Canvas/scroll2/back"));
        Engine.Run(1);
    }

    static string Tex(string image) { return Find("Canvas/" + image).GetComponent<Image>().sprite.texture.name; }

    /// <summary>
    /// A child without a sprite reads "-", which is what dragging a locked item leaves.
    /// </summary>
    static string[] Pages() { return Find(Choices).GetComponentsInChildren<Image>().Select(i => i.sprite ? i.sprite.name : "-").ToArray(); }

    static bool[] Unlocked() { return Names.Select(n => Find(Items + n).GetComponent<ScrollViewItem>().isEnabled()).ToArray(); }

    static int[] Magic()
    {
        var m = GameConfigs.Instance.magicData;
        // In this order the values are the 1-based shape and colour of the stick, then of the
        // crystal.
        return new[] { m["stickSharpe"], m["stickColor"], m["crystalSharpe"], m["crystalColor"] };
    }

    [Fact]
    public void Level2Wand()
    {
        AppConfigs.levelNum = 2;
        AppConfigs.setHeadLevel(2);
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 2);
        Open();
        Assert.Contains("salon2.0_core_design_sceptre", ModuleManager.Instance.EnteredModules);
        DragOut("sSharpe");
        // The colour pages are named after the chosen shape: sColor_3_1 to sColor_3_5 after shape
        // 3.
        Assert.Equal(Enumerable.Range(1, 5).Select(i => "sSharpe_" + i), Pages());
        Engine.Tap(Find(Choices).transform.GetChild(2).gameObject);
        Assert.Equal("3_1", Tex("stick"));
        Assert.True(Logged("Play 1") && Unlocked()[1]);
        Engine.Tap(Find("Canvas/scroll2/back"));
        Engine.Run(1);
        // Back slides the item list in and the choices out again.
        Assert.Equal("-302 -578", Find("Canvas/scroll1").transform.localPosition.x + " " + Find("Canvas/scroll2").transform.localPosition.x);
        DragOut("sColor");
        Assert.Equal(Enumerable.Range(1, 5).Select(i => "sColor_3_" + i), Pages());
        Engine.Tap(Find(Choices).transform.GetChild(1).gameObject);
        Assert.Equal("3_2", Tex("stick"));
        Engine.Tap(Find("Canvas/scroll2/back"));
        Engine.Run(1);
        Choose("cSharpe", 3);
        Assert.Equal("4_1", Tex("crystal"));
        Assert.Equal(new Vector3(-37, 191, 0), Find("Canvas/crystal").transform.localPosition);
        Choose("cColor", 4);
        Assert.Equal("4_5", Tex("crystal"));
        Assert.True(Unlocked()[4]);

        Engine.Drag(Find(Items + "medicine"), Find("Canvas/collisionLayer/medicine"));
        // The medicine saves {3, 2, 4, 5} from the choices above and locks every item. The bottle
        // shows and slows to time scale 0.3, and the level ends in the loading scene with the lock
        // saved as 3.
        Assert.Equal(new[] { 3, 2, 4, 5 }, Magic());
        Assert.Equal(new bool[5], Unlocked());
        SkeletonAnimation bottle = Find("bottle").GetComponent<SkeletonAnimation>();
        Assert.True(bottle.GetComponent<MeshRenderer>().enabled);
        Engine.Run(3);
        Assert.Equal(0.3f, bottle.timeScale);
        RunUntilScene("LoadingScene", 12);
        Assert.True(Logged("Play add water") && Logged("Play water") && Logged("Play magic") && Logged("ShowAd 2722"));
        Assert.Equal(1, AppConfigs.levelCount);
        Assert.Equal(3, PlayerPrefs.GetInt(AppConfigs.keyForMapLock));
        RunUntilScene("MapScene", 5);

        // Chapter 3's opening wears the wand.
        Engine.Run(3);
        Engine.Tap(Find("Canvas/levels/level3"));
        RunUntilScene("Level3OpeningScene", 10);
        Engine.Run(0.5f);
        Skeleton andrina = Find("andrina").GetComponent<SkeletonAnimation>().skeleton;
        // The andrina_1 and andrina_2 slots show pages 3_2 and 4_5, the stick and crystal textures
        // chosen in Level2.
        Assert.Equal(new[] { "3_2", "4_5" }, new[] { "andrina_1", "andrina_2" }.Select(s =>
            ((AtlasRegion)((RegionAttachment)andrina.FindSlot(s).Attachment).RendererObject).page.name));
    }

    [Fact]
    public void ItemsUnlockInOrderAndANewShapeResetsItsColour()
    {
        Open();
        // Only the first item starts unlocked. The locked medicine is tinted to red 0.5, and
        // sColor shows 1 once it is unlocked.
        Assert.Equal(new[] { true, false, false, false, false }, Unlocked());
        Assert.Equal(0.5f, Find(Items + "medicine").GetComponent<Image>().color.r);
        // A locked item stays in the list.
        DragOut("cColor");
        Assert.Equal(new[] { "-", "-", "-", "-", "-" }, Pages());
        // Choosing a shape twice keeps the last choice. sColor at index 2 then gives stick 2_3,
        // from shape 2 and colour 3.
        Choose("sSharpe", 0);
        Choose("sSharpe", 1);
        Assert.Equal(new[] { true, true, false, false, false }, Unlocked());
        Assert.Equal(1f, Find(Items + "sColor").GetComponent<Image>().color.r);
        Choose("sColor", 2);
        Assert.Equal("2_3", Tex("stick"));
        Assert.Equal(new[] { true, true, true, false, false }, Unlocked());
        Choose("cSharpe", 0);
        Assert.False(Unlocked()[4]);
        Choose("cColor", 2);
        Assert.True(Unlocked().All(u => u));
        // New shapes: the textures and the saved colours go back to 1.
        Choose("sSharpe", 4);
        Choose("cSharpe", 1);
        Assert.Equal("5_1 2_1", Tex("stick") + " " + Tex("crystal"));
        Engine.Drag(Find(Items + "medicine"), Find("Canvas/collisionLayer/medicine"));
        Assert.Equal(new[] { 5, 1, 2, 1 }, Magic());
    }
}
