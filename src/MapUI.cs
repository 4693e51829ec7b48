/*
 * Implements the level map's UI. Start may show a rate dialog and places a head marker over the
 * current level's icon. After loading, each icon gets a locked, current or completed sprite, and
 * the icons pop in one by one. Update hit-tests taps by hand. A tap on an unlocked icon blocks
 * input, moves the head along the icons to that level, then posts "jumpToGuide", which MapManager
 * handles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MapUI : BaseLayer
{
	/// <summary>
	/// Found under the "levels" child in hierarchy order; icon i stands for level i + 1.
	/// </summary>
	Image[] levels;
	public Transform head;
	Image indexLevel;
	string levelName = string.Empty;
	float steps;
	/// <summary>
	/// Head positions 100 units above each icon, indexed like levels.
	/// </summary>
	Vector3[] allPoint;
	/// <summary>
	/// A random draw in 0..200 must equal this value, roughly a 1 in 201 chance.
	/// </summary>
	public int percentage = 1;
	/// <summary>
	/// While true, Update ignores taps; DelayClose clears it half a second after the dialog's
	/// callback.
	/// </summary>
	bool isRateUs = false;

	protected override void Start ()
	{ 
		base.Start ();
		// Shows when levelCount is a multiple of four (0, 4, 8...) and the "isClickRateUs"
		// preference is still 0.
		if(AppConfigs.levelCount % 4 == 0 && PlayerPrefs.GetInt("isClickRateUs",0) == 0){
			RateUsWhy.ShowRateUsWhy (GameObject.Find ("Canvas").transform, () => {
				// The int overload of Random.Range excludes the upper bound, so results run from 0
				// to 200.
				if(UnityEngine.Random.Range (0, 201) == percentage){
					AppConfigs.isFinish = true;
				}
				StartCoroutine(DelayClose());
			});
			isRateUs = true;
		}
		levels = transform.Find ("levels").GetComponentsInChildren<Image> ();

		allPoint = new Vector3[levels.Length];
		// getHeadLevel is 1-based, hence the - 1.
		head.localPosition = levels [AppConfigs.getHeadLevel () - 1].transform.localPosition + new Vector3(0, 100f,0);
		for (int i = 0; i < allPoint.Length; i++) {
			allPoint [i] = levels [i].transform.localPosition + new Vector3(0, 100f,0);

		}
	}

	IEnumerator DelayClose(){
		yield return new WaitForSeconds (0.5f);
		isRateUs = false;
		RateUsWhy.useBack = null;
	}
		
	override protected void OnLoadedComplete(){
		base.OnLoadedComplete ();
		for (int i = 0; i < levels.Length; i++) {
			levels [i].raycastTarget = false;
			// With getLevelLockNum 3, icons 0 and 1 get "1_3" and "2_3", icon 2 gets "3_2" and is
			// tappable, and icons 3 onward get "0" and stay untappable.
			if (i > AppConfigs.getLevelLockNum () - 1) {
				levels [i].sprite = ResManager.Instance.GetAsset ("map/map.xml", ResManager.AssetPath.StreamingAssets).sprites ["0"];
				levels [i].raycastTarget = false;
			} else {
				levels [i].raycastTarget = true;
				if (i == AppConfigs.getLevelLockNum () - 1) {
				    levels [i].sprite = ResManager.Instance.GetAsset("map/map.xml", ResManager.AssetPath.StreamingAssets).sprites [(i + 1) + "_2"];
					// showParticle is cleared on use, so the particle plays only once per set.
					if(AppConfigs.showParticle){
						AppConfigs.showParticle = false;
						showUnityParticle ("prefeb/LevelParticle", levels [i].transform, Vector3.zero);
					}
				} else {
					levels [i].sprite = ResManager.Instance.GetAsset ("map/map.xml", ResManager.AssetPath.StreamingAssets).sprites [(i + 1) + "_3"];
				}
			}
		}
		StartCoroutine (ShowLeveles ());
	}

	IEnumerator ShowLeveles(){
		
		for (int i = 0; i < levels.Length; i++) {
			// Icons appear 0.3 s apart; the head scales up when its own icon's turn comes.
			yield return new WaitForSeconds (0.3f);
			if (i == AppConfigs.getHeadLevel () - 1) 
				head.transform.DOScale (1f, 0.5f);
			AudioManager.Instance.PlaySoundEffect ("UI/show", 1, 0, true);
			levels [i].transform.DOScale (1.0f, 0.5f).SetEase (Ease.OutBack);

		}
	}
		

	/// <summary>
	/// Loads the prefab from Resources, instantiates it under parent at unit scale and the given
	/// local position, plays it and returns the instance.
	/// </summary>
	protected Particle2DSystem showUnityParticle(string path, Transform parent, Vector3 postion){
		Particle2DSystem item = Resources.Load<Particle2DSystem> (path);
		item = Instantiate (item);
		item.transform.SetParent(parent);
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = postion;
		item.Play ();
		return item;
	}

	void Update(){
	
		// Hit-tests the icons by hand, so the intercept layer is checked here; raycastTarget serves
		// only as the unlocked flag.
		if (!isRateUs && Input.GetMouseButtonDown (0) && GameObject.Find ("Canvas/InterceptLayer") == null) {
			foreach (Image level in levels) {

				if (SingleTon<GameHelper>.Instance.isPointInRect (Input.mousePosition, level, false)) {

					// A locked icon does not end the search; break stops at the first unlocked
					// hit.
					if (!level.raycastTarget)
						continue;

					indexLevel = level;
					// The intercept layer makes the Update check fail until goNext removes it.
					SingleTon<GameHelper>.Instance.addInterceptLayer ();
					AudioManager.Instance.PlaySoundEffect ("UI/button_shop_pop", 1, 0, true);
					levelName = level.name;
					Sequence popSequence = DOTween.Sequence ();
					popSequence.Append (indexLevel.transform.DOScale (0.8f, 0.3f));
					popSequence.Append (indexLevel.transform.DOScale (1.0f, 0.3f));
					popSequence.Play ();
					StartCoroutine (goNext ());
					break;
				}
			}

		}
	
	}

	IEnumerator goNext(){
		yield return new WaitForSeconds (0.6f);
		// Uses only the name's last character, so "level7" gives 7; icon names must end in a
		// single digit.
		int index = int.Parse(levelName.Substring(levelName.Length - 1));
		AppConfigs.levelNum = index;

		int lastIndex = AppConfigs.getHeadLevel ();
		AppConfigs.setHeadLevel (index);
		if (lastIndex != index) {
			Sequence moveSequence = DOTween.Sequence ();
			// Moving down from 5 to 2: i = 2, 3, 4 reads allPoint[3], [2], [1], so the head steps
			// back through icons 4, 3 and 2. Moving up from 2 to 5 reads allPoint[2], [3], [4].
			if (lastIndex > index) {
				for (int i = index; i < lastIndex; i++) {
					moveSequence.Append (head.DOLocalMove (allPoint [lastIndex - 2 + index - i], 0.8f));	
				}
			} else {
				for (int i = lastIndex; i < index; i++) {
					moveSequence.Append (head.DOLocalMove (allPoint [i], 0.8f));	
				}
			}

			// Input stays blocked until the last move finishes.
			moveSequence.OnComplete (() => {
				SingleTon<NotificationCenter>.Instance.postNotificationEvent ("jumpToGuide", null);
				SingleTon<GameHelper>.Instance.removeInterceptLayer ();
			});
			moveSequence.Play ();
		} else {
			// If the same level is tapped, a short pause replaces the move before the same
			// notification and unblocking.
			yield return new WaitForSeconds (0.5f);
			SingleTon<NotificationCenter>.Instance.postNotificationEvent ("jumpToGuide", null);
			SingleTon<GameHelper>.Instance.removeInterceptLayer ();
		}

	
	} 
}
