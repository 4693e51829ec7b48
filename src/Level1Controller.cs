/*
 * Runs a level in which tools dragged from the first scroll view act on colliders over a Spine
 * character, and onSpriteEnterRect picks the behaviour by choosName. Cleanser, puff and comb work
 * over many contacts and keep the GUID of a looping sound in soundPath. Fish removes each collider
 * it lands on, while pearl opens a mini game. The cleanser has two phases: it adds bubbles until
 * 70 exist, then its slot becomes a shower (cleanserIndex 2) that removes them one by one. Each
 * finished tool calls addDone, which marks its item and counts toward total, and the fifth mark
 * calls setNextVisibled(true).
 */
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using ActionKit;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
public class Level1Controller : LevelController {
	

	/// <summary>
	/// Collider last touched by the drag sprite; the completion steps use it for the particle
	/// position and for removeCollider.
	/// </summary>
	private Collider2D curCollider;

	/// <summary>
	/// Number of items given a done mark by addDone; reaching 5 reveals the next control.
	/// </summary>
	private int total;

	/// <summary>
	/// Counts cleanser contacts; only every third contact adds or removes a bubble, so 9 contacts
	/// touch 3 bubbles.
	/// </summary>
	private int bubbleIndex;

	/// <summary>
	/// Comb contacts; the hair attachments swap at 100 and the comb finishes at 200.
	/// </summary>
	private int hairIndex;

	/// <summary>
	/// Resting local x of the progress image, read in Start; every progress position is computed
	/// from it, and it is restored when a tool finishes.
	/// </summary>
	private float posX;

	/// <summary>
	/// True once the first scroll view has been hidden during the current cleanser drag; OnDragEnd
	/// clears it.
	/// </summary>
	private bool isEnter;

	/// <summary>
	/// Next fish to place, from 1 to 3; it selects the fish sprite, its offset and the next banner
	/// sprite.
	/// </summary>
	private int fishIndex =1;

	/// <summary>
	/// Starts at 1 and rises as FishSpa removes each placed fish; at 4, three fish have finished
	/// and the fish item is marked done.
	/// </summary>
	private int useFishIndex = 1;

	/// <summary>
	/// 1 while the cleanser adds bubbles, 2 once 70 bubbles exist and the item acts as a shower
	/// that removes them.
	/// </summary>
	private int cleanserIndex = 1;

	/// <summary>
	/// Guards the one-time lock of the scroll view on the first cleanser contact.
	/// </summary>
	private bool isFirst  = true;

	/// <summary>
	/// Items already disabled when the cleanser lock began, so that lifting the lock disables them
	/// again instead of enabling them.
	/// </summary>
	private List<ScrollViewItem> cantUse = new List<ScrollViewItem> ();

	public SkeletonAnimation andrina;

	public Image progress;

	public Image progressBar;

	/// <summary>
	/// Live bubble transforms, capped at 70; removal takes from the end of the list.
	/// </summary>
	List<Transform> m_Bubbles = new List<Transform>();

	protected override void Start ()
	{
		base.Start ();
		// Items can only be dragged, not clicked or scrolled.
		scrollView1.canDrag = true;
		scrollView1.canClick = false;
		scrollView1.canScroll = false;
		posX = this.progress.transform.localPosition.x;
	
	}

	/// <summary>
	/// Picks the drag sprite for the chosen item: fish uses its numbered sprite, and cleanser
	/// switches to the shower sprite in phase 2. For cleanser it also starts a looping sound and
	/// keeps its GUID in soundPath, so OnDragEnd and the completion steps can stop it. A null
	/// sprite falls back to the base result.
	/// </summary>
	protected override Sprite getSprite (int index)
	{
		Sprite sprite = null;
		if (choosName == "fish")
		{
			sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites [choosName+fishIndex];
		}
		else if (choosName == "cleanser")
		{
			if (cleanserIndex == 1) {
				sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites [choosName];
				soundPath =  AudioManager.Instance.PlayMusic ("sounds/levels/level1/bubble", 1, true, false, true);
			} else
			{
				sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites ["shower"];
				soundPath = AudioManager.Instance.PlayMusic ("Tools/showerhead_use", 0.5f, true, false, true);
			}
				
		}
		else
		{
			sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites [choosName];
		}
		if (sprite) {
			return sprite;
		}
		return base.getSprite (index);
	}

