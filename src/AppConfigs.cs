/*
 * Holds the game's shared constants and a little saved progress: store product IDs for three store
 * channels, popup message texts, Messenger event names and PlayerPrefs keys. Each Iapid_* property
 * asks getPlatformCode which channel the build runs on and returns the matching constant, so
 * callers never pick a channel themselves. judgeMapLock and getLevelLockNum share the
 * keyForMapLock entry, and the head-level accessors share the headLevel entry. Each setter here
 * saves PlayerPrefs right away. All members are static, so state such as showParticle and isFinish
 * lasts for the whole app session.
 */
using UnityEngine;

//请在切换渠道的时候设置这里的内容，渠道setting配置，ios，googleplay，amazon
public class AppConfigs
{
	/// <summary>
	/// Scratch copy of the stored map-unlock progress, refreshed on each judgeMapLock call.
	/// </summary>
	private static int unlockLevel;
	/// <summary>
	/// Unlock progress value at which judgeMapLock moves the map one step further.
	/// </summary>
	public static int levelNum = 5;
	public static int levelCount;
	/// <summary>
	/// The underlying ints match the codes listed on getPlatformCode's summary, not the Java-side
	/// codes 32 and 33 that its switch reads.
	/// </summary>
	public enum PlatFormType
	{
		Unity_IOS = 0,
		Unity_GOOGLEPLAY = 1,
		Unity_AMAZON = 2
	}
	//////////////
	/// IOS IAP配置/////
	//////////////
	public const string Iapid_decoration_IOS = "com.pelmeren.frozenmermaidprincess.decorations";
	//商品解锁关卡－非消耗型
	public const string Iapid_level_IOS = "com.pelmeren.frozenmermaidprincess.levels";
	//商品解锁人物－非消耗型
	public const string Iapid_character_IOS = "com.pelmeren.littlemermaidlove.characters";
	//商品去广告－非消耗型
	public const string Iapid_ads_IOS = "com.pelmeren.frozenmermaidprincess.noads";
	//商品解锁全部－非消耗型
	public const string Iapid_unlockall_IOS = "com.pelmeren.frozenmermaidprincess.unlockall";



	//////////////
	/// GoolglePlay IAP配置/////
	//////////////
	public const string Iapid_decoration_GOOGLEPLAY = "com.pelmeren.frozen_mermaid_princess.decorations";
	public const string Iapid_level_GOOGLEPLAY = "com.pelmeren.frozen_mermaid_princess.levels";
	public const string Iapid_character_GOOGLEPLAY = "com.pelmeren.little_mermaid_love.characters";
	//商品去广告－非消耗型
	public const string Iapid_ads_GOOGLEPLAY = "com.pelmeren.frozen_mermaid_princess.noads";
	//商品解锁全部－非消耗型
	public const string Iapid_unlockall_GOOGLEPLAY = "com.pelmeren.frozen_mermaid_princess.unlockall";

	//////Amazon配置/////
	public const string Iapid_decoration_AMAZON = "com.pelmeren.frozen_mermaidprincess.decorations";
	public const string Iapid_level_AMAZON = "com.pelmeren.frozen_mermaidprincess.levels";
	public const string Iapid_character_AMAZON = "com.pelmeren.little_mermaidlove.characters";
	//商品去广告－非消耗型
	public const string Iapid_ads_AMAZON = "com.pelmeren.frozen_mermaidprincess.noads";
	//商品解锁全部－非消耗型
	public const string Iapid_unlockall_AMAZON = "com.pelmeren.frozen_mermaidprincess.unlockall";

	//隐私条政策
	public const string Privacy_Url = "https://www.pelmeren.com/privacy/";

	/// <summary>
	/// Set true by RateUsWhy.ShowRateUsWhy when its random draw hits; nothing here clears it.
	/// </summary>
	public static bool isFinish = false;


	/// <summary>
	/// 视频不存在提示
	/// </summary>
	public const string Video_NotAvailable = " Sorry! There is no video clip available.";
	public const string Net_NotAvailable = "Sorry! There is problem with internet connection, please try it later.";
	public const string Coins_NotEnough = "Sorry, you don't have enough coins!Keep playing to earn more coins.";//金币不够提醒
	public const string GoMap_tips = "Are you sure you want to return to the map?";//返回地图
	public const string GoHome_tips = "Are you sure you want to return to the home?";//返回首页
	public const string SkipLevel_tips = "You have not used all of the tools! Are you sure you want to skip current level? ";//跳过关卡
	public const string UnlockDayByVideo = "You didn't finish the previous level.Do you want to watch the video to unlock this level?";//视频解锁当前关卡

	/// <summary>
	/// 加载完成Messenger事件 
	/// </summary>
	public const string LoadedComplate = "LoadedComplate";

	/// <summary>
	/// 场景过度完成Messenger事件
	/// </summary>
	public const string OnSceneDone = "OnSceneDone";

	/// <summary>
	/// 进入地图场景事件
	/// </summary>
	public const string Go2Map = "Go2Map";

	/// <summary>
	///地图解锁被点击
	/// </summary>
	public const string OnScrollViewLockClicked = "OnScrollViewLockClicked";
	/// <summary>
	/// Raised by judgeMapLock when it advances the unlock progress; nothing here resets it.
	/// </summary>
	public static bool showParticle = false;

