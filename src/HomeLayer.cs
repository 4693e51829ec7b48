/*
 * Home screen layer that counts one more visit in AppConfigs.levelCount, starts the home music,
 * slides the logo into place and then plays its sound, and replays that sound when the background
 * image is tapped unless it is already playing.
 */
using SpineFramework;

using UnityEngine.UI;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.EventSystems;
using SalonUty;

public class HomeLayer : BaseLayer
{
    public SkeletonAnimation logo;
    public AudioSource sound;
    public Image layer;

    protected override void Start()
    {
        base.Start();
        AppConfigs.levelCount += 1;

        AudioManager.Instance.PlayBgMusic("sounds/bg/home+map");

        logo.transform.DOLocalMove(new Vector2(0, -135f / 100f), 0.5f).OnComplete(() =>
            {
                sound.Play();
            });

        EventTriggerListener.Get(layer.gameObject).OnClick += delegate (GameObject arg1, PointerEventData arg2)
        {
            if (!sound.isPlaying)
            {
                sound.Play();
            }
        };
    }

    protected override void OnLoadedComplete()
    {
        base.OnLoadedComplete();

        // The second argument is true only while ads have not been removed by purchase.
        ModuleManager.Instance.EnterModule("salon2.0_cover", !PluginManager.Instance.IsAdRemovedByIAP);
    }
}
