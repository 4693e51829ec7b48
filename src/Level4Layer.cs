/*
 * Starts the level 4 layer and enters a module named by a fixed string.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

public class Level4Layer : BaseLayer
{
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		ModuleManager.Instance.EnterModule("salon2.0_core_tretment", false);
	}
}