	/// <summary>
	/// For the continuous tools, ending a drag stops the looping sound and re-arms isSoundFirst;
	/// cleanser also shows the first scroll view again after onSpriteEnterRect hid it.
	/// </summary>
	protected override void OnDragEnd ()
	{
		base.OnDragEnd ();
		if (choosName == "cleanser" || choosName == "puff" || choosName == "comb")
		{
			if (choosName == "cleanser")
			{
				showFirstScrollView ();
				isEnter = false;
			}
			isSoundFirst = true;
			AudioManager.Instance.StopMusicByGUID(soundPath);
		}

	}

	/// <summary>
	/// In the shower phase, moves the drag sprite's hit test onto a child image at (-87, 318) with
	/// a circle trigger of radius 1, offsets the drag by -230 on y and adds a water particle.
	/// </summary>
	protected override void  FirstItemArea ()
	{
		if (choosName == "cleanser" && cleanserIndex == 2)
		{
			Image image = Resources.Load<Image> ("prefeb/normalImage");
			image = Instantiate<Image> (image);
			image.transform.SetParent (moveSprite.transform);
			image.transform.localScale = Vector3.one;
			image.transform.localPosition = new Vector3 (-87, 318);
			moveSprite.triggerType = UGUIDrag.TriggerType.Circle;
			moveSprite.triggerPos = image.transform;
			moveSprite.triggerRadius = 1;
			moveSprite.dragOffset = new Vector2 (0, -230);
			showUnityParticle("prefeb/water",moveSprite.transform,new Vector3(-120,300));
		}
	}

	/// <summary>
	/// Lets puff and comb start their looping sound only on the first contact of a drag.
	/// </summary>
	private bool isSoundFirst  = true;

	private string soundPath = string.Empty;

