/*
 * Runs the base layer start, then enters a module through ModuleManager.
 */
using UnityEngine;

public class Level1Layer : BaseLayer {

	protected override void Start ()
	{
		base.Start ();
		ModuleManager.Instance.EnterModule("salon2.0_core_spa",false);
	}
}
