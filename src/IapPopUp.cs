using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store pop-up: the level pack (Full_Level, with an unlock by video once a callback is set) or
/// the home shop's five products. Each buy button is wired in the prefab to its own method; a refused
/// purchase or a missing video is told in the message text and the pop-up stays.
/// </summary>
public class IapPopUp : BasePopUp
{
    public enum IapShopType
    {
        Full_Level,
        Home
    }

    public IapShopType shopType;
    public Text message;
    public GameObject videoBtn;

    private string videoKey;
    private Action onVideoUnlock;

    public void SetVideoUnlockCallback(string key, Action callback)
    {
        videoKey = key;
        onVideoUnlock = callback;
    }

    void Start()
    {
        // Runs after the caller has set shopType and the callback.
        if (videoBtn != null)
        {
            videoBtn.SetActive(shopType == IapShopType.Full_Level && onVideoUnlock != null);
        }
    }

    public void BuyLevel() { Buy(AppConfigs.Iapid_level, true); }
    public void BuyUnlockAll() { Buy(AppConfigs.Iapid_unlockall, true); }
    public void BuyAds() { Buy(AppConfigs.Iapid_ads, false); }
    public void BuyDecoration() { Buy(AppConfigs.Iapid_decoration, false); }
    public void BuyCharacter() { Buy(AppConfigs.Iapid_character, false); }

    void Buy(string productId, bool unlocksLevels)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        PluginManager.Instance.Purchase(productId, (bool approved) =>
        {
            if (!approved)
            {
                message.text = "Purchase failed";
                return;
            }
            if (unlocksLevels)
            {
                SingleTon<NotificationCenter>.Instance.postNotificationEvent(GameManager.EVENT_UNLOCK_LEVEL);
            }
            Close();
        });
    }

    public void OnVideoClick()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        PluginManager.Instance.adsPlugin.ShowRewardedVideo(videoKey, (bool watched) =>
        {
            if (!watched)
            {
                message.text = AppConfigs.Video_NotAvailable;
                return;
            }
            onVideoUnlock();
            Close();
        });
    }
}