	/// <summary>
	/// Called on each contact of the drag sprite with a collider.
	/// </summary>
	protected override void onSpriteEnterRect (UnityEngine.Collider2D collider,UnityEngine.Vector3 position){
		curCollider = collider;
		if (choosName == "cleanser")
		{
			
			if (!isEnter)
			{
				hideFirstScrollView ();
				isEnter = true;

			}
			// First cleanser contact only: disables every enabled item, records those already
			// disabled, and leaves only slot 1 enabled.
			if (cleanserIndex == 1 && isFirst)
			{
				AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/cleanser", 1,0,true);
				isFirst = false;
				foreach (ScrollViewItem item in scrollView1.getItems ()) {
					if (!item.isEnabled ()) {
						cantUse.Add (item);
					} else {
						item.setEnabled (false, true);
					}
				}	
				scrollView1.setItemEnabled (1, true, true);
				
			}
			bubbleIndex++;
			// With cleanserIndex 1 this adds a bubble at the contact point; with 2 it removes the
			// newest one.
			if (bubbleIndex % 3 == 0)
			{
				if (cleanserIndex == 1)
				{
					AddBubble (position, GameObject.Find ("GameLayer/bubbleLayer").transform);
				} else if (cleanserIndex == 2)
				{
					RemoveBubble (position, 5);
				}
			}

		} else if (choosName == "pearl")
		{
			// Each pearl contact opens a PearlGame under the canvas, and OnPearlGameDone receives
			// its result.
			AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/pdrag", 1,0,true);
			hideFirstScrollView ();
			PearlGame pearlGame = Resources.Load<PearlGame> ("prefeb/PearlGame");
			pearlGame = Instantiate<PearlGame> (pearlGame);
			pearlGame.transform.SetParent (canvas);
			pearlGame.transform.localScale = Vector3.one;
			pearlGame.closeAction = OnPearlGameDone;

		} else if (choosName == "puff")
		{
			if (isSoundFirst)
			{
				isSoundFirst = false;
				soundPath =  AudioManager.Instance.PlayMusic ("Tools/swab", 1, true, false, true);
			}
			if (!progressBar.enabled) {
				progressBar.enabled = true;
			}

			// The bar follows the slot alpha, with x = posX * alpha. At alpha 1 it sits at posX
			// and moves toward 0 as alpha drops 0.005 per contact; starting from 1, about 200
			// contacts reach the 0.001 threshold.
			progress.transform.SetLocalPosX (posX * andrina.skeleton.FindSlot("red").a);

			andrina.skeleton.FindSlot("red").a -= 0.005f;

			if (andrina.skeleton.FindSlot("red").a <= 0.001f) {
				progressBar.enabled = false;
				progress.transform.SetLocalPosX (posX);
				isSoundFirst = true;
				AudioManager.Instance.StopMusicByGUID(soundPath);
				AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/puff", 1,0,true);
				// Alpha is set to exactly 0 because the repeated decrements can stop just above
				// it.
				andrina.skeleton.FindSlot ("red").a = 0;
				destroyMoveSprite ();
				AudioManager.Instance.PlaySoundEffect ("UI/magic", 1,0,true);
				showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
				removeCollider (curCollider);
				addDone ();
			}
		} else if (choosName == "comb")
		{
			
			if (isSoundFirst)
			{
				isSoundFirst = false;
				soundPath =  AudioManager.Instance.PlayMusic ("Tools/Brushing Hair", 1, true, false, true);
			}
			if (!progressBar.enabled) {
				progressBar.enabled = true;
			}
			hairIndex++;
			// Bar x = posX * (1 - hairIndex/200); at hairIndex 100 it is half of posX.
			progress.transform.SetLocalPosX (posX *(1- hairIndex*1f/200));

			if (hairIndex % 100 == 0)
			{
				
				// The hair attachments switch to texture set 1 at hairIndex 100 and to set 2 at
				// 200.
				CreateAttachmentByTexture (andrina.skeleton.FindSlot("hair_2"), "levels/level1/hair/2_"+hairIndex/100);
				CreateAttachmentByTexture (andrina.skeleton.FindSlot("hair_1"), "levels/level1/hair/1_"+hairIndex/100);

				if (hairIndex / 100 == 2)
				{
					progressBar.enabled = false;
					progress.transform.SetLocalPosX (posX);
					isSoundFirst = true;
					AudioManager.Instance.StopMusicByGUID(soundPath);
					AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/comb", 1,0,true);
					destroyMoveSprite ();
					AudioManager.Instance.PlaySoundEffect ("UI/magic", 1,0,true);
					showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
					removeCollider(curCollider);
					addDone ();
				}

			}
		} else if (choosName == "fish")
		{
			

			Image fish = Resources.Load<Image> ("prefeb/normalImage");
			fish = Instantiate<Image> (fish);
			fish.sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites [choosName+fishIndex];
			fish.transform.SetParent (GameObject.Find("Canvas/fishLayer").transform);
			fish.transform.localScale = Vector3.one;

			// Offers the next fish sprite in slot 2 until the third fish has been placed.
			if (fishIndex < 3) {
				Sprite spriteNext = ResManager.Instance.GetAsset ("levels/level1/level1_banner1.xml", ResManager.AssetPath.StreamingAssets).sprites ["fish" + (fishIndex + 1)];
				scrollView1.setData (spriteNext, 2, string.Empty);
			}

			// Fish 1 and 3 sit to the right of the collider, fish 2 to the left.
			if (fishIndex == 1 || fishIndex == 3)
			{
				if (fishIndex == 1)
				{
					AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/fish", 1,0,true);
				}
				fish.transform.position = curCollider.transform.position + new Vector3 (0.6f, 0.1f, 0);
			}else if (fishIndex == 2)
			{
				fish.transform.position = curCollider.transform.position + new Vector3 (-0.6f, 0.1f, 0);
			}
				
			fish.SetNativeSize ();

			// Copy of fishIndex for the closures below, because fishIndex is incremented before
			// they run.
			int tmpIndex = fishIndex;
			Sequence tweener =  DOTween.Sequence();
			tweener.Append (fish.transform.DOBlendableLocalMoveBy (new Vector3(10, 0, 0), 0.2f).OnComplete (delegate {
				fish.sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites ["fish"+tmpIndex+"_1"];
			}));
			tweener.Append (fish.transform.DOBlendableLocalMoveBy (new Vector3(-10, 0,0), 0.2f).OnComplete(delegate {
				fish.sprite = ResManager.Instance.GetAsset ("levels/level1/level1_use.xml", ResManager.AssetPath.StreamingAssets).sprites ["fish"+tmpIndex];
			}));
			// Loops the wiggle forever, swapping between the fish sprite and its _1 variant at
			// each half.
			tweener.SetLoops (-1);
			tweener.Play ();

			fishIndex++;

			// The index is read before removeCollider so that FishSpa can clear the matching zw_
			// slot.
			int cIndex = SingleTon<CollisionManager>.Instance.getColliderIndex (curCollider);
			StartCoroutine(FishSpa(fish, cIndex));

			removeCollider (curCollider);
		}
	}


