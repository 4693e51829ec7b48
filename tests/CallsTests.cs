// Job 20: the public calls other code uses, each with its rules.
using System.Linq;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Dir = DG.Tweening.UIEffect.AppearDirection;
using At = DG.Tweening.UIEffect.TargetType;

/// <summary>
/// Each case starts from the fresh state that GameTest's constructor sets up. AppConfigsSaves
/// relies on its levelNum of 5 and its empty PlayerPrefs, and MyAudioManagerRandomSounds relies on
/// its fixed random seed.
/// </summary>
public class CallsTests : GameTest
{
    /// <summary>
    /// Creates a named object under parent, or at the root when parent is null. SetParent with
    /// worldPositionStays false keeps the given coordinates local. An object named "Canvas" gets
    /// scale 0.01, so 100 local units of its children make one world unit; the rectangle, image and
    /// pop-up cases below depend on this.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (name == "Canvas") go.transform.localScale = Vector3.one * 0.01f;
        return go;
    }

    /// <summary>
    /// Passes when the two vectors differ by less than 0.001 in length, and names both on failure.
    /// The overload below compares against a component's world position.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-3f, want + " != " + got); }
    static void Near(float x, float y, float z, Component c) { Near(new Vector3(x, y, z), c.transform.position); }
    /// <summary>
    /// Counts log lines exactly equal to the text, unlike Logged, which accepts any line that
    /// contains it.
    /// </summary>
    static int Count(string line) { return Engine.Log.Count(l => l == line); }

    // The five product ids: AppConfigs' constants for a store, or (store "") its properties.
    static string[] Ids(string store)
    {
        // Store "" reads the static property Iapid_<name>, which picks a store at run time; any
        // other store reads the static field Iapid_<name>_<store>. The fixed order of the five
        // names makes the two arrays comparable element by element.
        return new[] { "decoration", "level", "character", "ads", "unlockall" }.Select(n => (string)(store == ""
            ? typeof(AppConfigs).GetProperty("Iapid_" + n).GetValue(null)
            : typeof(AppConfigs).GetField("Iapid_" + n + "_" + store).GetValue(null))).ToArray();
    }

    [Fact]
    public void AppConfigsProductIdsByStore()
    {
        // The Java static is stored under the IapManager class name plus ".platformCode". In the
        // editor the property is expected to skip that query entirely and give the GOOGLEPLAY ids,
        // with nothing logged.
        string code = AndroidHelper.IapManagerClass + ".platformCode";
        AndroidJavaObject.Statics[code] = 33;
        Application.platform = RuntimePlatform.OSXEditor;
        Assert.Equal(Ids("GOOGLEPLAY"), Ids(""));
        Assert.False(Logged("platformCode"), "the editor does not ask the device");
        // On Android the code is read and logged. Of the values tried, only 33 selects the AMAZON
        // ids; 32, 0 and 34 all give GOOGLEPLAY.
        Application.platform = RuntimePlatform.Android;
        Assert.Equal(Ids("AMAZON"), Ids(""));
        Assert.True(Logged("platformCode---------->33"));
        foreach (int other in new[] { 32, 0, 34 })
        {
            AndroidJavaObject.Statics[code] = other;
            Assert.Equal(Ids("GOOGLEPLAY"), Ids(""));
        }
    }

    [Fact]
    public void AppConfigsSaves()
    {
        // Both saved numbers start at 1 on empty PlayerPrefs. judgeMapLock is expected to act only
        // when the saved lock equals levelNum, which is 5 here. With no key it writes nothing,
        // with 5 it raises the lock to 6 and sets showParticle, and with 6 it changes nothing, so
        // the reset flag stays false.
        Assert.Equal(new[] { 1, 1 }, new[] { AppConfigs.getLevelLockNum(), AppConfigs.getHeadLevel() });
        AppConfigs.setHeadLevel(4);
        Assert.Equal(4, AppConfigs.getHeadLevel());
        AppConfigs.judgeMapLock();
        Assert.False(PlayerPrefs.HasKey(AppConfigs.keyForMapLock) || AppConfigs.showParticle, "1 is not levelNum 5");
        PlayerPrefs.SetInt(AppConfigs.keyForMapLock, 5);
        AppConfigs.judgeMapLock();
        Assert.True(AppConfigs.getLevelLockNum() == 6 && AppConfigs.showParticle);
        AppConfigs.showParticle = false;
        AppConfigs.judgeMapLock();
        Assert.False(AppConfigs.getLevelLockNum() != 6 || AppConfigs.showParticle, "6 is past levelNum");
    }

    [Fact]
    public void GameHelperCalls()
    {
        // addInterceptLayer adds nothing while no "Canvas" object exists. Once one exists, two
        // calls still leave a single InterceptLayer child, whose BoxCollider2D is 768 by 1136.
        GameHelper h = SingleTon<GameHelper>.Instance;
        h.addInterceptLayer();
        Assert.Null(GameObject.Find("InterceptLayer"));
        GameObject canvas = Child(null, "Canvas");
        h.addInterceptLayer();
        h.addInterceptLayer();
        GameObject layer = canvas.transform.Find("InterceptLayer").gameObject;
        Assert.True(canvas.transform.childCount == 1 && layer.GetComponent<BoxCollider2D>().size == new Vector2(768, 1136));
        // Unity applies the destroy only at the end of a frame, so the null check waits for
        // Engine.Frame.
        h.removeInterceptLayer();
        Engine.Frame();
        Assert.True(layer == null);

        Vector2 o = Vector2.zero, right = new Vector2(1, 0), up = new Vector2(0, 1), down = new Vector2(0, -1);
        // Angles are taken around the third point. Worked: around (2, 2), the point (3, 1) is the
        // offset (1, -1) at -45 degrees and (1, 1) is (-1, -1) at -135 degrees. That is a turn of
        // -90, so it counts as clockwise, like right to down. Equal vectors also count as
        // clockwise. getRealAngle gives -90 for right to down and 90 for right to up; with
        // Angle180 the right-to-down pair gives 90.
        Assert.True(h.judgeClockWise(right, down, o) && h.judgeClockWise(up, up, o) && !h.judgeClockWise(right, up, o));
        Assert.True(h.judgeClockWise(new Vector2(3, 1), new Vector2(1, 1), new Vector2(2, 2)), "angles around the centre");
        Assert.Equal(new[] { -90, 90, 90, -90 }, new[] { h.getRealAngle(right, down, o), h.getRealAngle(right, up, o),
            h.getRealAngle(right, down, o, GameHelper.Angles.Angle180),
            h.getRealAngle(new Vector2(3, 1), new Vector2(1, 1), new Vector2(2, 2)) }.Select(a => (int)System.Math.Round(a)));

        // Both boxes cover 200 x 100 screen pixels around (484, 568): one on the 0.01 canvas, one on a 2D layer.
        BoxCollider2D box = Child(canvas, "box", 100, 0).AddComponent<BoxCollider2D>(), box2D = Child(null, "box", 1, 0).AddComponent<BoxCollider2D>();
        // Worked: the canvas box sits at local x 100, which is world x 1, and its 200 by 100 local
        // size is 2 by 1 world units. At 100 pixels per unit it spans x 384..584 and y 518..618,
        // so (580, 615) is inside, (590, 568) is past the right edge and (484, 620) is above the
        // top.
        box.size = new Vector2(200, 100);
        box2D.size = new Vector2(2, 1);
        box2D.gameObject.AddComponent<Native2DLayerScaler>();
        foreach (BoxCollider2D b in new[] { box, box2D })
            Assert.Equal(new[] { true, false, false }, new[] { new Vector2(580, 615), new Vector2(590, 568), new Vector2(484, 620) }.Select(p => h.isPointInRect(p, b)));
        // Worked, with the default centre pivot: the image sits at world (-1, 2), which is screen
        // (284, 768), and 100 by 50 makes it span x 234..334 and y 743..793. So (330, 790) falls
        // inside and (340, 768) lies just to its right.
        Image img = Child(canvas, "img", -100, 200).AddComponent<Image>();
        img.rectTransform.sizeDelta = new Vector2(100, 50);
        Assert.True(h.isPointInRect(new Vector2(330, 790), img, false) && !h.isPointInRect(new Vector2(340, 768), img, false));

        SkeletonAnimation girl = Child(null, "girl").AddComponent<SkeletonAnimation>();
        girl.slotNames = "hair,cloak";
        // hair's attachment is first given width 50. This shows that CreateAttachmentByTexture
        // keeps that width while the new AtlasRegion takes the texture's 64-pixel width and a page
        // whose renderer object is the returned material.
        Slot hair = girl.skeleton.FindSlot("hair"), cloak = girl.skeleton.FindSlot("cloak");
        ((RegionAttachment)hair.Attachment).Width = 50;
        Texture2D tex = new Texture2D(64, 32);
        Material mat = h.CreateAttachmentByTexture(hair, tex);
        RegionAttachment region = (RegionAttachment)hair.Attachment;
        AtlasRegion atlas = (AtlasRegion)region.RendererObject;
        Assert.True(region.Width == 50 && atlas.width == 64 && atlas.page.rendererObject == mat && mat.mainTexture == tex);
        // A region attachment gets the full-texture UVs. For a mesh the region UVs are rebuilt
        // with v flipped, so (0, 0) and (1, 0.25) become (0, 1) and (1, 0.75). A null texture
        // yields null.
        Assert.Equal(new float[] { 0, 0, 0, 1, 1, 1, 1, 0 }, region.UVs);
        cloak.Attachment = new MeshAttachment("cloak") { RegionUVs = new float[] { 0, 0, 1, 0.25f } };
        mat = h.CreateAttachmentByTexture(cloak, tex);
        MeshAttachment mesh = (MeshAttachment)cloak.Attachment;
        Assert.Equal(new float[] { 0, 1, 1, 0.75f }, mesh.UVs);
        Assert.True(((AtlasRegion)mesh.RendererObject).page.rendererObject == mat && h.CreateAttachmentByTexture(cloak, null) == null);

        // Five distinct values from 10 up to but not including 15 can only be 10 to 14, so the
        // sorted result must equal that range.
        Assert.Equal(new[] { 10, 11, 12, 13, 14 }, h.GetRandom(5, 10, 15).OrderBy(x => x));
    }

    [Fact]
    public void BezierCurve()
    {
        // Worked: a quadratic Bezier at t = 0.25 weights the three points 0.5625, 0.375 and
        // 0.0625. That gives 0.375 * (2, 4, 0) + 0.0625 * (4, 0, 2) = (1, 1.5, 0.125); t = 0 and t
        // = 1 return the end points.
        Vector3 p0 = Vector3.zero, p1 = new Vector3(2, 4, 0), p2 = new Vector3(4, 0, 2);
        Near(p0, Bezier.BezierCurve(p0, p1, p2, 0));
        Near(p2, Bezier.BezierCurve(p0, p1, p2, 1));
        Near(new Vector3(1, 1.5f, 0.125f), Bezier.BezierCurve(p0, p1, p2, 0.25f));
    }

    [Fact]
    public void CollisionManagerLists()
    {
        CollisionManager m = SingleTon<CollisionManager>.Instance;
        // With no colliders set the lookup returns null rather than an empty list. Lookups by name
        // are not exact: "leaf_1" also returns leaf_10, while "leaf_10" returns only leaf_10.
        m.setData();
        Assert.Null(m.getCollidersByName("leaf"));
        GameObject layer = new GameObject("collisionLayer");
        Collider2D[] c = new[] { "leaf_1", "oil_2", "leaf_10" }.Select(n => (Collider2D)Child(layer, n).AddComponent<BoxCollider2D>()).ToArray();
        m.setData(c);
        Assert.Equal(new[] { c[0], c[2] }, m.getCollidersByName("leaf_1"));
        // Removing by name and removing by the collider both take it out of list. A second removal
        // of a name that is already gone logs a "Warning: " line and leaves the list as it was.
        m.removeCollider("oil_2");
        Assert.Equal(new[] { c[0], c[2] }, m.list);
        Assert.Empty(m.getCollidersByName("oil"));
        Assert.Equal(new[] { c[2] }, m.getCollidersByName("leaf_10"));
        m.removeCollider(c[0]);
        Assert.Equal(new[] { c[2] }, m.getCollidersByName("leaf"));
        Assert.False(Logged("Warning: "));
        m.removeCollider("oil_2");
        Assert.True(Logged("Warning: ") && m.list.Count == 1);
        // getColliderIndex is expected to give 10 for the collider leaf_10 and 7 for the bare
        // string "7".
        Assert.Equal(new[] { 10, 7 }, new[] { m.getColliderIndex(c[2]), m.getColliderIndex("7") });
        m.resetData();
    }

    [Fact]
    public void UITouchScalePressAndClick()
    {
        // next comes from the prefab at "prefeb/next" and carries a Button and a UITouchScale.
        // onTouchDown gets a fresh UnityEvent before its listener is added. Engine.Frame lets the
        // new objects start before the first tap.
        GameObject canvas = Child(null, "Canvas"), next = Object.Instantiate(Resources.Load<GameObject>("prefeb/next"));
        next.transform.SetParent(canvas.transform, false);
        UITouchScale ts = next.GetComponent<UITouchScale>();
        int downs = 0, clicks = 0;
        (ts.onTouchDown = new UnityEvent()).AddListener(() => downs++);
        ts.onTouchClick.AddListener(() => clicks++);
        Engine.Frame();
        Engine.Tap(next);
        // One tap counts one down, one click and one button_common sound. After 0.1 s the button
        // is squashed, wider than 1 and lower than 1, and by 0.6 s after the tap it is back at
        // scale 1.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { downs, clicks, Count("Play button_common") });
        Engine.Run(0.1f);
        Vector3 s = next.transform.localScale;
        Assert.True(s.x > 1.05f && s.y < 0.95f, "squashed: " + s);
        Engine.Run(0.5f);
        Near(Vector3.one, next.transform.localScale);

        // With downPlaySound set, the sound plays on pointer down. The following click is expected
        // not to play it again, so the count stays at 2 while clicks rises to 2.
        ts.downPlaySound = true;
        ts.OnPointerDown(null);
        Assert.Equal(2, Count("Play button_common"));
        ts.OnPointerClick(null);
        Assert.Equal(new[] { 2, 2 }, new[] { clicks, Count("Play button_common") });
        Engine.Run(0.5f);

        // Nothing while the Button, or the Toggle of another one, is disabled.
        next.GetComponent<Button>().enabled = false;
        Engine.Tap(next);
        GameObject toggled = Child(canvas, "toggle");
        toggled.AddComponent<Toggle>().enabled = false;
        // The second UITouchScale shares the first one's click event, so a click that got through
        // the disabled Toggle would also raise clicks.
        toggled.AddComponent<UITouchScale>().onTouchClick = ts.onTouchClick;
        Engine.Frame();
        Engine.Tap(toggled);
        Assert.Equal(new[] { 2, 2, 2 }, new[] { downs, clicks, Count("Play button_common") });
        Near(Vector3.one, next.transform.localScale);
    }

    [Fact]
    public void MyAudioManagerRandomSounds()
    {
        // Adding MyAudioManager makes it AudioManager.Instance. A one-sound array is expected to
        // play nothing through either call. With two sounds and the seed fixed by GameTest, twenty
        // calls give twenty plays and hit both sounds.
        MyAudioManager audio = new GameObject("audio").AddComponent<MyAudioManager>();
        Assert.Same(audio, AudioManager.Instance);
        string[] one = { "UI/ding" }, two = { "UI/ding", "UI/magic" };
        int Played() { return Count("Play ding") + Count("Play magic"); }
        audio.playRandomSoundEffect(one);
        audio.playRandomSoundEffectOneByOne(one);
        Assert.Equal(0, Count("Play ding"));
        for (int i = 0; i < 20; i++) audio.playRandomSoundEffect(two);
        Assert.True(Played() == 20 && Count("Play ding") > 0 && Count("Play magic") > 0);
        // The second OneByOne call right after the first adds no play. 0.3 s later no
        // "randomSound" child is left under the manager, and the next call plays again.
        audio.playRandomSoundEffectOneByOne(two);
        audio.playRandomSoundEffectOneByOne(two);
        Assert.Equal(21, Played());
        Engine.Run(0.3f);
        Assert.Null(audio.transform.Find("randomSound"));
        audio.playRandomSoundEffectOneByOne(two);
        Assert.Equal(22, Played());
    }

    [Fact]
    public void ScrollViewItemParticle()
    {
        ScrollViewItem item = Child(Child(null, "Canvas"), "item").AddComponent<ScrollViewItem>();
        // setEnabled(false, true) locks the item. setEnabled(true) unlocks it without adding a
        // child; only with the second argument true does a playing Particle2DUGUI appear under it.
        item.setEnabled(false, true);
        Assert.False(item.isEnabled());
        item.setEnabled(true);
        Assert.True(item.isEnabled() && item.transform.childCount == 0);
        item.setEnabled(true, true);
        Assert.True(item.GetComponentInChildren<Particle2DUGUI>().isPlaying);
    }

    [Fact]
    public void BasePopManagerScaleInAndOut()
    {
        // content and closeBtn are set before the first frame, which plays the opening sound and
        // starts scaling content up. At 0.5 s the scale is still between 0.1 and 0.99.
        GameObject pop = Child(Child(null, "Canvas"), "pop"), close = Child(pop, "close");
        BasePopManager m = pop.AddComponent<BasePopManager>();
        m.content = Child(pop, "content").transform;
        m.closeBtn = close.AddComponent<Button>();
        Engine.Frame();
        Assert.True(Logged("Play pop_up_open"));
        Engine.Run(0.5f);
        Assert.InRange(m.content.localScale.x, 0.1f, 0.99f);
        // A tap during the opening is ignored. Once content is at full scale, a tap plays the
        // closing sound and disables the button. Content then shrinks, and the pop object is
        // destroyed between 0.5 s and 1.1 s later.
        Engine.Tap(close);
        Assert.False(Logged("pop_up_close"), "the close button is off while it opens");
        Engine.Run(0.6f);
        Near(Vector3.one, m.content.localScale);
        Engine.Tap(close);
        Assert.True(Logged("Play pop_up_close") && !m.closeBtn.enabled);
        Engine.Run(0.5f);
        Assert.True(pop != null && m.content.localScale.x < 0.9f);
        Engine.Run(0.6f);
        Assert.True(pop == null);
    }

    /// <summary>
    /// Builds an effect at world (2, 1, 3) under a holder at the origin. autoShow is off, so each
    /// case moves only on show(). disAppearAffterEffect is off, so the effect stays in place after
    /// showing.
    /// </summary>
    static UIEffect Fx(Dir dir, At at, float offset = 0)
    {
        UIEffect fx = Child(new GameObject("holder"), "fx", 2, 1, 3).AddComponent<UIEffect>();
        fx.appearDirection = dir; fx.targetType = at;
        fx.targetOffset = new Vector2(offset, offset);
        fx.autoShow = fx.disAppearAffterEffect = false;
        return fx;
    }

    [Fact]
    public void UIEffectAppearAndDisappear()
    {
        // Camera.main shows x -3.84..3.84 and y -5.68..5.68; the effect keeps its own z (3).
        var cases = new (UIEffect fx, Vector3 appear, Vector3 target)[] {
            (Fx(Dir.Left, At.CURRENT), new Vector3(1, 1, 3), new Vector3(2, 1, 3)),
            (Fx(Dir.Right, At.None), new Vector3(3, 1, 3), new Vector3(2, 1, 3)),
            (Fx(Dir.None, At.TOP_RIGHT, -1), new Vector3(2.84f, 4.68f, 3), new Vector3(2.84f, 4.68f, 3)),
            (Fx(Dir.Up, At.BOTTOM_LEFT), new Vector3(-3.84f, -4.68f, 3), new Vector3(-3.84f, -5.68f, 3)),
            (Fx(Dir.Center, At.RIGHT), new Vector3(0, 0, 3), new Vector3(3.84f, 0, 3)),
        };
        int shown = 0;
        Engine.Frame();
        foreach (var c in cases)
        {
            // Before show(), each effect waits at its appear point: one unit left of the target
            // for Left, one unit right for Right, one unit above for Up, the screen centre for
            // Center and the target itself for None. Worked: TOP_RIGHT with offset -1 gives (3.84
            // - 1, 5.68 - 1) = (2.84, 4.68).
            Near(c.appear, c.fx.transform.position);
            c.fx.OnShowEnd += () => shown++;
            c.fx.show();
        }
        // Within 0.6 s all five reach their targets and each raises OnShowEnd once.
        Engine.Run(0.6f);
        foreach (var c in cases) Near(c.target, c.fx.transform.position);
        Assert.Equal(5, shown);

        // DisAppearUI: back to the appear point (then it goes, its parent stays), on past the target after a
        // delay, nowhere (None), not at all (disabled).
        cases[0].fx.disAppearAffterEffect = true;
        GameObject holder = cases[0].fx.transform.parent.gameObject;
        cases[1].fx.disAppearType = UIEffect.DisAppearType.OppositeAppearPoint; cases[1].fx.disappearDelay = 0.5f;
        cases[3].fx.disAppearType = UIEffect.DisAppearType.None;
        cases[4].fx.enabled = false;
        Effect.DisAppearUI();
        // After 0.3 s the first effect is moving back toward x 1, while the delayed one still sits
        // at its target. Worked for the delayed one: its appear point 3 mirrored across its target
        // 2 gives 1, where it is found 0.8 s later. By then the first is destroyed and its holder
        // remains, and the None and disabled effects have not moved.
        Engine.Run(0.3f);
        Assert.True(cases[0].fx.transform.position.x < 1.9f);
        Near(cases[1].target, cases[1].fx.transform.position);
        Engine.Run(0.8f);
        Assert.True(cases[0].fx == null && holder != null);
        Near(1, 1, 3, cases[1].fx);
        foreach (int i in new[] { 3, 4 }) Near(cases[i].target, cases[i].fx.transform.position);
    }

    [Fact]
    public void ViewEffectSlidesFromAbove()
    {
        GameObject view = Child(Child(null, "Canvas"), "view");
        ViewEffect fx = view.AddComponent<ViewEffect>();
        fx.effectTarget = Child(view, "content").transform;
        fx.mask = Child(view, "mask").AddComponent<Image>();
        int shown = 0, left = 0;
        fx.OnShowEnd += () => shown++; fx.OnDisAppearEnd += () => left++;
        // Before show(), the target waits at (0, 9, 0) behind a clear mask. show() slides it to
        // the origin within a second and fades the mask to alpha 0.5.
        Engine.Run(1);
        Near(0, 9, 0, fx.effectTarget);
        Assert.Equal(0, fx.mask.color.a);
        fx.show();
        Engine.Run(1);
        Near(0, 0, 0, fx.effectTarget);
        Assert.Equal(0.5f, fx.mask.color.a, 3);
        // OnDisAppearEnd is raised during the DisAppearUI call itself, before any movement, so
        // both counts read 1 at once. The target then rises, and the view object is gone within
        // 0.6 s.
        Effect.DisAppearUI();
        Assert.Equal(new[] { 1, 1 }, new[] { shown, left });
        Engine.Run(0.3f);
        Assert.True(fx.effectTarget.position.y > 1);
        Engine.Run(0.3f);
        Assert.True(view == null);
    }

    [Fact]
    public void GameConfigsClear()
    {
        GameConfigs c = GameConfigs.Instance;
        Assert.Same(c, SingleTon<GameConfigs>.Instance);
        // Every key is changed first so that the resets show. clearMagicData puts the four
        // magicData values back to 1 and leaves the four andrinaData values at 2, until
        // clearAndrinaData resets those too.
        foreach (string k in c.magicData.Keys.ToList()) c.magicData[k] = 3;
        foreach (string k in c.andrinaData.Keys.ToList()) c.andrinaData[k] = 2;
        c.clearMagicData();
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 2 }, c.magicData.Values.Concat(c.andrinaData.Values));
        c.clearAndrinaData();
        Assert.Equal(new[] { 1, 1, 1, 1 }, c.andrinaData.Values);
    }
}
