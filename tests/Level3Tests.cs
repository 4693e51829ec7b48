/*
 * Plays Level3. Four hammer hits melt the ice and bring in the kitchen, then four ingredients go
 * into the pot. The spoon is stirred until the bar counts 280 strokes, and the ladle finishes the
 * potion. Open stores the scene's Level3Controller in c, which Ice, Strokes and the asserts read
 * directly, so it must run before any of them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level3Tests : GameTest
{
    Level3Controller c;

    void Open()
    {
        Load("Level3");
        c = Find("Canvas").GetComponent<Level3Controller>();
    }

    static GameObject Item(string name) { return Find("Canvas/scroll1/viewport/content/" + name); }

    static GameObject Target(string name) { return Find("Canvas/collisionLayer/" + name); }

    /// <summary>
    /// Counts active objects named "done" under the item, so a second tick on one item would read
    /// 2.
    /// </summary>
    static int Ticks(string item) { return Item(item).GetComponentsInChildren<Transform>().Count(t => t.name == "done"); }

    /// <summary>
    /// The texture name is used here; the first check in PotionLevel reads the sprite name instead.
    /// </summary>
    string Ice { get { return c.ice.sprite.texture.name; } }

    void Hit()
    {
        // A hit drags the hammer onto its collider and waits two seconds. ToKitchen's four hits
        // plus nine seconds end with the pot shown.
        Engine.Drag(Find("Canvas/hammer"), Target("hammer"));
        Engine.Run(2);
    }

    void ToKitchen()
    {
        for (int i = 0; i < 4; i++) Hit();
        Engine.Run(9);
    }

    void Add(string item, float wait = 1)
    {
        Engine.Drag(Item(item), Target(item));
        Engine.Run(wait);
    }

    void AddAll()
    {
        // Water needs 3.5 s before the rest; the other three are dropped with no wait between
        // them.
        Add("water", 3.5f);
        // Back to back: each drop shows its own ingredient in the pot, whatever is dragged next.
        foreach (string item in new[] { "grass", "coral", "fish" }) Add(item, 0);
        Engine.Run(1);
    }

    // The strokes counted so far, read off the bar: it slides from posX (-400) to 0 over 280.
    int Strokes { get { return (int)System.Math.Round((1 + c.progress.transform.localPosition.x / 400) * 280); } }

    [Fact]
    public void PotionLevel()
    {
        AppConfigs.levelNum = 3;
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 3);
        Open();
        // Opening logs the minigame ad. ice2 to ice5 follow one per hit, and nine seconds after
        // the fourth hit the ice is transparent and the kitchen is shown.
        Assert.True(Logged("ShowAd salon2.0_minigame_potion"));
        Assert.Equal("ice1", c.ice.sprite.name);
        for (int i = 2; i <= 5; i++)
        {
            Hit();
            Assert.Equal("ice" + i, Ice);
        }
        Engine.Run(9);
        Assert.Equal(0, c.ice.color.a, 2);
        Assert.True(c.pot.enabled && c.desk.enabled && !c.backGround.enabled && !c.ethan.enabled);
        AddAll();
        Assert.All(new[] { "water", "grass", "coral", "fish" }, i => Assert.Equal(1, Ticks(i)));
        Assert.True(c.grassIn.enabled && c.coralIn.enabled && c.fishIn.enabled);
        Assert.Equal(Color.white, Item("medicine").GetComponent<Image>().color);
        // One ten-second spoon drag is expected to finish the stirring: the medicine item turns to
        // sprite 5_2 and the pot content to sprite "6".
        Engine.Drag(Item("spoon"), Target("spoon"), 10);
        Assert.Equal("5_2", Item("medicine").GetComponent<Image>().sprite.name);
        Assert.Equal("6", c.medicineIn.sprite.name);
        Add("medicine");
        Assert.True(c.medicine.GetComponent<MeshRenderer>().enabled && c.spoon.GetComponent<Image>().enabled);
        // The ladle ends the level within 14 s: the finish sound plays, ethan2 replaces the pot
        // and the lock rises to 4.
        Engine.Drag(Find("Canvas/ladle"), Target("ladle"));
        Engine.Run(14);
        Assert.True(Logged("Play finish") && c.ethan.enabled && !c.pot.enabled);
        Assert.Equal("ethan2", c.ethan.sprite.texture.name);
        Assert.Equal(4, AppConfigs.getLevelLockNum());
        RunUntilScene("MapScene");
        Assert.True(Logged("ShowAd 2722"));
    }

    [Fact]
    public void HammerMeltsTheIceOnlyOnTheFourthHit()
    {
        Open();
        GameObject hammer = Find("Canvas/hammer");
        Vector3 rest = hammer.transform.position;
        // A drop at screen (50, 1000), away from the ice, changes nothing, and the hammer returns
        // to rest. Three real hits leave ice4 fully opaque, and even after ten more seconds the
        // pot and the slight image stay hidden.
        Engine.Drag(hammer, new Vector2(50, 1000));
        Engine.Run(2);
        Assert.Equal("ice1", c.ice.sprite.name);
        Assert.Equal(rest, hammer.transform.position);
        for (int i = 0; i < 3; i++) Hit();
        Engine.Run(10);
        Assert.Equal("ice4", Ice);
        Assert.Equal(1, c.ice.color.a);
        Assert.Equal(rest, hammer.transform.position);
        Assert.False(c.pot.enabled);
        Assert.Equal(0, c.slight.color.a);
    }

    [Fact]
    public void IngredientsTickOnceAndTheFourthUnlocksTheMedicine()
    {
        Open();
        ToKitchen();
        // Neither before the kitchen is ready nor with only three ingredients in does the medicine
        // drop show the medicine.
        Add("medicine");
        Assert.False(c.medicine.GetComponent<MeshRenderer>().enabled);
        // A drop off target gives no tick, and a second grass drop onto the pot adds no second
        // tick.
        Engine.Drag(Item("grass"), new Vector2(700, 1000));
        Engine.Run(1);
        Assert.Equal(0, Ticks("grass"));
        Add("water", 3.5f);
        Add("grass");
        Engine.Drag(Item("grass"), c.pot.gameObject);
        Add("coral");
        Assert.Equal(1, Ticks("grass"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Item("medicine").GetComponent<Image>().color);
        Add("medicine");
        Assert.False(c.medicine.GetComponent<MeshRenderer>().enabled);
        Add("fish");
        Assert.Equal(Color.white, Item("medicine").GetComponent<Image>().color);
        Assert.Equal(4, new[] { "water", "grass", "coral", "fish" }.Sum(Ticks));
    }

    [Fact]
    public void StirringEmptiesThePotAt70_140_210AndBrewsAt280()
    {
        Open();
        ToKitchen();
        AddAll();
        int last = 0;
        // The loop ends once the cover hides. Each round checks that the count rose, stayed below
        // 280 and had removed fish, grass and coral from 70, 140 and 210.
        while (c.cover.enabled)
        {
            Engine.Drag(Item("spoon"), Target("spoon"));
            Engine.Run(0.05f); // the next stroke starts while the last drag image is still going back
            if (!c.cover.enabled) break;
            // Worked: a bar at x -200 reads (1 - 200 / 400) * 280 = 140 strokes.
            int n = Strokes;
            Assert.InRange(n, last + 1, 279);
            Assert.True(c.progressBar.enabled);
            Assert.Equal(n < 70, c.fishIn.enabled);
            Assert.Equal(n < 140, c.grassIn.enabled);
            Assert.Equal(n < 210, c.coralIn.enabled);
            last = n;
        }
        // After brewing the bar hides and is back at -400, the pot shows sprite "6" and the
        // medicine item keeps its name.
        Assert.True(last > 210 && !c.coralIn.enabled && !c.progressBar.enabled);
        Assert.Equal(-400, c.progress.transform.localPosition.x);
        Assert.Equal("6", c.medicineIn.sprite.name);
        Assert.Equal("medicine", Item("medicine").name);
    }
}