	/// <summary>
	/// Bubble fill fraction: 35 bubbles give 0.5 and 70 give 1.
	/// </summary>
	public float getProgress{
		get
		{
			return m_Bubbles.Count*1.0f/70;
		}
	}

	public List<Transform> bubbles{
		get{
			return m_Bubbles;
		}
	}

	/// <summary>
	/// Destroys the newest bubble and moves the bar to posX + |posX| * (1 - getProgress), computed
	/// before removal; for example, posX -300 with 35 bubbles gives -150. A call with no bubbles
	/// left finishes the cleanser: it stops the sound, marks the item done, removes the collider,
	/// re-enables all items, disables again those in cantUse, and disables slot 1.
	/// </summary>
	private void RemoveBubble(Vector3 pos,float radius)
	{
		if (m_Bubbles.Count > 0)
		{

			if (!progressBar.enabled)
			{
				progressBar.enabled = true;
			}
			progress.transform.SetLocalPosX (posX+Mathf.Abs(posX)*(1-getProgress));


			DestroyImmediate (bubbles [bubbles.Count - 1].gameObject);
			bubbles.RemoveAt (bubbles.Count - 1);
		} else
		{


			AudioManager.Instance.StopMusicByGUID(soundPath);
			AudioManager.Instance.PlaySoundEffect ("UI/magic",1,0,true);
			showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
			progress.transform.SetLocalPosX (posX);
			progressBar.enabled = false;
			destroyMoveSprite ();
			addDone ();
			removeCollider (curCollider);
			foreach (ScrollViewItem item in scrollView1.getItems ()) {
				item.setEnabled (true, false);
			}
			foreach (ScrollViewItem item in cantUse) {
				item.setEnabled (false, false);
			}	
			scrollView1.setItemEnabled (1, false, true);
		}
	}

