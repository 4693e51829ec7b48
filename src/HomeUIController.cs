/*
 * Drives the home menu buttons. On start the particle content scales in after 1 s, and a second
 * later the play button starts spinning forever, one turn per 2 s. Play adds an intercept layer,
 * plays the particle and, 1.5 s later, hides it, removes the layer and posts "OnPlayClicked",
 * which HomeManager answers by loading the next scene. Rate, shop and privacy buttons open their
 * views, and Escape asks before quitting.
 */
using SpineFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class HomeUIController : BaseLayer
{
    public Transform playBtn;
    public Transform pContent;
    private Particle2DUGUI part;

    protected override void Start()
    {
        base.Start();
        part = pContent.GetComponentInChildren<Particle2DUGUI>();
        StartCoroutine(startAnimation());
    }

    private IEnumerator startAnimation()
    {
        yield return new WaitForSeconds(1);
        pContent.DOScale(Vector3.one, 0.9f);
        yield return new WaitForSeconds(1);
        playBtn.DOLocalRotate(new Vector3(0, 0, 360), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void OnPlayClick()
    {
        SingleTon<GameHelper>.Instance.addInterceptLayer();
        part.Play();
        StartCoroutine(doNext());
    }

    private IEnumerator doNext()
    {
        yield return new WaitForSeconds(1.5f);
        part.gameObject.SetActive(false);
        SingleTon<GameHelper>.Instance.removeInterceptLayer();
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("OnPlayClicked", null);
    }

    public void OnRateClick()
    {
        RateUsWhy.ShowRateUsWhy(GameObject.Find("Canvas").transform, null);
    }

    public void OnShopClick()
    {
        IapPopUp.Show<IapPopUp>("prefeb/shopLayer");
    }

    public void OnPrivacyClick()
    {
        Application.OpenURL("https://www.studio.example/privacy/");
    }
    void Update()
    {
        // A prompt opens only when no loading screen is current and no confirm prompt already
        // exists, so repeated presses do not stack prompts.
        if ((Loading.current == null) && (Input.GetKeyDown(KeyCode.Escape) && ConfirmPopUpController.instance == null))
        {
            ConfirmPopUpController confirmController = ConfirmPopUpController.CreateAlert();
            confirmController.Show("endgame", (bool result) =>
            {
                if (result)
                {
                    PluginManager.Instance.QuitGame();
                }
            });
        }
    }
}
