/*
 * Drives the home scene's rate, shop, privacy and quit prompts through simulated taps, frames and
 * timed runs. It then checks scene objects, the engine log, PlayerPrefs and PopUpManager's view
 * count. Every test loads HomeScene first. Most checks come after a Frame or Run call, which
 * advances the engine before the results are read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromptTests : GameTest
{
    [Fact]
    public void RatePrompts()
    {
        Load("HomeScene");
        Engine.Tap(Find("Canvas/rate"));
        Engine.Frame();
        Transform content = Find("Canvas/RateUsWhy(Clone)/content").transform;
        // The rate button opens RateUsWhy as the single managed view, and after 1.5 seconds its
        // content has moved to the world origin.
        Assert.Equal(1, PopUpManager.Instance.getViewCount());
        Engine.Run(1.5f);
        Assert.Equal(Vector3.zero, content.position);

        // Tapping btn_why removes RateUsWhy by the next frame, yet the view count stays at 1, so
        // the RateUs prompt has taken its place.
        Engine.Tap(Find("Canvas/RateUsWhy(Clone)/content/btn_why"));
        Engine.Frame();
        Assert.Null(GameObject.Find("Canvas/RateUsWhy(Clone)"));
        Assert.Equal(1, PopUpManager.Instance.getViewCount());
        Engine.Run(1.5f);
        // Tapping ok on RateUs both logs "RateUs" and stores isClickRateUs as 1. Two seconds later
        // the popup is gone and no views remain.
        Engine.Tap(Find("Canvas/RateUs(Clone)/content/btn_ok"));
        Assert.True(Logged("RateUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("isClickRateUs"));
        Engine.Run(2);
        Assert.Null(GameObject.Find("Canvas/RateUs(Clone)"));
        Assert.Equal(0, PopUpManager.Instance.getViewCount());
    }

    [Fact]
    public void RateUsRunsItsCallbackOnceWhileClosing()
    {
        Load("HomeScene");
        int calls = 0;
        // Tapping cancel starts the close, and the ok tap that follows at once has no effect: the
        // callback still runs exactly once, nothing is logged and the pref stays 0.
        RateUS.ShowRateUS(Find("Canvas").transform, () => calls++);
        Engine.Run(1.5f);
        Engine.Tap(Find("Canvas/RateUs(Clone)/content/btn_cancel"));
        Engine.Tap(Find("Canvas/RateUs(Clone)/content/btn_ok"));
        Assert.Equal(1, calls);
        Assert.False(Logged("RateUs"));
        Assert.Equal(0, PlayerPrefs.GetInt("isClickRateUs"));
    }

    [Fact]
    public void RateUsWhyOkRatesAndRunsTheCallback()
    {
        Load("HomeScene");
        int calls = 0;
        RateUsWhy.ShowRateUsWhy(Find("Canvas").transform, () => calls++);
        Engine.Run(1.5f);
        // Ok on RateUsWhy rates directly, with the same log and pref as RateUs ok. It also runs
        // the callback once and is gone without any further frame.
        Engine.Tap(Find("Canvas/RateUsWhy(Clone)/content/btn_ok"));
        Assert.Equal(1, calls);
        Assert.True(Logged("RateUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("isClickRateUs"));
        Assert.Null(GameObject.Find("Canvas/RateUsWhy(Clone)"));
    }

    [Fact]
    public void Shop()
    {
        Load("HomeScene");
        Engine.Tap(Find("Canvas/shop"));
        Transform content = Find("Canvas/shopLayer(Clone)/content").transform;
        // Each of the five product names must be a child of the shop content that carries a
        // Button.
        foreach (string product in new[] { "decoration", "level", "character", "ads", "unlockall" })
            Assert.NotNull(content.Find(product).GetComponent<Button>());
        // This purchase is refused: the refusal is logged with the product id, the content's
        // message text reads "Purchase failed", and the product stays unbought.
        Engine.Tap(content.Find("level").gameObject);
        Engine.Frame();
        Assert.True(Logged("Purchase " + AppConfigs.Iapid_level + " refused"));
        Assert.Equal("Purchase failed", content.Find("message").GetComponent<Text>().text);
        Assert.False(PluginManager.Instance.IsPurchased(AppConfigs.Iapid_level));
        Engine.Tap(content.Find("close").gameObject);
        Engine.Frame();
        Assert.Null(GameObject.Find("Canvas/shopLayer(Clone)"));
    }

    [Fact]
    public void PrivacyAndQuit()
    {
        Load("HomeScene");
        Engine.Tap(Find("Canvas/privacy"));
        // Logged matches on a prefix here, so only the OpenURL call with an https address is
        // checked.
        Assert.True(Logged("OpenURL https://"));
        Engine.PressKey(KeyCode.Escape);
        Assert.NotNull(ConfirmPopUpController.instance);
        ConfirmPopUpController first = ConfirmPopUpController.instance;
        // A second Escape while the confirm popup is open must not open another: the same instance
        // remains, and it is the object at the ConfirmPopUp(Clone) path.
        Engine.PressKey(KeyCode.Escape);
        Assert.Same(first, ConfirmPopUpController.instance);
        Assert.Equal(first.gameObject, Find("Canvas/ConfirmPopUp(Clone)"));
        // Answering no clears the static instance after a frame and requests no quit; a fresh
        // Escape then reopens the popup, and yes requests the quit at once.
        Engine.Tap(Find("Canvas/ConfirmPopUp(Clone)/content/no"));
        Engine.Frame();
        Assert.Null(ConfirmPopUpController.instance);
        Assert.False(Application.quitRequested);
        Engine.PressKey(KeyCode.Escape);
        Engine.Tap(Find("Canvas/ConfirmPopUp(Clone)/content/yes"));
        Assert.True(Application.quitRequested);
    }
}
