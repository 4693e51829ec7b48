/*
 * Manages the loading screen. After the base load completes, it waits time seconds and then
 * preloads the asset set chosen by the static nextScene ("map", "opening" or "levels", the last
 * one keyed by AppConfigs.levelNum). AfterCacheLoaded opens the matching scene. Callers set the
 * two static fields before loading this scene; for example, MapManager sets "levels" and 2.0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class LoadingSceneManager : BaseSceneManager {
	/// <summary>
	/// Both fields are static, so a value set by one caller stays in effect for later loads until
	/// changed; the defaults are "map" and 4.8 seconds.
	/// </summary>
	public static string nextScene = "map";
	public static float time = 4.8f;
	override protected void OnLoadComplete(){
		StartCoroutine (go2Next ());
	}

	IEnumerator go2Next(){
		yield return new WaitForSeconds (time);

		if (nextScene == "map") {
			string[] urls = { "map/map.xml", "SpineRes/map/skeleton.png" };
			ResManager.AssetType[] types = { ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D };
			loadNextCache (urls, types);

		} else if (nextScene == "opening") {
			string[] urls = { "openning/op1.jpg", "openning/op2.jpg"};
			ResManager.AssetType[] types = { ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D};
			loadNextCache (urls, types);

		} else if (nextScene == "levels") {
			// For levelNum outside 1..5, urls and types stay null and are passed to loadNextCache
			// as null.
			string[] urls = null;
			ResManager.AssetType[] types = null;
			// Each level's list pairs each path with its asset type by index.
			if (AppConfigs.levelNum == 1) {
				urls = new string[]{ "SpineRes/andrina/skeleton.png","bg/lv1.jpg"};
				types = new ResManager.AssetType[]{ ResManager.AssetType.Texture2D,ResManager.AssetType.Sprite};
			} else if (AppConfigs.levelNum == 2) {
				urls = new string[]{"SpineRes/andrina/skeleton.png","bg/lv2.jpg"};
				types = new ResManager.AssetType[]{ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite};
			}else if (AppConfigs.levelNum == 3) {
				urls = new string[]{ "SpineRes/andrina/skeleton.png", "SpineRes/level3/frozen/skeleton.png","bg/lv3.jpg"};
				types = new ResManager.AssetType[]{ ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite};
			} else if (AppConfigs.levelNum == 4) {
				urls = new string[]{ "SpineRes/andrina/skeleton.png","SpineRes/ethan/skeleton.png","bg/lv3.jpg"};
				types = new ResManager.AssetType[]{ ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite};
			} else if (AppConfigs.levelNum == 5) {
				urls = new string[]{ "SpineRes/andrina/skeleton.png","SpineRes/ethan/skeleton.png","bg/lv1.jpg"};
				types = new ResManager.AssetType[]{ ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite};
			}
			// This shared call serves every level branch, so the level assets are queued in one
			// place.
			loadNextCache (urls, types);
		} 
	}

	override protected void AfterCacheLoaded ()
	{
		// A nextScene value other than the three handled names loads no scene.
		if (nextScene == "map") {
			SceneManager.LoadScene ("MapScene");
		}else if(nextScene == "opening") {
			SceneManager.LoadSceneAsync ("OpeningScene");
		}else if (nextScene == "levels") {
			// LevelOpeningScenes is indexed from zero, so levelNum 3 opens entry 2.
			SceneManager.LoadSceneAsync (MyScenesConfigs.LevelOpeningScenes [AppConfigs.levelNum-1]);
		}
	}
}
