/*
 * Runs a grooming level on a Spine character, where the player drags tools from the first scroll
 * view onto colliders. The towel fades a face-ice slot, the comb swaps hair attachments in two
 * stages, the sponge fades three dirt slots, the tweezers carry three ice pieces to a sliding
 * plate, and seaweed is placed and later dragged off. onSpriteEnterRect branches on choosName and
 * updates slot alpha and a progress marker. Each finished tool goes through addDone, whose fifth
 * distinct mark calls onNextClicked. isSoundFirst and soundPath pair a looping tool sound with the
 * stop that follows it. isHave, iceIndex and iceCount track the tweezers' carry cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Runtime.CompilerServices;
using System.Linq;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
using Spine.Unity;
using UnityEngine.UI;

public class Level4Controller : LevelController
{

	public SkeletonAnimation ethan;
	public Collider2D icePlate;
	public Image iceInPlate;
	/// <summary>
	/// Plate that slides horizontally around oldPosition as seaweed is picked up and delivered.
	/// </summary>
	public Transform seaweedPlate;
	/// <summary>
	/// Marker whose local x is scaled from posX toward zero as towel or comb progress builds.
	/// </summary>
	public Image progress;
	public Image progressBar;
	/// <summary>
	/// Bobbing hint images, one per seaweed, sharing the seaweed index.
	/// </summary>
	public Image[] hands;
	/// <summary>
	/// Handlers parse each drag's name as an integer and subtract one, so names must be 1 to 3 to
	/// index the three-slot arrays.
	/// </summary>
	public UGUIDrag[] seaWeeds;

	/// <summary>
	/// Cleared when a tool's looping sound starts and set again when it stops, so the loop starts
	/// once per drag.
	/// </summary>
	private bool isSoundFirst = true;
	/// <summary>
	/// Handle returned by PlayMusic, needed to stop that same looping sound.
	/// </summary>
	private string soundPath = string.Empty;
	private float posX;
	private Spine.Slot hair;
	private Spine.Slot hairBack;
	private Spine.Slot faceIce;
	private Spine.Slot[] dirties;
	private Spine.Slot[] ices;
	private Spine.Slot[] seaweedSlots;
	private Spine.Slot[] hurts;
	private Collider2D curCollider;
	/// <summary>
	/// Count of distinct tools marked done; reaching five advances the level.
	/// </summary>
	private int total;
	private int combIndex = 0;
	private int spongeIndex = 0;
	private int iceIndex = 0;
	private int iceCount = 0;
	private int weedCount = 0;
	/// <summary>
	/// True while the tweezers hold an ice piece taken from the character, so the next plate
	/// contact drops it.
	/// </summary>
	private bool isHave;
	/// <summary>
	/// Resting positions; every slide targets these plus or minus 400 on x, so repeated moves do
	/// not drift.
	/// </summary>
	private Vector3 oldPosition;
	private Vector3 iceOldPosition;
	/// <summary>
	/// Created on first sponge completion and reused, so later spots replay the same clip.
	/// </summary>
	private AudioSource sound;
	/// <summary>
	/// Seaweed picked up most recently; OnSeaweedEnterPlate destroys this one.
	/// </summary>
	private int seaweedIndex = 0;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		// Each group holds three slots, matched to collider indices 1 to 3 minus one.
		dirties = new Spine.Slot[3];
		ices = new Spine.Slot[3];
		seaweedSlots = new Spine.Slot[3];
		hurts = new Spine.Slot[3];
		hair = ethan.skeleton.FindSlot("hair1_1");
		hairBack = ethan.skeleton.FindSlot("hair1_2");
		faceIce = ethan.skeleton.FindSlot("lv4/ice_face");
		for (int i = 0; i < 3; i++)
		{
			dirties[i] = ethan.skeleton.FindSlot("lv4/dirt" + (i + 1));
		}
		for (int i = 0; i < 3; i++)
		{
			ices[i] = ethan.skeleton.FindSlot("lv4/ice_tail" + (i + 1));
		}
		for (int i = 0; i < 3; i++)
		{
			seaweedSlots[i] = ethan.skeleton.FindSlot("lv4/haicao_" + (i + 1));
			// Seaweed slots start transparent until the seaweed tool or a returning drag shows
			// them.
			seaweedSlots[i].a = 0f;
		}
		for (int i = 0; i < 3; i++)
		{
			hurts[i] = ethan.skeleton.FindSlot("lv4/hurt" + (i + 1));
		}
		for (int i = 0; i < 3; i++)
		{
			seaWeeds[i].OnBeginDragAction += OnDragBegin;
			seaWeeds[i].OnTweenOverAction += OnTweenOverAction;
			seaWeeds[i].OnEndDragAction += OnDragEnded;
		}
		foreach (var item in hands)
		{
			// Append returns the sequence itself, so SetLoops repeats the whole 15-unit
			// left-and-back hop forever.
			Sequence seq = DOTween.Sequence();
			seq.Append(item.transform.DOBlendableLocalMoveBy(new Vector3(-15f, 0, 0), 0.5f));
			seq.Append(item.transform.DOBlendableLocalMoveBy(new Vector3(15f, 0, 0), 0.5f)).SetLoops(-1);
			seq.Play();
		}
		// Full-length progress position; towel and comb scale it down and reset to it when
		// finished.
		posX = progress.transform.localPosition.x;
		oldPosition = seaweedPlate.transform.localPosition;
		iceOldPosition = icePlate.transform.localPosition;
	}
	protected override Sprite getSprite(int index)
	{
		// The sprite is looked up by choosName in the level atlas; index only reaches the base
		// fallback when no sprite is found.
		Sprite sprite = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
		if (sprite)
		{
			return sprite;
		}
		return base.getSprite(index);
	}

	/// <summary>
	/// Dispatches the dragged tool's contact with a collider on choosName; towel, comb and sponge
	/// advance by a small step per call, so finishing takes many contacts.
	/// </summary>
	protected override void onSpriteEnterRect(Collider2D collider, Vector3 position)
	{
		curCollider = collider;
		if (choosName == "towel" || choosName == "comb")
		{
			// Only the first contact of a drag starts the looping sound and its one-shot clip.
			if (isSoundFirst)
			{
				isSoundFirst = false;
				if (choosName == "towel")
				{
					soundPath = AudioManager.Instance.PlayMusic("Tools/swab", 1f, true, false, true);
					AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/towel", 1f, 0f, true);
				}
				else
				{
					soundPath = AudioManager.Instance.PlayMusic("Tools/Brushing Hair", 1f, true, false, true);
					AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/comb", 1f, 0f, true);
				}
			}
			setScale(curCollider);
		}
		if (choosName == "towel")
		{
			if (!progressBar.enabled)
			{
				progressBar.enabled = true;
			}
			// Each call fades the ice by 0.005, so from alpha 1 it takes about 200 calls, and the
			// marker sits at posX times the remaining alpha.
			faceIce.a -= 0.005f;
			progress.transform.SetLocalPosX(posX * faceIce.a);
			// At the threshold alpha is forced to exactly 0, the sound stopped and the collider
			// removed so the step cannot run again.
			if (faceIce.a <= 0.005f)
			{
				progressBar.enabled = false;
				progress.transform.SetLocalPosX(posX);
				isSoundFirst = true;
				AudioManager.Instance.StopMusicByGUID(soundPath);
				faceIce.a = 0f;
				destroyMoveSprite();
				addDone();
				showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
				setBack(curCollider);
				removeCollider(curCollider);
			}
		}
		else if (choosName == "comb")
		{
			if (!progressBar.enabled)
			{
				progressBar.enabled = true;
			}
			combIndex++;
			// Combing ends at 140 calls: the marker is posX*(1-combIndex/140), so at 70 it is
			// halfway, and every multiple of 70 loads the next hair pair, e.g. 70 gives hair1_2
			// and hair2_2, 140 gives hair1_3 and hair2_3 and ends the step.
			progress.transform.SetLocalPosX(posX * (1 - combIndex * 1f / 140));
			if (combIndex % 70 == 0)
			{
				CreateAttachmentByTexture(hair, "levels/level4/hair/hair1_" + (combIndex / 70 + 1));
				CreateAttachmentByTexture(hairBack, "levels/level4/hair/hair2_" + (combIndex / 70 + 1));
				if (combIndex / 70 == 2)
				{
					progressBar.enabled = false;
					progress.transform.SetLocalPosX(posX);
					isSoundFirst = true;
					AudioManager.Instance.StopMusicByGUID(soundPath);
					destroyMoveSprite();
					addDone();
					showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
					setBack(curCollider);
					removeCollider(curCollider);
				}
			}
		}
		else if (choosName == "sponge")
		{
			if (isSoundFirst)
			{
				isSoundFirst = false;
				soundPath = AudioManager.Instance.PlayMusic("Tools/swab", 1f, true, false, true);
			}
			setScale(SingleTon<CollisionManager>.Instance.getCollidersByName("down")[0]);
			// Collider indices are 1-based, so subtracting one picks the matching dirt slot.
			dirties[SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider) - 1].a -= 0.005f;
			if (dirties[SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider) - 1].a <= 0.005f)
			{
				// The source is replayed only when idle, so spots cleaned in quick succession do
				// not stack the clip.
				if (sound == null)
				{
					sound = canvas.gameObject.AddComponent<AudioSource>();
					AudioClip clip = Resources.Load<AudioClip>("sounds/levels/level4/fish");
					sound.clip = clip;
					sound.Play();
				}
				else if (!sound.isPlaying)
				{
					sound.Play();
				}
				// Each spot's collider is removed after cleaning so it counts once; the third spot
				// finishes the sponge.
				spongeIndex++;
				Indicators.Instance.removeIndicator(curCollider.name);
				dirties[SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider) - 1].a = 0f;
				showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
				removeCollider(curCollider);
				if (spongeIndex == 3)
				{
					isSoundFirst = true;
					AudioManager.Instance.StopMusicByGUID(soundPath);
					destroyMoveSprite();
					setBack(SingleTon<CollisionManager>.Instance.getCollidersByName("down")[0]);
					addDone();
				}
			}
		}
		else if (choosName == "tweezers")
		{
			// The tweezers alternate between taking ice from the character and dropping it on
			// icePlate; isHave decides which half comes next.
			if (curCollider.name == icePlate.name)
			{
				if (isHave)
				{
					AudioManager.Instance.PlaySoundEffect("Tools/largemetalclippers", 1f, 0, true);
					isHave = false;
					// The carried ice image is hidden and the same atlas sprite, keyed by
					// iceIndex, appears on the plate.
					moveSprite.triggerPos.GetComponent<Image>().enabled = false;
					iceInPlate.enabled = true;
					iceInPlate.sprite = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets).sprites["ice" + iceIndex];
					Indicators.Instance.removeIndicator(icePlate.name);
					iceCount++;
					if (iceCount == 3)
					{
						setBack(SingleTon<CollisionManager>.Instance.getCollidersByName("down")[0]);
						removeCollider(icePlate);
						moveSprite.OnEndDragAction -= OnToolDragEnded;
						destroyMoveSprite();
						showFirstScrollView();
						addDone();
					}
					else
					{
						Indicators.Instance.removeIndicators();
						moveSprite.GetComponent<CollisionTriggerTool>().IsShowToolTips = true;
					}
					// The plate slides off to the right and then hides its ice; unless all three
					// are placed, collisions and indicators are refreshed for the next pickup.
					icePlate.transform.DOLocalMove(iceOldPosition + new Vector3(400, 0), 0.4f).OnComplete(() =>
					{
						iceInPlate.enabled = false;
						if (iceCount != 3)
						{
							moveSprite.GetComponent<CollisionTriggerTool>().UpdateCollision();
							moveSprite.GetComponent<CollisionTriggerTool>().showIndicators();
						}
					});
				}
			}
			else
			{
				if (!isHave)
				{
					// First pickup only: the scroll view is hidden and auto-return is turned off,
					// so OnToolDragEnded brings the tweezers back to their local origin instead.
					if (iceCount == 0)
					{
						hideFirstScrollView();
						setScale(SingleTon<CollisionManager>.Instance.getCollidersByName("down")[0]);
						moveSprite.releaseAutoBack = false;
						moveSprite.OnEndDragAction += OnToolDragEnded;
					}
					AudioManager.Instance.PlaySoundEffect("Tools/largemetalclippers", 1f, 0, true);
					AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/tweezers", 1f, 0, true);
					// iceIndex is the collider's 1-based index, e.g. collider 2 gives sprite
					// "ice2" and hides slot ice_tail2.
					iceIndex = SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider);
					isHave = true;
					moveSprite.triggerPos.GetComponent<Image>().enabled = true;
					moveSprite.triggerPos.GetComponent<Image>().sprite = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets).sprites["ice" + iceIndex];
					moveSprite.triggerPos.GetComponent<Image>().SetNativeSize();
					ices[iceIndex - 1].a = 0f;
					moveSprite.GetComponent<CollisionTriggerTool>().IsShowToolTips = false;
					Indicators.Instance.removeIndicators();
					showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);
					removeCollider(curCollider);
					// The plate slides in from the left, and its indicator appears only if ice is
					// still held when the slide ends.
					icePlate.transform.DOLocalMove(iceOldPosition + new Vector3(-400, 0), 0.8f).OnComplete(() =>
					{
						if (isHave)
						{
							Indicators.Instance.showIndicator(icePlate.bounds.center, icePlate.gameObject.name, ToolTips.Direction.FACE_DEFAULT, string.Empty);
						}
					});
				}
			}
		}
		else if (choosName == "seaweed")
		{
			AudioManager.Instance.PlaySoundEffect("UI/show", 1f, 0, true);
			// Seaweed appears on the slot for this collider, and Cure runs on the same index.
			int index = SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider) - 1;
			removeCollider(curCollider);
			seaweedSlots[index].a = 1f;
			StartCoroutine(Cure(index));
		}
	}
	/// <summary>
	/// Counts a seaweed delivered to the plate, destroys the drag copy chosen in OnDragBegin and
	/// slides the plate out; the third delivery marks the step done.
	/// </summary>
	public void OnSeaweedEnterPlate()
	{
		AudioManager.Instance.PlaySoundEffect("UI/show", 1f, 0, true);
		weedCount++;
		if (weedCount == 3)
		{
			AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/grass", 1f, 0, true);
			addDone();
		}
		Destroy(seaWeeds[seaweedIndex].gameObject);
		seaweedPlate.DOLocalMove(oldPosition + new Vector3(400, 0), 0.8f);
	}
	/// <summary>
	/// If the seaweed slot is visible again when the drag ends, the plate slides back to -400 and
	/// the drag's indicators are cleared.
	/// </summary>
	void OnDragEnded(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData arg2)
	{
		int index = int.Parse(drag.name) - 1;
		if (seaweedSlots[index].a != 0)
		{
			drag.GetComponent<CollisionTriggerTool>().removeIndicators();
			seaweedPlate.DOLocalMove(oldPosition + new Vector3(-400, 0), 0.8f);
		}
	}
	/// <summary>
	/// Starting a drag shows the draggable image and hides its slot, so the seaweed appears lifted
	/// off; the plate tween is killed first so slides do not overlap, and indicators are rebuilt
	/// once it arrives.
	/// </summary>
	void OnDragBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData arg2)
	{
		int index = int.Parse(drag.name) - 1;
		seaWeeds[index].GetComponent<Image>().color = new Color(1, 1, 1, 1);
		seaweedSlots[index].a = 0;
		if (hands[index].enabled)
		{
			hands[index].enabled = false;
		}
		seaweedIndex = index;
		seaweedPlate.transform.DOKill();
		seaweedPlate.transform.DOLocalMove(oldPosition + new Vector3(-400, 0), 0.8f).OnComplete(() =>
		{
			seaWeeds[index].GetComponent<CollisionTriggerTool>().removeIndicators();
			seaWeeds[index].GetComponent<CollisionTriggerTool>().showIndicators();
		});
	}
	/// <summary>
	/// When the drag tweens back, the slot is shown again, the image made transparent and the plate
	/// moved out in 0.1 s.
	/// </summary>
	void OnTweenOverAction(UGUIDrag drag)
	{
		int index = int.Parse(drag.name) - 1;
		seaweedSlots[index].a = 1;
		seaWeeds[index].GetComponent<Image>().color = new Color(1, 1, 1, 0);
		seaweedPlate.transform.DOKill();
		seaweedPlate.transform.DOLocalMove(oldPosition + new Vector3(400, 0), 0.1f);
		print("OnTweenOverAction");
	}

	/// <summary>
	/// Two seconds after seaweed is applied, enables that seaweed's drag and hint, hides its hurt
	/// slot and swaps the slot to seaweed2.
	/// </summary>
	private IEnumerator Cure(int index)
	{
		yield return new WaitForSeconds(2);
		seaWeeds[index].enabled = true;
		hands[index].enabled = true;
		hurts[index].a = 0;
		CreateAttachmentByTexture(seaweedSlots[index], "levels/level4/seaweed2");
	}
	void OnSeaweedClicked(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
	}
	protected override void onScrollViewDragEnded(int index, UnityEngine.EventSystems.PointerEventData data)
	{
		// Scroll item 3 skips the base handling: the live tool receives the end-drag event and
		// this class's OnDragEnd runs.
		if (index == 3)
		{
			if (moveSprite)
			{
				moveSprite.OnEndDrag(data);
			}
			OnDragEnd();
		}
		else
		{
			base.onScrollViewDragEnded(index, data);
		}
	}
	/// <summary>
	/// Subscribed only while the tweezers have auto-return off; tweens the tool to its local origin
	/// over 0.3 s.
	/// </summary>
	void OnToolDragEnded(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData data)
	{
		if (!moveSprite.releaseAutoBack)
		{
			moveSprite.transform.DOLocalMove(Vector3.zero, 0.3f);
		}
	}
	protected override void OnDragEnd()
	{
		// Ending a drag of a rubbing tool stops its loop and re-arms isSoundFirst for the next
		// drag.
		if (choosName == "towel" || choosName == "comb")
		{
			setBack(curCollider);
			isSoundFirst = true;
			AudioManager.Instance.StopMusicByGUID(soundPath);
		}
		else if (choosName == "sponge")
		{
			isSoundFirst = true;
			AudioManager.Instance.StopMusicByGUID(soundPath);
			setBack(SingleTon<CollisionManager>.Instance.getCollidersByName("down")[0]);
		}
	}
	protected override void FirstItemArea()
	{
		// Tweezers get a child image at (-18, 66) as a circular trigger of radius 0.3; the same
		// image later shows the carried ice.
		if (choosName == "tweezers")
		{
			Image triggerPos = Resources.Load<Image>("prefeb/normalImage");
			triggerPos = GameObject.Instantiate(triggerPos);
			triggerPos.transform.SetParent(moveSprite.transform);
			triggerPos.transform.localScale = Vector3.one;
			triggerPos.transform.localPosition = new Vector3(-18, 66, 0);
			moveSprite.triggerType = UGUIDrag.TriggerType.Circle;
			moveSprite.triggerPos = triggerPos.transform;
			moveSprite.triggerRadius = 0.3f;
		}
	}
	protected override bool FirstIsOnceTouch(int index)
	{
		// The four continuous tools return false, and any other tool uses the base result.
		if (choosName == "towel" || choosName == "comb" || choosName == "sponge" || choosName == "tweezers")
		{
			return false;
		}
		return base.FirstIsOnceTouch(index);
	}
	protected override void OnLoadedComplete()
	{
		base.OnLoadedComplete();
		// Starting hair, which the comb replaces with _2 and then _3.
		CreateAttachmentByTexture(hair, "levels/level4/hair/hair1_1");
		CreateAttachmentByTexture(hairBack, "levels/level4/hair/hair2_1");
	}
	/// <summary>
	/// Adds a check image under the scroll item named choosName, keeping the last match; the "done"
	/// child blocks counting a tool twice, so total reaches 5 only after five distinct tools.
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
				onNextClicked();
			}
		}
	}

}