	/// <summary>
	/// Slot 1 starts disabled and greyed; OnPearlGameDone restores it.
	/// </summary>
	protected override void OnLoadedComplete ()
	{
		base.OnLoadedComplete ();
		scrollView1.setItemEnabled (1, false, true);
		scrollView1.getItems () [1].GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 1);
	}

	/// <summary>
	/// Choosing from the second scroll view completes the current item at once.
	/// </summary>
	protected override void onSecondScrollViewClicked (int index, Vector3 nowPoint)
	{
		base.onSecondScrollViewClicked (index, nowPoint);
		addDone ();
		showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
		AudioManager.Instance.PlaySoundEffect ("UI/magic",1,0,true);
	}

	/// <summary>
	/// Finds the first scroll view item named name, or choosName when name is empty; if several
	/// match, the last one wins. The done child works as a marker, so a repeated call neither plays
	/// the ding nor raises total again.
	/// </summary>
	private void addDone(string name = "")
	{


		Image dragger = null;
		if (name != string.Empty) {
			foreach (var item in scrollView1.getItems()) {
				if (item.name == name) {
					dragger = item.GetComponent <Image> ();
				}
			}
		} else {
			foreach (var item in scrollView1.getItems()) {
				if (item.name == choosName) {
					dragger = item.GetComponent <Image> ();
				}
			}
		}


		if (!dragger.transform.Find ("done")) {
			AudioManager.Instance.PlaySoundEffect ("UI/ding",1,0,true);
			GameObject obj = new GameObject ();
			obj.name = "done";
			Image img = obj.AddComponent<Image> ();
			Texture2D tex = Resources.Load<Texture2D> ("levels/gougou");
			Sprite sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
			img.sprite = sprite;
			img.SetNativeSize ();
			img.transform.SetParent (dragger.transform);
			img.transform.localScale = Vector3.one;
			img.transform.localPosition = new Vector2 (30, -30);
			total++;
			if (total == 5) {
				setNextVisibled (true);
			}

		}
	}


	/// <summary>
	/// Keeps a placed fish for 3 seconds, playing the kiss sound after 1, then removes it, counts
	/// it, and hides the character slot zw_ followed by the collider index.
	/// </summary>
	private IEnumerator FishSpa(Image fish, int index)
	{

		yield return new WaitForSeconds (1);
		AudioManager.Instance.PlaySoundEffect ("sounds/levels/level1/kiss", 1,0,true);
		yield return new WaitForSeconds (2);
		showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, fish.transform.localPosition);
		Destroy (fish.gameObject);
		useFishIndex++;
		if (useFishIndex == 4)
		{
			addDone ("fish");
		}
		andrina.skeleton.FindSlot ("zw_" + index).a = 0;
	}

	/// <summary>
	/// The three tools whose effect builds over repeated contacts return false; every other item
	/// uses the base rule.
	/// </summary>
	protected override bool FirstIsOnceTouch (int index)
	{
		if (choosName == "cleanser" || choosName == "puff" || choosName == "comb")
		{
			return false;
		}
		return base.FirstIsOnceTouch (index);
	}

	/// <summary>
	/// Always shows the first scroll view again. Only a finished game marks the item done, unlocks
	/// and whitens slot 1 and removes the collider, so after a failed game the collider stays for
	/// another try.
	/// </summary>
	private void OnPearlGameDone(bool isDone){
		showFirstScrollView ();

		if (isDone) {
			addDone();
			scrollView1.setItemEnabled(1,true,true);
			scrollView1.getItems ()[1].GetComponent<Image> ().color = new Color (1, 1, 1, 1);
			AudioManager.Instance.PlaySoundEffect ("UI/magic", 1,0,true);
			showUGUIParticle ("prefeb/smallParticle", GameObject.Find ("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
			removeCollider (curCollider);
		}
	}

	/// <summary>
	/// Does nothing once 70 bubbles exist. The bar uses getProgress before the new bubble is added,
	/// so it lags by one bubble. Each bubble scales to 0.5–0.6 of the prefab scale over 0.25 s and
	/// is placed at z 0. The 70th bubble ends phase 1: the bar resets, slot 1 becomes the shower,
	/// the dark slot is cleared and cleanserIndex becomes 2.
	/// </summary>
	private void AddBubble(Vector3 worldPos,Transform parent)
	{
		

		if (m_Bubbles.Count >= 70)
		{
			
			return;
		}

		if (!progressBar.enabled)
		{
			progressBar.enabled = true;
		}
		Transform pre = Resources.Load<Transform> ("prefeb/MakeBubble");
		Transform tran = Instantiate<Transform>(pre);
		tran.SetParent (parent);
		Vector3 size =  pre.localScale*UnityEngine.Random.Range(0.5f, 0.6f);
		tran.DOScale (size, 0.25f);
		tran.position = worldPos;
		tran.position = new Vector3(tran.position.x,tran.position.y,0);
		progress.transform.SetLocalPosX (posX+Mathf.Abs(posX)*getProgress );
		m_Bubbles.Add (tran);

		if (m_Bubbles.Count >= 70)
		{
			progress.transform.SetLocalPosX (posX);
			progressBar.enabled = false;
			Sprite sprite = ResManager.Instance.GetAsset ("levels/level1/level1_banner1.xml", ResManager.AssetPath.StreamingAssets).sprites ["shower"];
			scrollView1.setData (sprite, 1, string.Empty);
			andrina.skeleton.FindSlot ("dark").a = 0;
			AudioManager.Instance.StopMusicByGUID (soundPath);
			destroyMoveSprite ();
			cleanserIndex = 2;
		}

	}

}
