/*
 * Holds a list item's enabled flag, read with isEnabled and set with setEnabled, and can play a
 * small particle on the item when enabling it.
 */
using UnityEngine;

public class ScrollViewItem : MonoBehaviour
{
    /// <summary>
    /// 该item是否启用
    /// </summary>
    private bool isEnable;

    public ScrollViewItem()
    {
        this.isEnable = true;
    }

    /// <summary>
    /// 获得是否可用的状态
    /// </summary>
    public bool isEnabled()
    {
        return this.isEnable;
    }


    /// <summary>
    /// 设置状态
    /// </summary>
    public void setEnabled(bool isEnabled, bool isShowParticle = false)
    {
        this.isEnable = isEnabled;
        // The particle plays only when enabling with isShowParticle true; disabling never shows
        // one.
        if (isEnabled && isShowParticle)
        {
            showUGUIParticle("prefeb/smallParticle", this.transform, Vector3.zero);
        }
    }

    protected Particle2DUGUI showUGUIParticle(string path, Transform parent, Vector3 postion)
    {
        var particle = Resources.Load<Particle2DUGUI>(path);
        particle = Instantiate(particle);
        particle.transform.SetParent(parent);
        particle.transform.localScale = Vector3.one;
        particle.rectTransform.localPosition = postion;
        particle.Play();
        return particle;
    }
}
