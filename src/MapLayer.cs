/*
 * Starts the home/map music and enters the map module when the map layer starts. OnLoadedComplete
 * only calls the base method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class MapLayer: BaseLayer
{
	protected override void Start ()
	{
		base.Start ();
		AudioManager.Instance.PlayBgMusic ("sounds/bg/home+map", true, true);
		ModuleManager.Instance.EnterModule ("salon2.0_map",false);
	}

	override protected void OnLoadedComplete(){
		base.OnLoadedComplete ();
	}
}
