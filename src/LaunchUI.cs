/*
 * Pulses the logo's scale down to 0.8 and back to 1, one second each way, forever.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class LaunchUI : MonoBehaviour
{

    public Transform logo;

    void Start()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(logo.DOScale(0.8f, 1f));
        seq.Append(logo.DOScale(1f, 1f)).SetLoops(-1);
        seq.Play();
    }
}
