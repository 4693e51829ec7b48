/*
 * Base for popups that plays open, close and click sounds through AudioManager, using resource
 * paths that can be edited in the inspector.
 */
using UnityEngine;

public class SoundView : MonoBehaviour
{


    /// <summary>
    /// Header only groups these fields under a label in the inspector.
    /// </summary>
    [Header("sound")]
	public string openSoundPath = "UI/pop_up_open";
	public string closeSoundPath = "UI/pop_up_close";

	public string clickSoundPath = "UI/button_common";

	protected void OpenSound()
	{
		AudioManager.Instance.PlaySoundEffect (openSoundPath, 1, 0, true);
	}

	protected void CloseSound()
	{
		AudioManager.Instance.PlaySoundEffect (closeSoundPath, 1, 0, true);
	}

	protected void ClickSound()
	{
		AudioManager.Instance.PlaySoundEffect (clickSoundPath, 1, 0, true);
	}




}
