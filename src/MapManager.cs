/*
 * Manages the map scene's exits. A "jumpToGuide" notification, posted by MapUI after a level is
 * picked, queues the loading-screen assets and marks sceneName "opening". OnHomeClicked queues
 * home assets and leaves sceneName as "home". AfterCacheLoaded opens HomeScene for "home".
 * Otherwise it sets LoadingSceneManager to load the levels with a 2-second wait and opens
 * LoadingScene.
 */
using UnityEngine;
using ArabicSupport;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MapManager : BaseSceneManager
{
	override protected void Start ()
	{ 
		base.Start ();
		SingleTon<NotificationCenter>.Instance.AddNotificationEvent ("jumpToGuide", Jump2Guide);
	}

	override protected void OnDestroy ()
	{
		base.OnDestroy ();
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent ("jumpToGuide", Jump2Guide);
	}

	/// <summary>
	/// Stays "home" unless Jump2Guide changes it, so OnHomeClicked relies on this default.
	/// </summary>
	string sceneName = "home";
	void Jump2Guide(Notification no){
		// Unsubscribing on the first call stops a second post from queuing another load; OnDestroy
		// removes it again.
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent ("jumpToGuide", Jump2Guide);
		sceneName = "opening";
		string[] urls = { "loading/back.png", "SpineRes/loading/skeleton.png"};
		ResManager.AssetType[] types = { ResManager.AssetType.Sprite, ResManager.AssetType.Texture2D};
		loadNextCache (urls, types);

	}

	public void OnHomeClicked(){

		string[] urls = { "home/home.xml","SpineRes/home/logo/skeleton.png","SpineRes/home/boy/skeleton.png","SpineRes/home/girl/skeleton.png", "home/bg.jpg"};
		ResManager.AssetType[] types = { ResManager.AssetType.Sprites, ResManager.AssetType.Texture2D,ResManager.AssetType.Texture2D,ResManager.AssetType.Texture2D,ResManager.AssetType.Sprite};
		loadNextCache (urls, types);

	}


	override protected void AfterCacheLoaded ()
	{
		base.AfterCacheLoaded ();
		if (sceneName == "home") {
			SceneManager.LoadScene ("HomeScene");
		} else {
		
			// These static fields must be set before LoadScene, because LoadingSceneManager reads
			// them after its own load finishes.
			LoadingSceneManager.nextScene = "levels";

			LoadingSceneManager.time = 2.0f;
			SceneManager.LoadScene ("LoadingScene");
		}
	}
}
