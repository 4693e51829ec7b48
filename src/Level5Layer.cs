/*
 * Implements the dress-up level. Start enters the dress-up module, hides the bag and two wand
 * slots, keeps the outfit slots and subscribes to "onListViewClicked". Loading applies the default
 * outfit. Each list click then swaps the texture of the chosen category, and OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class Level5Layer: BaseLayer
{
	public SkeletonAnimation andrina;
	/// <summary>
	/// bag is kept as a field because OnListViewClicked makes it visible the first time a bag is
	/// chosen.
	/// </summary>
	Slot bag,top,bottom,cloak,cloakBack;


	protected override void Start ()
	{
		base.Start ();

		ModuleManager.Instance.EnterModule ("salon2.0_core_dressup", false);
		bag = andrina.skeleton.FindSlot ("bag_1");
		bag.a = 0;

		Slot andrina2 = andrina.skeleton.FindSlot ("andrina_2");
		andrina2.a = 0;

		Slot andrina1 = andrina.skeleton.FindSlot ("andrina_1");
		andrina1.a = 0;

		top = andrina.skeleton.FindSlot ("top");
		bottom = andrina.skeleton.FindSlot ("dress");
		cloak = andrina.skeleton.FindSlot ("coat_1");
		cloakBack = andrina.skeleton.FindSlot ("coat_2");

		SingleTon<NotificationCenter>.Instance.AddNotificationEvent ("onListViewClicked", OnListViewClicked);
	}
		
	override protected void OnLoadedComplete(){
		base.OnLoadedComplete ();
		CreateAttachmentByTexture (top, "levels/level5/top/1");
		CreateAttachmentByTexture (bottom, "levels/level5/bottom/1");
		CreateAttachmentByTexture (cloak, "levels/level5/cloak/1_1");
		CreateAttachmentByTexture (cloakBack, "levels/level5/cloak/1_2");
	}

	/// <summary>
	/// Expects data [0] as an int item index and [1] as a category name. For example, index 2 with
	/// "cloak" loads "levels/level5/cloak/3_1" and "3_2". An unknown name does nothing.
	/// </summary>
	void OnListViewClicked(Notification no){
		int index = (int)no.getGameDatas () [0];
		string name = (string)no.getGameDatas () [1];
		if (name == "top") {
			CreateAttachmentByTexture (top, "levels/level5/top/" + (index + 1));
		} else if (name == "bottom") {
			CreateAttachmentByTexture (bottom, "levels/level5/bottom/" + (index + 1));
		} else if (name == "bag") {
			// The bag starts hidden from Start; the first bag pick sets alpha to 1, and later
			// picks only swap the texture.
			if (bag.a == 0)
				bag.a = 1;
			CreateAttachmentByTexture (bag, "levels/level5/bag/" + (index + 1));
		} else if (name == "cloak") {
			CreateAttachmentByTexture (cloak, "levels/level5/cloak/" + (index + 1) + "_1");
			CreateAttachmentByTexture (cloakBack, "levels/level5/cloak/" + (index + 1) + "_2");
		} 
	}

	/// <summary>
	/// Removing the handler keeps later notifications from reaching this destroyed layer.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent ("onListViewClicked", OnListViewClicked);
	}
}
