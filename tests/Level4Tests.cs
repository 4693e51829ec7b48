using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level4Tests : GameTest
{
    const string Items = "Canvas/scroll1/viewport/content/", Layer = "Canvas/collisionLayer/";

    // Records the collision layer's largest scale.
    class Probe : MonoBehaviour
    {
        public float max;
        void LateUpdate() { max = Mathf.Max(max, transform.localScale.x); }
    }

    static void LoadLevel()
    {
        AppConfigs.levelNum = 4;
        AppConfigs.levelCount = 3;
        Load("Level4");
        Engine.Run(1.5f);
    }

    static Slot Slot(string name) { return Find("content/ethan").GetComponent<SkeletonAnimation>().skeleton.FindSlot(name); }
    static bool Ticked(string item) { return GameObject.Find(Items + item + "/done") != null; }
    static string Page(string slot) { return ((AtlasRegion)((RegionAttachment)Slot(slot).Attachment).RendererObject).page.name; }

    // Drags the list item onto a target, then rests a second.
    static void Use(string item, string target, float seconds = 1)
    {
        Engine.Drag(Find(Items + item), Find(Layer + target), seconds);
        Engine.Run(1);
    }

    // Rubs with a continuous tool on the first target still there until its item is ticked (at most 16 strokes).
    static void Stroke(string item, params string[] targets)
    {
        for (int i = 0; i < 16 && !Ticked(item); i++)
            Use(item, System.Array.Find(targets, t => GameObject.Find(Layer + t) != null), 6);
        Assert.True(Ticked(item), item + " rubbed to its end");
    }

    // After its first pick the tweezers stay on the canvas and are dragged from there.
    static void Tweezers(string target)
    {
        Engine.Drag(Find("Canvas/tweezers"), Find(Layer + target), 1);
        Engine.Run(1);
    }

    [Fact]
    public void TreatmentLevel()
    {
        LoadLevel();
        Assert.Equal("hair2_1", Page("hair1_2"));
        Stroke("towel", "towel");
        Engine.Run(0.5f);
        Assert.Equal(0, Slot("lv4/ice_face").a);
        Assert.Equal(Vector3.one, Find("content").transform.localScale);
        Stroke("comb", "comb");
        Assert.True(Logged("path = levels/level4/hair/hair2_2"), "the first hair change");
        Assert.Equal("hair1_3", Page("hair1_1"));
        Assert.Equal("hair2_3", Page("hair1_2"));
        Stroke("sponge", "sponge_1", "sponge_2", "sponge_3");
        Use("tweezers", "tweezers_1");
        foreach (string target in new[] { "tweezersPlate", "tweezers_2", "tweezersPlate", "tweezers_3", "tweezersPlate" }) Tweezers(target);
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(Slot("lv4/dirt" + i).a == 0 && Slot("lv4/ice_tail" + i).a == 0, "dirt and shard " + i + " gone");
            Use("seaweed", "seaweed_" + i);
        }
        Assert.True(Slot("lv4/haicao_3").a == 1 && Slot("lv4/hurt3").a == 1, "the wound heals later");
        Engine.Run(2);
        Vector2 plate = Engine.ScreenPoint(Find("Canvas/seaweedPlate")) - new Vector2(400, 0);
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(0, Slot("lv4/hurt" + i).a);
            Assert.Equal("seaweed2", Page("lv4/haicao_" + i));
            // The used seaweed is lifted off onto the plate, which slides in by 400 meanwhile.
            Engine.Drag(Find("Canvas/" + i), plate, 2);
            Engine.Run(1);
        }
        foreach (string item in new[] { "towel", "comb", "sponge", "tweezers", "seaweed" }) Assert.True(Ticked(item), item + " ticked");
        Assert.Equal(4, AppConfigs.levelCount);
        RunUntilScene("LoadingScene", 4);
        RunUntilScene("MapScene", 5);
    }

    [Fact]
    public void ZoomHappensOnceAndNotAgainBeforeTheContentIsBack()
    {
        LoadLevel();
        Transform content = Find("content").transform;
        Probe probe = Find("Canvas/collisionLayer").AddComponent<Probe>();
        Engine.Drag(Find(Items + "towel"), Find(Layer + "towel"), 1);
        // Rubbed for many frames, zoomed once; the release sets the layer back at once, the content in 0.3 s.
        Assert.Equal(2, probe.max);
        Assert.Equal(Vector3.one, Find("Canvas/collisionLayer").transform.localScale);
        Assert.True(content.localScale.x > 1.5f, "still zoomed just after the release");
        float ice = Slot("lv4/ice_face").a;
        probe.max = 0;
        // A stroke that reaches the face before the content is back (0.3 s) thaws without zooming. It starts
        // after the last drag image has gone back (0.1 s), whose end would take the new one away.
        Engine.Run(0.15f);
        Engine.Drag(Find(Items + "towel"), Find(Layer + "towel"), 0.1f);
        Assert.Equal(1, probe.max);
        Assert.True(Slot("lv4/ice_face").a < ice, "thawed unzoomed");
        Engine.Run(0.5f);
        Assert.Equal(Vector3.one, content.localScale);
        Assert.Equal(Vector3.zero, content.localPosition);
        Use("towel", "towel");
        Assert.Equal(2, probe.max);
    }

    [Fact]
    public void TweezersHoldOneShardUntilItIsOnThePlate()
    {
        LoadLevel();
        Use("tweezers", "tweezers_1");
        Image tip = Find("Canvas/tweezers/normalImage(Clone)").GetComponent<Image>(), inPlate = Find(Layer + "tweezersPlate/iceInPlate").GetComponent<Image>();
        // The first pick zooms on "down", puts the list away and leaves the tweezers at the centre.
        Assert.True(tip.enabled && tip.sprite.name == "ice1" && Slot("lv4/ice_tail1").a == 0, "shard 1 at the tip");
        Assert.Equal(Vector3.zero, Find("Canvas/tweezers").transform.localPosition);
        Assert.Equal(2, Find("Canvas/collisionLayer").transform.localScale.x);
        Assert.True(Find("Canvas/scroll1").transform.localPosition.x < -500, "the list away");
        Tweezers("tweezers_3");
        Assert.True(Slot("lv4/ice_tail3").a == 1 && GameObject.Find(Layer + "tweezers_3") != null, "no second shard while holding one");
        Tweezers("tweezersPlate");
        Assert.True(!tip.enabled && inPlate.sprite.name == "ice1" && !inPlate.enabled, "dropped, and away with the plate");
        Assert.Equal(985, Find(Layer + "tweezersPlate").transform.localPosition.x);
        Tweezers("tweezers_3");
        Assert.True(tip.sprite.name == "ice3" && Slot("lv4/ice_tail3").a == 0 && Slot("lv4/ice_tail2").a == 1, "the collider's number names the shard");
        Tweezers("tweezersPlate");
        Assert.Equal("ice3", inPlate.sprite.name);
        Assert.False(Ticked("tweezers"));
        Tweezers("tweezers_2");
        Tweezers("tweezersPlate");
        // The third drop ends the task: the tweezers and the plate go, the zoom and the list come back.
        Assert.True(Ticked("tweezers"));
        Assert.Null(GameObject.Find("Canvas/tweezers"));
        Assert.Null(GameObject.Find(Layer + "tweezersPlate"));
        Assert.Equal(Vector3.one, Find("Canvas/collisionLayer").transform.localScale);
        Assert.Equal(-302, Find("Canvas/scroll1").transform.localPosition.x, 1);
        Assert.False(Find(Items + "tweezers").GetComponent<ScrollViewItem>().isEnabled());
    }
}
