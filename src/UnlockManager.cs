using System;
using UnityEngine;

/// <summary>
/// Whether the locked chapters are open: the level pack or unlock-all is owned, or a video unlock
/// saved less than unlockHours ago.
/// </summary>
public class UnlockManager
{
    public static readonly UnlockManager instance = new UnlockManager();

    public const string keyVideoUnlockTime = "videoUnlockTime";
    public const int unlockHours = 24;

    /// <summary>
    /// Keeps the time of a video unlock (UTC ticks).
    /// </summary>
    public void SaveLevelUnlock()
    {
        PlayerPrefs.SetString(keyVideoUnlockTime, DateTime.UtcNow.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public bool GetUnlockAllLevelByHours()
    {
        if (PluginManager.Instance.IsPurchased(AppConfigs.Iapid_level) || PluginManager.Instance.IsPurchased(AppConfigs.Iapid_unlockall))
        {
            return true;
        }
        long ticks;
        if (!long.TryParse(PlayerPrefs.GetString(keyVideoUnlockTime, ""), out ticks))
        {
            return false;
        }
        TimeSpan age = DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc);
        return age >= TimeSpan.Zero && age < TimeSpan.FromHours(unlockHours);
    }
}
