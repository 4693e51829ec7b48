/*
 * Overrides the level's end handling. onSceneDone unregisters itself, queues the assets for the
 * next opening and clears isGoMap. AfterCacheLoaded then loads "Level6OpeningScene" instead of
 * running the base behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level5Manager : BaseLevelManager {

	/// <summary>
	/// While true, AfterCacheLoaded defers to the base class; onSceneDone sets it to false.
	/// </summary>
	bool isGoMap = true;
	protected override void onSceneDone (Notification nofification)
	{
		// Unregistering first means a repeated "OnSceneDone" post does not queue another load.
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("OnSceneDone",onSceneDone);
		string[] urls = { "SpineRes/andrina/skeleton.png", "SpineRes/ethan/skeleton.png", "SpineRes/lucas/skeleton.png", "bg/bgending.jpg" };
		ResManager.AssetType[] types = { ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D, ResManager.AssetType.Texture2D, ResManager.AssetType.Sprite };
		loadNextCache (urls, types);
		isGoMap = false;
	}
		
	override protected void AfterCacheLoaded ()
	{
		
		if (isGoMap) {
			base.AfterCacheLoaded ();
		} else {
			SceneManager.LoadScene ("Level6OpeningScene");
		}
	}
}
