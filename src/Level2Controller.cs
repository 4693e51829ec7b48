/*
 * Runs a design level in which the player picks a stick shape, stick colour, crystal shape and
 * crystal colour, each from a second scroll view opened by a first-scroll-view item. All items
 * except index 0 start disabled. The first choice of each kind unlocks a fixed index: stick shape
 * unlocks 1, stick colour 2, crystal shape 3 and crystal colour 4. Each choice loads a matching
 * texture onto the stick or crystal image. Medicine saves the four indices into
 * GameConfigs.magicData, locks the items and plays a timed ending that raises
 * AppConfigs.levelCount and posts OnSceneDone.
 */
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using ActionKit;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
public class Level2Controller : LevelController
{
	public Image stick;

	public Image crystal;

	public SkeletonAnimation bottle;

	/// <summary>
	/// Chosen indices are 1-based, and 0 means nothing chosen yet; the unlock checks test for that
	/// 0.
	/// </summary>
	private int stickIndex;

	private int crystalIndex;

	private int stickColorIndex;

	private int crystalColorIndex;

	/// <summary>
	/// Item names that choosName takes for the four choices.
	/// </summary>
	private string stick_sharpe = "sSharpe";

	private string stick_color = "sColor";

	private string crystal_sharpe = "cSharpe";

	private string crystal_color = "cColor";

	public Level2Controller(){
		stickIndex = 0;

		crystalIndex = 0;

		stickColorIndex = 0;

		crystalColorIndex = 0;

	}

	protected override void Start ()
	{
		base.Start ();

		// Clears magicData before the medicine step writes the new choices.
		GameConfigs.Instance.clearMagicData ();

	}

