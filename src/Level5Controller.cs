/*
 * Dresses a Spine character. Entering a collider with any item except "game" fills the second
 * scroll view with options, eight by default or five for the bag. Clicking an option records it in
 * GameConfigs.andrinaData, plays a random clip and marks the item done. The "game" item instead
 * shows the chosen bag closed and then open, and spawns a BagGame whose close callback decides
 * whether the item counts. bagIndex links the bag choice to the bag sprite and game textures. Five
 * done marks reveal the next button, and onNextClicked finishes the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Runtime.CompilerServices;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
using Spine.Unity;
using UnityEngine.UI;

public class Level5Controller : LevelController
{

	public SkeletonAnimation andrina;
	public Image bag;
	private Collider2D curCollider;
	/// <summary>
	/// Chosen bag, 1-based; selects the bag sprite and the game textures.
	/// </summary>
	private int bagIndex = 1;
	private int total;
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		SingleTon<GameConfigs>.Instance.clearAndrinaData();
	}
	protected override Sprite getSprite(int index)
	{
		Sprite sprite = null;
		if (index == 4)
		{
			// Item 4 shows the chosen bag, keyed by bagIndex as a string, e.g. bagIndex 3 gives
			// "3".
			sprite = ResManager.Instance.GetAsset("levels/level5/level5_use.xml", ResManager.AssetPath.StreamingAssets).sprites[string.Empty + bagIndex];
		}
		else
		{
			sprite = ResManager.Instance.GetAsset("levels/level5/level5_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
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
		if (choosName != "game")
		{
			// For example, "top" builds names top_5_1 to top_5_8 and loads sprites top_1 to top_8.
			int count = 8;
			if (choosName == "bag")
			{
				count = 5;
			}
			Sprite[] sprites = new Sprite[count];
			string[] names = new string[sprites.Length];
			for (int i = 0; i < sprites.Length; i++)
			{
				names[i] = choosName + "_5_" + (i + 1);
				sprites[i] = ResManager.Instance.GetAsset("levels/level5/level5_banner2.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName + "_" + (i + 1)];
			}
			scrollView2.setData(sprites, names);
			changeScrollView();
		}
		else
		{
			hideFirstScrollView();
			// Shows the closed bag, e.g. bagIndex 1 loads game/1_1.png, while OpenBag runs its
			// timed steps.
			ResManager.Instance.LoadTexture2DFromStreamingAsset("levels/level5/game/" + bagIndex + "_1.png", (tt) =>
			{
				Sprite sp = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
				bag.sprite = sp;
				bag.SetNativeSize();
				bag.enabled = true;
			}, true, true, null, true);
			StartCoroutine(OpenBag());
		}
	}
	/// <summary>
	/// After 0.8 s swaps to the _2 texture, then after another 0.8 s spawns the BagGame on the
	/// canvas with OnBagGameDone as its close callback.
	/// </summary>
	IEnumerator OpenBag()
	{
		yield return new WaitForSeconds(0.8f);
		ResManager.Instance.LoadTexture2DFromStreamingAsset("levels/level5/game/" + bagIndex + "_2.png", (tt) =>
		{
			Sprite sp = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
			bag.sprite = sp;
		}, true, true, null, true);
		yield return new WaitForSeconds(0.8f);
		BagGame game = Resources.Load<BagGame>("prefeb/BagGame");
		game = GameObject.Instantiate(game);
		game.transform.SetParent(canvas);
		game.transform.localScale = Vector3.one;
		game.closeAction = OnBagGameDone;
	}
	/// <summary>
	/// Reverses OpenBag: back to _1 after 0.8 s, then after 0.8 s more restores the scroll view and
	/// hides the bag.
	/// </summary>
	IEnumerator CloseBag()
	{
		yield return new WaitForSeconds(0.8f);
		ResManager.Instance.LoadTexture2DFromStreamingAsset("levels/level5/game/" + bagIndex + "_1.png", (tt) =>
		{
			Sprite sp = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
			bag.sprite = sp;
		}, true, true, null, true);
		yield return new WaitForSeconds(0.8f);
		showFirstScrollView();
		bag.enabled = false;
	}
	void OnBagGameDone(bool isDone)
	{
		// A finished game earns the done mark and plays the closing steps; otherwise the bag is
		// hidden at once with no credit.
		if (isDone)
		{
			addDone();
			StartCoroutine(CloseBag());
		}
		else
		{
			showFirstScrollView();
			bag.enabled = false;
		}
	}

	protected override void onSecondScrollViewClicked(int index, Vector3 nowPoint)
	{
		if (choosName != "game")
		{
			AudioManager.Instance.PlaySoundEffect("UI/magic", 1f, 0f, true);
			showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
			addDone();
			if (choosName == "bag")
			{
				// Changing bagIndex also changes the bag sprite and game textures used later.
				bagIndex = index + 1;
				SingleTon<GameConfigs>.Instance.andrinaData["bag"] = bagIndex;
			}
			else if (choosName == "top")
			{
				SingleTon<GameConfigs>.Instance.andrinaData["top"] = index + 1;
			}
			else if (choosName == "bottom")
			{
				SingleTon<GameConfigs>.Instance.andrinaData["bottom"] = index + 1;
			}
			else if (choosName == "cloak")
			{
				SingleTon<GameConfigs>.Instance.andrinaData["cloak"] = index + 1;
			}
			// Bottom choices draw from four clips, the others from three.
			if (choosName == "bottom")
			{
				playRandomSound(new string[] { "sounds/levels/level5/choose/1",
					"sounds/levels/level5/choose/2",
					"sounds/levels/level5/choose/3",
					"sounds/levels/level5/choose/4",});
			}
			else
			{
				playRandomSound(new string[] { "sounds/levels/level5/choose/1",
					"sounds/levels/level5/choose/2",
					"sounds/levels/level5/choose/3",});
			}
		}
	}
	protected override void OnLoadedComplete()
	{
		base.OnLoadedComplete();
	}
	public override void onNextClicked()
	{
		// Replaces the base behaviour: disables the map and next buttons, raises the level count,
		// rechecks map locks and posts OnSceneDone.
		mapBtn.enabled = false;
		setNextEnabled(false);
		AppConfigs.levelCount++;
		AppConfigs.judgeMapLock();
		SingleTon<NotificationCenter>.Instance.postNotificationEvent("OnSceneDone", null);
	}
	/// <summary>
	/// Same done-marking as level 4, except that five distinct marks reveal the next button instead
	/// of advancing.
	/// </summary>
	private void addDone()
	{
		Image bg = null;
		foreach (var item in scrollView1.getItems())
		{
			if (item.name == choosName)
			{
				bg = item.GetComponent<Image>();
			}
		}
		if (!bg.transform.Find("done"))
		{
			AudioManager.Instance.PlaySoundEffect("UI/ding", 1f, 0, true);
			GameObject obj = new GameObject();
			obj.name = "done";
			Image img = obj.AddComponent<Image>();
			Texture2D texture = Resources.Load<Texture2D>("levels/gougou");
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			img.sprite = sprite;
			img.SetNativeSize();
			img.transform.SetParent(bg.transform);
			img.transform.localScale = Vector3.one;
			img.transform.localPosition = new Vector2(30, -30);
			total++;
			if (total == 5)
			{
				setNextVisibled(true);
			}
		}
	}
}
