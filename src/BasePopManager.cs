/*
 * Popup built on the scene manager. The content starts at zero scale and the close button starts
 * disabled while the popup's assets load. On load completion the content scales to full size over
 * one second, and only then is the button enabled. Closing disables the button, shrinks the
 * content, runs the OnCloseAction hook and destroys the GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BasePopManager : BaseSceneManager {
    public Transform content;
    public Button closeBtn;

    /// <summary>
    /// base.Start is not called, so the popup skips the drag-threshold setup and CleanAssetCache.
    /// </summary>
    protected override void Start() {
        if (closeBtn != null) {
            // The button stays disabled until AfterAnimation, so the popup cannot be closed during
            // the opening tween.
            closeBtn.enabled = false;
            closeBtn.onClick.AddListener(OnCloseClicked);
        }

        if (content != null) {
            content.localScale = Vector3.zero;
        }

        SetAllAssets();
    }

    protected override void OnLoadComplete() {
        base.OnLoadComplete();

        AudioManager.Instance.PlaySoundEffect("UI/pop_up_open");
        if (content != null) {
            content.DOScale(Vector3.one, 1).OnComplete(AfterAnimation);
        }
    }

    protected virtual void AfterAnimation() {
        if (closeBtn != null) {
            closeBtn.enabled = true;
        }
    }

    private void OnCloseClicked() {
        BeforeCloseAction();
        close();
    }

    protected virtual void BeforeCloseAction() {

    }

    protected void close() {
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close");
        if (closeBtn != null) {
            closeBtn.enabled = false;
        }

        if (content != null) {
            // The hook and Destroy wait until the one-second shrink ends; without content they run
            // at once.
            content.DOScale(Vector3.zero, 1).OnComplete(delegate {
                OnCloseAction();

                Destroy(this.gameObject);
            });
        }
        else {
            OnCloseAction();

            Destroy(this.gameObject);
        }
    }

    protected virtual void OnCloseAction() {

    }
}