 	protected override void OnLoadedComplete ()
	{
		base.OnLoadedComplete ();

		// Every item except index 0 is disabled and greyed until a choice unlocks it.
		for (int i = 0; i < scrollView1.getItems ().Count; i++) {
			if (i > 0) {
				scrollView1.setItemEnabled (i, false, true);
				scrollView1.getItems () [i].GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 1);
			}
		}
	}

	/// <summary>
	/// Timed ending: after 1 s the scroll view hides and the bottle moves, then slows its
	/// animation. 2.5 s later come the water sound and particle, and 4 s after that the bottle
	/// shifts; when that finishes, the level count rises, the map locks are judged and change runs.
	/// </summary>
	private IEnumerator CloseContent()
	{
		
		yield return new WaitForSeconds (1);
		hideFirstScrollView ();
		bottle.gameObject.transform.DOLocalMoveX (0.12f, 1).OnComplete (delegate {
			bottle.timeScale = 0.3f;
		});
		yield return new WaitForSeconds (2.5f);
		AudioManager.Instance.PlaySoundEffect ("sounds/levels/level3/add water", 1,0,true);
		showUGUIParticle ("prefeb/dressParticle", canvas, crystal.transform.localPosition+new Vector3(20,-150));
		yield return new WaitForSeconds (4);
		AudioManager.Instance.PlaySoundEffect ("sounds/levels/level2/choose/water", 1,0,true);
		bottle.gameObject.transform.DOBlendableLocalMoveBy (new Vector3 (10, 0, 0), 1).OnComplete (delegate {

			AppConfigs.levelCount++;

			AppConfigs.judgeMapLock();

			hideSecondScrollView ();
			StartCoroutine (change ());
		});
	}

	/// <summary>
	/// Shows the finish particle and sound, then posts OnSceneDone 2 s later.
	/// </summary>
	private IEnumerator change()
	{
		yield return new WaitForSeconds (0.5f);
		showUnityParticle ("prefeb/particles_finishlevel", canvas, new Vector3(0, -561, 1));
		AudioManager.Instance.PlaySoundEffect ("UI/magic", 1,0,true);
		yield return new WaitForSeconds (2);
		SingleTon<NotificationCenter>.Instance.postNotificationEvent ("OnSceneDone", null);
	}

	/// <summary>
	/// Both stick items drag the stick sprite and both crystal items drag the crystal sprite; other
	/// items use their own name.
	/// </summary>
	protected override Sprite getSprite (int index)
	{
		

		Sprite sprite = null;
		if (choosName == stick_color || choosName == stick_sharpe)
		{
			sprite = ResManager.Instance.GetAsset ("levels/level2/level2_use.xml", ResManager.AssetPath.StreamingAssets).sprites ["stick"];
		} else if (choosName == crystal_color || choosName == crystal_sharpe)
		{
			sprite = ResManager.Instance.GetAsset ("levels/level2/level2_use.xml", ResManager.AssetPath.StreamingAssets).sprites ["crystal"];
		} else
		{
			sprite = ResManager.Instance.GetAsset ("levels/level2/level2_use.xml", ResManager.AssetPath.StreamingAssets).sprites [choosName];
		}
		return sprite;
	}

	protected override void onSpriteEnterRect (UnityEngine.Collider2D collider,UnityEngine.Vector3 position){
		base.onSpriteEnterRect (collider, position);

		if (choosName == "medicine")
		{
			GameConfigs.Instance.magicData ["stickSharpe"] = stickIndex;
			GameConfigs.Instance.magicData ["stickColor"] = stickColorIndex;
			GameConfigs.Instance.magicData ["crystalSharpe"] = crystalIndex;
			GameConfigs.Instance.magicData ["crystalColor"] = crystalColorIndex;


			foreach (var item in scrollView1.getItems ()) {
				item.setEnabled (false, false);
			}
			bottle.gameObject.GetComponent<MeshRenderer> ().enabled = true;

			StartCoroutine (CloseContent ());
		} else
		{
			// Builds five thumbnails for the second scroll view. Shape items use choosName_1 to _5
			// with labels choosName_2_1 to _5. Colour items insert the current shape index; for
			// example, stickIndex 3 gives sColor_3_1 to sColor_3_5 for both names and labels.
			Sprite[] sprites = new Sprite[5];
			string[] strs = new string[sprites.Length];
			for (int i = 0; i < sprites.Length; i++) {
				string name = choosName+"_"+(i+1);
				strs[i] = choosName+"_2_"+(i+1);
				if (choosName == stick_color)
				{
					name = choosName + "_" + stickIndex+"_" +(i+1);
					strs [i] = choosName + "_" + stickIndex + "_" + (i + 1);
				}else if (choosName == crystal_color)
				{
					name = choosName + "_" + crystalIndex+"_"+(i+1);
					strs [i] = choosName + "_" + crystalIndex +"_" + (i + 1);
				}
				print (name);
				sprites [i] = ResManager.Instance.GetAsset ("levels/level2/level2_banner2.xml", ResManager.AssetPath.StreamingAssets).sprites [name];

			}
			scrollView2.setData (sprites,strs);
			changeScrollView ();
		}


	}

	protected override void onSecondScrollViewClicked (int index, Vector3 nowPoint)
	{
		
		base.onSecondScrollViewClicked (index, nowPoint);

		string resName = string.Empty;
		if (choosName == crystal_sharpe) {
			playRandomSound (new string[]{ "sounds/levels/level2/choose/2" });
			if (crystalIndex == 0) {
				scrollView1.setItemEnabled (3, true, true);
				scrollView1.getItems () [3].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			}
			// Changing the shape resets a chosen colour to 1, matching the _1 texture loaded for
			// the new shape.
			if (crystalColorIndex != 0) {
				crystalColorIndex = 1;
			}
			// Scroll index 0 maps to shape 1.
			crystalIndex = index + 1;

			resName = "crystal/" + crystalIndex + "_1";
		} else if (choosName == stick_sharpe) {
			playRandomSound (new string[]{ "sounds/levels/level2/choose/1" });
			if (stickIndex == 0) {
				scrollView1.setItemEnabled (1, true, true);
				scrollView1.getItems () [1].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			}
			if (stickColorIndex != 0) {
				stickColorIndex = 1;
			}
			stickIndex = index + 1;
			resName = "stick/" + stickIndex + "_1";
		} else if (choosName == crystal_color) {
			playRandomSound (new string[]{ "sounds/levels/level2/choose/4" });
			if (crystalColorIndex == 0) {
				scrollView1.setItemEnabled (4, true, true);
				scrollView1.getItems () [4].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			}
			crystalColorIndex = index + 1;
			// The texture name is the shape index followed by the colour; crystalIndex 2 with
			// index 3 gives crystal/2_4.
			resName = "crystal/" + crystalIndex + "_" + (index + 1);
		} else if (choosName == stick_color) {
			playRandomSound (new string[]{ "sounds/levels/level2/choose/3" });
			if (stickColorIndex == 0) {
				scrollView1.setItemEnabled (2, true, true);
				scrollView1.getItems () [2].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			}
			stickColorIndex = index + 1;
			resName = "stick/" + stickIndex + "_" + (index + 1);
		}

		// Loads the texture from streaming assets and puts it on the crystal or the stick image,
		// chosen by choosName.
		ResManager.Instance.LoadTexture2DFromStreamingAsset ("levels/level2/" + resName + ".png", (tt) => {
			Sprite sprite = Sprite.Create (tt, new Rect (0, 0, tt.width, tt.height), new Vector2 (0.5f, 0.5f));
			if (choosName == crystal_color || choosName == crystal_sharpe)
			{
				crystal.sprite = sprite;
				crystal.SetNativeSize ();

				// The crystal is placed again after SetNativeSize changes its size.
				crystal.transform.localPosition = new Vector3 (-37, 191);
				showUGUIParticle ("prefeb/smallParticle", canvas, crystal.transform.localPosition);


			} else if (choosName == stick_sharpe || choosName == stick_color)
			{
				stick.sprite = sprite;
				stick.SetNativeSize ();
				showUGUIParticle ("prefeb/smallParticle", canvas, stick.transform.localPosition);
			}
		},true,true,null,true);
	}

}