	/// <summary>
	/// 地图解锁进度存取
	/// </summary>
	public const string keyForMapLock = "keyForMapLock";
	/// <summary>
	/// Advances map progress only when the stored value equals levelNum. Example with levelNum 5: a
	/// stored 5 becomes 6, is saved, and showParticle turns true. A stored 3 or 6 is left as it is,
	/// so calls after the first advance do nothing.
	/// </summary>
	public static void judgeMapLock ()
	{
		unlockLevel = getLevelLockNum ();
		if (unlockLevel == levelNum) {
			showParticle = true;
			unlockLevel++;
			PlayerPrefs.SetInt (keyForMapLock, unlockLevel);
			PlayerPrefs.Save ();
		}
	}

	public static int getLevelLockNum ()
	{

		// Defaults to 1 when nothing has been saved yet, so a fresh install starts with progress
		// 1.
		return PlayerPrefs.GetInt (keyForMapLock, 1);

	}

	/// <summary>
	/// PlayerPrefs key shared by getHeadLevel and setHeadLevel.
	/// </summary>
	public const string headLevel = "headLevel";

	public static int getHeadLevel ()
	{
		// Also defaults to 1 when the key is missing.
		return PlayerPrefs.GetInt (headLevel, 1);
	}

	public static void setHeadLevel (int inx)
	{
		PlayerPrefs.SetInt (headLevel, inx);
		// Save writes the value to disk now instead of waiting for the app to quit.
		PlayerPrefs.Save ();
	}

    /// <summary>
    /// 取得机种对应的ＩＡＰ的ＩＤ
    /// </summary>
    /// <returns>The iapid.</returns>
    public static string Iapid_decoration
    {
        get
        {
			
            // Every read calls getPlatformCode again; on a device that means a call into the Java
            // side plus a log line.
            PlatFormType currentPlatform = getPlatformCode();
            if (currentPlatform == PlatFormType.Unity_IOS)
            {
                return Iapid_decoration_IOS;
            }
            else if (currentPlatform == PlatFormType.Unity_GOOGLEPLAY)
            {
                return Iapid_decoration_GOOGLEPLAY;
            }
            else if (currentPlatform == PlatFormType.Unity_AMAZON)
            {
                return Iapid_decoration_AMAZON;
            }

            return string.Empty;
        }
    }
    public static string Iapid_level
    {
        get
        {
          
            PlatFormType currentPlatform = getPlatformCode();
            if (currentPlatform == PlatFormType.Unity_IOS)
            {
                return Iapid_level_IOS;
            }
            else if (currentPlatform == PlatFormType.Unity_GOOGLEPLAY)
            {
                return Iapid_level_GOOGLEPLAY;
            }
            else if (currentPlatform == PlatFormType.Unity_AMAZON)
            {
                return Iapid_level_AMAZON;
            }

            return string.Empty;
        }
    }
    public static string Iapid_character
    {
        get
        {
			
            PlatFormType currentPlatform = getPlatformCode();
            if (currentPlatform == PlatFormType.Unity_IOS)
            {
                return Iapid_character_IOS;
            }
            else if (currentPlatform == PlatFormType.Unity_GOOGLEPLAY)
            {
                return Iapid_character_GOOGLEPLAY;
            }
            else if (currentPlatform == PlatFormType.Unity_AMAZON)
            {
                return Iapid_character_AMAZON;
            }

            return string.Empty;
        }
    }
    public static string Iapid_ads
    {
        get
        {
			
            PlatFormType currentPlatform = getPlatformCode();
            if (currentPlatform == PlatFormType.Unity_IOS)
            {
                return Iapid_ads_IOS;
            }
            else if (currentPlatform == PlatFormType.Unity_GOOGLEPLAY)
            {
                return Iapid_ads_GOOGLEPLAY;
            }
            else if (currentPlatform == PlatFormType.Unity_AMAZON)
            {
                return Iapid_ads_AMAZON;
            }

            return string.Empty;
        }
    }
    public static string Iapid_unlockall
    {
        get
        {
           
            PlatFormType currentPlatform = getPlatformCode();
            if (currentPlatform == PlatFormType.Unity_IOS)
            {
                return Iapid_unlockall_IOS;
            }
            else if (currentPlatform == PlatFormType.Unity_GOOGLEPLAY)
            {
                return Iapid_unlockall_GOOGLEPLAY;
            }
            else if (currentPlatform == PlatFormType.Unity_AMAZON)
            {
                return Iapid_unlockall_AMAZON;
            }

            return string.Empty;
        }
    }
    /// <summary>
    /// 平台编码
    /// Unity_IOS = 0,
    /// Unity_GOOGLEPLAY = 1,
    /// Unity_AMAZON = 2
    /// </summary>
    /// <returns>The platform code.</returns>
    public static PlatFormType getPlatformCode()
    {
       
        // In the Unity editor there is no Android side to ask, so editor runs use the Google Play
        // IDs.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return PlatFormType.Unity_GOOGLEPLAY;
        }
        // Reads a static int field named platformCode through the object that AndroidHelper
        // returns.
        int code = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
        Debug.Log("platformCode---------->" + code);
        PlatFormType platform = PlatFormType.Unity_GOOGLEPLAY;

        // Only 32 and 33 are mapped: 32 gives Unity_GOOGLEPLAY, 33 gives Unity_AMAZON, and any
        // other code keeps the Unity_GOOGLEPLAY default set just above.
        switch (code)
        {
            case 32:
                platform = PlatFormType.Unity_GOOGLEPLAY;
                break;
            case 33:
                platform = PlatFormType.Unity_AMAZON;
                break;
            default:
                break;
        }

        return platform;
    }


}
