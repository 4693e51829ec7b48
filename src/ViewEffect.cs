/*
 * Popup view effect: the target slides up into place with an OutBack overshoot over 0.8 seconds
 * while an optional mask fades from clear to half opacity. Hiding fades the mask back to clear.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewEffect : UIEffect {

    public Image mask;

    public ViewEffect() : base() {
    }

    private void Awake() {
        // Awake runs before Start, so these values are set by the time base.Start runs.
        autoShow = false;
        appearDirection = AppearDirection.Up;
        targetType = TargetType.CURRENT;
        appearOffset = 9;
        tweenTime = 0.8f;
    }

    protected override void Start() {
        base.Start();
        if (mask != null) {
            var color = mask.color;
            // The mask starts fully transparent so the fade in show begins from clear.
            color.a = 0;
            mask.color = color;
        }
    }

    public override void show() {
        if (mask != null) {
            mask.DOFade(0.5f, 0.25f);
        }
        effectTarget.DOLocalMove(targetPos, tweenTime)
          .SetEase(Ease.OutBack).OnComplete(delegate {
              showEnd();
          });
    }

    public override void disAppear() {
        base.disAppear();
        if (mask != null) {
            mask.DOFade(0, 0.25f);
        }
        // disAppearEnd is called right away, without waiting for the 0.25-second fade.
        disAppearEnd();
    }
}
