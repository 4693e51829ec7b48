/*
 * Base dialogue layer for level openings. When loading completes, it asks the subclass for words
 * and sounds and hands them to the TextManager. An unlocked level starts the dialogue at once; a
 * locked one gets a lock overlay and the purchase popup. The popup's video callback or the
 * event_unlock_level notification hides the overlay and starts the dialogue. During playback it
 * forwards each finished index to OnTextEnd, and it posts OnSceneDone once every line is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelOpeningUI : BaseLayer
{
    private int levelNum;

    public TextManager textManager;
    protected string[] sounds;
    protected string[] words;
    private Image gray;
    private Button lockBtn;
    private Button mapBtn;

    protected override void Start()
    {
        base.Start();
        // Captured once here; OnLoadedComplete uses it to exempt level 1 from the lock.
        levelNum = AppConfigs.levelNum;
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("event_unlock_level",OnUnlockLevels);

    }

    /// <summary>
    /// Video unlock callback. It records the unlock through UnlockManager, then starts the text and
    /// the subclass animations.
    /// </summary>
    void OnUnlock(){
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        this.gray.gameObject.SetActive(false);
        UnlockManager.instance.SaveLevelUnlock();
        textManager.showText(Vector3.zero);
        AnimationStart();
    }

    protected virtual void OnTextEnded(bool allDone, int index)
    {
        if (allDone)
        {
            SingleTon<NotificationCenter>.Instance.postNotificationEvent("OnSceneDone");
        }
        else
        {
            OnTextEnd(index);
        }
    }

    protected virtual void OnTextEnd(int index)
    {
    }

    protected virtual void AnimationStart()
    {
    }

    /// <summary>
    /// Opens the mini purchase popup for a full-level unlock. The video callback is keyed by the
    /// current level number and calls OnUnlock.
    /// </summary>
    void onLockClicked(){
        var popUp = BasePopUp.Show<IapPopUp>("MiniIapPopup");
        popUp.shopType = IapPopUp.IapShopType.Full_Level;
        popUp.SetVideoUnlockCallback("level_lock"+AppConfigs.levelNum, OnUnlock);
    }

    void onMapClicked(){
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("Go2Map");
    }

    protected virtual void InitText()
    {
    }

    protected override void OnLoadedComplete()
    {
        base.OnLoadedComplete();
        // InitText must run before setData, because it fills the words and sounds arrays.
        InitText();
        textManager.setData(words, sounds);
        textManager.onTextEnd = OnTextEnded;
        // Level 1, and any level the hours check unlocks, starts at once; every other level waits
        // behind the lock overlay.
        if (levelNum != 1)
        {
            if (!UnlockManager.instance.GetUnlockAllLevelByHours())
            {
                gray = Resources.Load<Image>("prefeb/ScreenLock");
                gray = Object.Instantiate(gray);
                gray.transform.SetParent(GameObject.Find("Canvas").transform);
                gray.transform.localScale = Vector3.one;
                gray.transform.localPosition = Vector3.zero;
                lockBtn = gray.transform.Find("lock").GetComponent<Button>();
                lockBtn.onClick.AddListener(onLockClicked);
                // Opens the popup once on its own; after that, the lock button reopens it.
                onLockClicked();
                mapBtn = gray.transform.Find("map").GetComponent<Button>();
                // Places the map button 0.2 units in from the screen's top-right corner.
                mapBtn.transform.position = Native2dScreenUtil.GetScreenTopRight() - new Vector2(0.2f, 0.2f);
                mapBtn.onClick.AddListener(onMapClicked);

            }
            else
            {
                textManager.showText(Vector3.zero);
                AnimationStart();
            }
        }
        else
        {
            textManager.showText(Vector3.zero);
            AnimationStart();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("event_unlock_level",OnUnlockLevels);
    }

    /// <summary>
    /// Hides the lock overlay and starts the dialogue and animations when event_unlock_level is
    /// posted.
    /// </summary>
    private void OnUnlockLevels(Notification no) {
        this.gray.gameObject.SetActive(false);
        textManager.showText(Vector3.zero);
        AnimationStart();
    }
}
