using UnityEngine;

public class AndroidHelper
{
    public const string IapManagerClass = "com.unity3d.player.IapManager";

    /// <summary>
    /// The Android IapManager class; AppConfigs reads its static platformCode.
    /// </summary>
    public static AndroidJavaClass getIapManagerAndroidObject()
    {
        return new AndroidJavaClass(IapManagerClass);
    }
}
