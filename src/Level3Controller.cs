/*
 * Runs a three-stage potion level. First, hammer hits on a drop target crack the ice through four
 * textures until it fades, and ChangeScene switches to the pot scene. Next, items dragged from the
 * first scroll view into the pot are ticked by addDone, and the fourth tick unlocks scroll item 4.
 * Repeated spoon strokes then stir the pot and replace item 4 with the medicine. Dropping the
 * medicine and then the spoon, through OnSpoonEnterRect, starts GameEnd, which shows the patient
 * scene, plays the potion animation and moves on through WakeUp. Each scene change happens behind
 * the shared slight overlay once it has faded to opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using System.IO;

public class Level3Controller : LevelController
{

    public SkeletonAnimation bottle;

    public SkeletonAnimation medicine;

    public SkeletonAnimation andrina;

    public UGUIDrag hammer;

    public UGUIDrag spoon;

    public SpriteRenderer ice;

    public SpriteRenderer ethan;

    public SpriteRenderer backGround;

    public SpriteRenderer grassIn;

    public SpriteRenderer coralIn;

    public SpriteRenderer fishIn;

    public SpriteRenderer medicineIn;

    public SpriteRenderer desk;

    public SpriteRenderer pot;

    public SpriteRenderer cover;

    public Image hand;

    public Image progress;

    public Image progressBar;

    public Image slight;

    /// <summary>
    /// Number of distinct items ticked by addDone; reaching 4 unlocks scroll item 4.
    /// </summary>
    int total;

    /// <summary>
    /// Stir strokes counted in the spoon branch of onSpriteEnterRect; 280 strokes finish stirring,
    /// and one ingredient is hidden every 70.
    /// </summary>
    int spoonIndex;

    /// <summary>
    /// Drop target from the latest onSpriteEnterRect call, removed later by the spoon and medicine
    /// steps.
    /// </summary>
    Collider2D curCollider;

    /// <summary>
    /// Starting local x of the progress image, which is the full-bar position that stirring scales
    /// toward 0.
    /// </summary>
    float posX;

    /// <summary>
    /// Suffix of the next ice texture to load; it starts at 2, and the hit that loads ice5 ends the
    /// ice stage.
    /// </summary>
    private int iceIndex = 2;

    /// <summary>
    /// GUID returned by PlayMusic for the looping stir music, kept so that music can be stopped.
    /// </summary>
    private string soundName = string.Empty;

    /// <summary>
    /// True when the next stroke must start the mix sound and the stir music; it is set back to
    /// true on drag end and when stirring completes.
    /// </summary>
    private bool isBGMFirst = true;

    /// <summary>
    /// Makes the hammer sound play only on the first hit.
    /// </summary>
    private bool isFirst = true;

    protected override void Start()
    {
        base.Start();
        // Read before any stroke moves the progress image, so it holds the full-bar position.
        posX = progress.transform.localPosition.x;
        Vector3 oldPosition = hand.transform.localPosition;
        // Starts a looping hint that moves the hand 300 units to the right.
        hand.transform.DOBlendableLocalMoveBy(new Vector3(300, 0, 0), 1).OnComplete(() =>
          {
              hand.transform.localPosition = oldPosition;
          }).SetLoops(-1);
    }

    protected override Sprite getSprite(int index)
    {
        Sprite sprite = null;
        // The medicine item is drawn with the sprite keyed pingzi, and every other item uses its
        // own name as the key. The base sprite is used when the lookup gives none. The index
        // argument is only passed on to the base.
        if (choosName == "medicine")
        {
            sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites["pingzi"];
        }
        else
        {
            sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
        }
        if (sprite)
        {
            return sprite;
        }
        return base.getSprite(index);
    }

    protected override void onSpriteEnterRect(Collider2D collider, Vector3 position)
    {
        curCollider = collider;
        // The lambdas below run after tweens finish, so the item name is captured here at entry
        // instead of reading choosName at that later time.
        string cName = choosName;
        if (choosName == "grass" || choosName == "coral" || choosName == "fish")
        {
            // Removing the target at once stops a second drop of the same item while its animation
            // plays.
            removeCollider(curCollider);
            AudioManager.Instance.PlaySoundEffect("UI/show");
            if (choosName == "grass")
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/grass");
            }
            else if (choosName == "coral")
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/coral");
            }
            else if (choosName == "fish")
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/fish");
            }
            // A temporary image spins once in 0.3 s above the pot at offset (-70, 100), then drops
            // 170 units in 0.4 s to end at (-70, -70). Only after that is the item ticked and its
            // sprite shown inside the pot.
            Image use = Resources.Load<Image>("prefeb/normalImage");
            use = GameObject.Instantiate(use);
            use.sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
            use.transform.SetParent(canvas);
            use.SetNativeSize();
            use.transform.localScale = Vector3.one;
            use.transform.localPosition = pot.transform.localPosition + new Vector3(-70, 100, 0);
            use.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f, RotateMode.LocalAxisAdd).OnComplete(() =>
            {
                use.transform.DOBlendableLocalMoveBy(new Vector3(0, -170, 0), 0.4f).OnComplete(() =>
                {
                    addDone(cName);
                    Destroy(use.gameObject);
                    if (cName == "grass")
                    {
                        grassIn.enabled = true;
                    }
                    else if (cName == "coral")
                    {
                        coralIn.enabled = true;
                    }
                    else if (cName == "fish")
                    {
                        fishIn.enabled = true;
                    }
                });
            });
        }
        else if (choosName == "water")
        {
            removeCollider(curCollider);
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/water");
            bottle.GetComponent<MeshRenderer>().enabled = true;
            bottle.timeScale = 1;
            // PourBottle plays out the pour and ticks water about 3 s later.
            StartCoroutine(PourBottle(cName));
        }
        else if (choosName == "spoon")
        {
            // The dragged spoon gets its own canvas with sorting order 20; it is added on the
            // first stroke and reused on later ones.
            Canvas sortCanvas = moveSprite.GetComponent<Canvas>();
            if (sortCanvas == null)
            {
                sortCanvas = moveSprite.gameObject.AddComponent<Canvas>();
                sortCanvas.overrideSorting = true;
                sortCanvas.sortingLayerName = "Default";
                sortCanvas.sortingOrder = 20;
            }
            if (progressBar.enabled == false)
            {
                progressBar.enabled = true;
            }
            spoonIndex++;
            // Each stroke moves the progress image from posX toward 0. After 70 strokes it sits at
            // 0.75 of posX, and after 280 it sits at 0.
            progress.transform.SetLocalPosX(posX * (1 - spoonIndex * 1f / 280));
            // The first stroke of each drag plays the mix sound and starts the looping stir music.
            if (isBGMFirst)
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/mix");
                isBGMFirst = false;
                soundName = AudioManager.Instance.PlayMusic("Tools/sponge");
            }
            // Because these are equality checks, each step fires once, at an exact count. Fish
            // hides at 70, grass at 140 and coral at 210. At 280 the cover and bar hide, the bar
            // resets, the music stops, the pot shows sprite 6 and scroll item 4 becomes the
            // medicine.
            int perBottle = 70;
            if (spoonIndex == perBottle)
            {
                fishIn.enabled = false;
            }
            else if (spoonIndex == perBottle * 2)
            {
                grassIn.enabled = false;
            }
            else if (spoonIndex == perBottle * 3)
            {
                coralIn.enabled = false;
            }
            else if (spoonIndex == perBottle * 4)
            {
                cover.enabled = false;
                progressBar.enabled = false;
                progress.transform.SetLocalPosX(posX);
                isBGMFirst = true;
                AudioManager.Instance.StopMusicByGUID(soundName);
                medicineIn.sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites["6"];
                destroyMoveSprite();
                Sprite banner1 = ResManager.Instance.GetAsset("levels/level3/level3_banner1.xml", ResManager.AssetPath.StreamingAssets).sprites["5_2"];
                scrollView1.setData(banner1, 4, "medicine");
                removeCollider(curCollider);
            }
        }
        else if (choosName == "medicine")
        {
            AudioManager.Instance.PlaySoundEffect("UI/show");
            hideFirstScrollView();
            // The medicine appears with its spoon slot hidden, and the drag spoon is switched on.
            // Beginning to drag the spoon hides the hint hand.
            medicine.GetComponent<MeshRenderer>().enabled = true;
            medicine.skeleton.FindSlot("spoon1").a = 0;
            spoon.GetComponent<Image>().enabled = true;
            spoon.enabled = true;
            spoon.OnBeginDragAction += (UGUIDrag arg1, UnityEngine.EventSystems.PointerEventData arg2) =>
            {
                if (hand.enabled == true)
                {
                    hand.enabled = false;
                }
            };
            // Old hand tweens are killed only if the hand was hidden. A new looping hint then
            // starts 100 units below the spoon.
            if (hand.enabled == false)
            {
                hand.transform.DOKill(false);
                hand.enabled = true;
            }
            hand.transform.localPosition = spoon.transform.localPosition + new Vector3(0, -100, 0);
            hand.transform.DOBlendableLocalMoveBy(new Vector3(250, 170, 0), 1).OnComplete(() =>
            {
                hand.transform.localPosition = spoon.transform.localPosition;
            }).SetLoops(-1);
        }
    }

    protected override void OnDragEnd()
    {
        base.OnDragEnd();
        // Releasing the spoon stops the stir music and sets isBGMFirst again, so the next drag
        // restarts both sounds.
        if (choosName == "spoon")
        {
            isBGMFirst = true;
            AudioManager.Instance.StopMusicByGUID(soundName);
        }
    }

    public void OnSpoonEnterRect()
    {
        // Hides the drag spoon and shows the spoon slot inside the medicine animation, which now
        // plays. Medicine is ticked before GameEnd starts.
        Indicators.Instance.removeIndicators();
        spoon.enabled = false;
        spoon.GetComponent<Image>().enabled = false;
        medicine.skeleton.FindSlot("spoon1").a = 1;
        medicine.timeScale = 1;
        removeCollider(curCollider);
        addDone("medicine");
        StartCoroutine(GameEnd());
    }

    IEnumerator GameEnd()
    {
        // After 0.3 s a pour sound plays. Two seconds later the finish sound plays and the spoon
        // slot hides, and two seconds after that slight fades in over 2 s.
        yield return new WaitForSeconds(0.3f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/add water");
        yield return new WaitForSeconds(2);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/finish");
        medicine.skeleton.FindSlot("spoon1").a = 0;
        yield return new WaitForSeconds(2);
        slight.DOFade(1, 2).OnComplete(() =>
        {
            // Behind the opaque overlay the pot scene is hidden and the patient scene is shown.
            // The overlay is then disabled rather than faded back.
            pot.enabled = false;
            medicineIn.enabled = false;
            desk.enabled = false;
            slight.enabled = false;

            backGround.enabled = true;
            ethan.enabled = true;
            medicine.transform.DOBlendableLocalMoveBy(new Vector3(-0.5f, 1.5f), 0.5f);
            // Once the 0.5 s moves finish, animation 2 plays once. When it completes, the medicine
            // object is destroyed, particles appear near ethan and WakeUp begins.
            andrina.transform.DOBlendableLocalMoveBy(new Vector3(10, 0, 0), 0.5f).OnComplete(() =>
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/add water");
                medicine.state.SetAnimation(0, "2", false).Complete +=
                    delegate (Spine.TrackEntry trackEntry)
                    {
                        Destroy(medicine.gameObject);
                        showUGUIParticle("prefeb/dressParticle", canvas, ethan.transform.localPosition + new Vector3(150, 170, 0));
                        StartCoroutine(WakeUp());
                    };
            });
        });
    }


    IEnumerator WakeUp()
    {
        // The awake sprite is set whenever the loader calls back. onNextClicked runs 4.5 s after
        // WakeUp starts, whether or not the sprite has arrived.
        yield return new WaitForSeconds(2.5f);
        ResManager.Instance.LoadTexture2DFromStreamingAsset("levels/level3/ethan2.png", (Texture2D tt) =>
        {
            Sprite s = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
            ethan.sprite = s;
        });
        yield return new WaitForSeconds(2);
        onNextClicked();
    }

    IEnumerator PourBottle(string cName)
    {
        // Gives the bottle animation 3 s, with the pour sound at 1 s. It then hides the bottle,
        // shows pot sprite 2 and ticks the item.
        yield return new WaitForSeconds(1);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/add water");
        yield return new WaitForSeconds(2);
        bottle.GetComponent<MeshRenderer>().enabled = false;
        medicineIn.sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites["2"];
        addDone(cName);
    }

    protected override bool FirstIsOnceTouch(int index)
    {
        // The spoon answers false so it is not handled as a once-touch item, which lets strokes
        // repeat; every other item keeps the base rule.
        if (choosName == "spoon")
        {
            return false;
        }
        return base.FirstIsOnceTouch(index);
    }

    protected override void OnLoadedComplete()
    {
        scrollViewPosition = scrollView1.transform.localPosition;
        // Item 4 starts disabled and greyed to half brightness until addDone counts four ticks.
        scrollView1.setItemEnabled(4, false);
        scrollView1.getItems()[4].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public void OnHammerEnterRect()
    {
        if (isFirst)
        {
            isFirst = false;
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/hummer");
        }
        if (hand.enabled == true)
        {
            hand.enabled = false;
        }
        // The draggable hammer and its trigger are switched off. A spawned copy, pivoted at its
        // bottom-right corner, swings at the hit spot instead.
        hammer.enabled = false;
        hammer.GetComponent<CollisionTriggerTool>().enabled = false;
        hammer.GetComponent<Image>().enabled = false;
        Image uHammer = Resources.Load<Image>("prefeb/normalImage");
        uHammer = GameObject.Instantiate(uHammer);
        uHammer.sprite = ResManager.Instance.GetAsset("levels/level3/level3_use.xml", ResManager.AssetPath.StreamingAssets).sprites["hammer"];
        uHammer.transform.SetParent(canvas);
        uHammer.SetNativeSize();
        uHammer.transform.localScale = Vector3.one;
        uHammer.rectTransform.pivot = new Vector2(1, 0);
        uHammer.transform.localPosition = hammer.GetComponent<CollisionTriggerTool>().currentCollider.transform.localPosition + new Vector3(30f, -1.38f);
        // Three swings of 50 degrees out and back, at 0.3 s each, take 1.8 s in total. The second
        // return also plays the ice sound.
        Sequence s = DOTween.Sequence();
        hammer.transform.localPosition = uHammer.transform.localPosition + new Vector3(-15, 40, 0);
        AudioManager.Instance.PlaySoundEffect("Tools/Common/select");
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 50), 0.3f));
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
        {
            AudioManager.Instance.PlaySoundEffect("Tools/Common/select");
        }));
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 50), 0.3f));
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
        {
            AudioManager.Instance.PlaySoundEffect("Tools/Common/select");
            AudioManager.Instance.PlaySoundEffect("Tools/ice");
        }));
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 50), 0.3f));
        s.Append(uHammer.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f));
        s.OnComplete(() =>
        {
            // The next ice texture loads asynchronously. When the stage just loaded is ice5, the
            // ice slides down one unit and fades over 2 s before ChangeScene; otherwise the hammer
            // is restored for another hit.
            ResManager.Instance.LoadTexture2DFromStreamingAsset("levels/level3/ice" + iceIndex + ".png", (Texture2D tt) =>
            {
                Sprite iceSprite = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
                ice.sprite = iceSprite;
            });
            if (iceIndex == 5)
            {
                ice.transform.DOBlendableLocalMoveBy(new Vector3(0, -1, 0), 2);
                ice.DOFade(0, 2).OnComplete(() =>
                {
                    StartCoroutine(ChangeScene());
                });
            }
            else
            {
                hand.enabled = true;
                hammer.enabled = true;
                hammer.BackPosition();
                hammer.GetComponent<CollisionTriggerTool>().enabled = true;
                hammer.GetComponent<Image>().enabled = true;
            }
            Destroy(uHammer.gameObject);
            // Incremented after the check, so the fourth hit, with iceIndex at 5, is the last.
            iceIndex++;
        });
        s.Play();
    }

    IEnumerator ChangeScene()
    {
        // After the freeze sound and a 4 s wait, slight fades in over 2 s. The pot scene then
        // replaces the ice scene, and slight is made transparent again so GameEnd can reuse it.
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level3/freeze");
        yield return new WaitForSeconds(4);
        slight.DOFade(1, 2).OnComplete(() =>
        {
            cover.enabled = true;
            backGround.enabled = false;
            ethan.enabled = false;
            slight.color = new Color(1, 1, 1, 0);
            backGround.enabled = false;
            pot.enabled = true;
            medicineIn.enabled = true;
            desk.enabled = true;
            showFirstScrollView();
        });
    }

    /// <summary>
    /// Ticks the scroll item whose name equals choosName by giving it a child named done that shows
    /// the levels/gougou sprite, and it expects such an item to exist. A repeated call for the same
    /// item does nothing, so total counts distinct items, and the fourth unlocks item 4.
    /// </summary>
    void addDone(string choosName)
    {
        Image done = null;
        foreach (var item in scrollView1.getItems())
        {
            if (item.name == choosName)
            {
                done = item.GetComponent<Image>();
            }
        }
        if (!done.transform.Find("done"))
        {
            AudioManager.Instance.PlaySoundEffect("UI/ding");
            GameObject doneGo = new GameObject();
            doneGo.name = "done";
            Image doneImage = doneGo.AddComponent<Image>();
            Texture2D t = Resources.Load<Texture2D>("levels/gougou");
            Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            doneImage.sprite = s;
            doneImage.SetNativeSize();
            doneImage.transform.SetParent(done.transform);
            doneImage.transform.localScale = Vector3.one;
            doneImage.transform.localPosition = new Vector2(30, -30);
            total++;
            if (total == 4)
            {
                scrollView1.setItemEnabled(4, true);
                scrollView1.getItems()[4].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
    }
}
