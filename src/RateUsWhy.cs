/*
 * Pre-rating popup with an OK button and a why button. OK requests the rating, records
 * isClickRateUs and runs the close callback. The why button instead opens RateUS under /Canvas and
 * hands it the same callback through the static useBack, so the callback runs when that second
 * popup closes. Either way this popup plays its close sound and destroys itself at once, not
 * through its view effect.
 */
using UnityEngine;
using UnityEngine.UI;//使用UI组件时使用
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class RateUsWhy:SoundView
{

	public event Action OnCloseCallBack;

	//var
	private ViewEffect m_viewEffect;
	bool m_clickEnable = true;

	/// <summary>
	/// Static, so the why button passes on the callback from the latest ShowRateUsWhy call.
	/// </summary>
	public static Action useBack = null;
	public static void ShowRateUsWhy(Transform parent,Action callBack = null)
    {
		GameObject prefab = GameObject.Instantiate(Resources.Load<GameObject>("RateUsWhy") );
		prefab.transform.SetParent (parent, false);
		useBack = callBack;
		if (callBack != null) {
			// Range with int arguments excludes the upper bound, so this draws 0 to 200. It sets
			// AppConfigs.isFinish about once in 201 calls, and only when a callback is given.
			if (UnityEngine.Random.Range (0, 201) == 1 ) {
				AppConfigs.isFinish = true;
			}
			RateUsWhy rateUsWhy = prefab.GetComponent<RateUsWhy> ();
			rateUsWhy.OnCloseCallBack += callBack;
		}

    }
   

	void Start () {
		//获取组件
		EventTriggerListener.Get(transform.Find("content/btn_why").gameObject).OnDown += (GameObject go, PointerEventData eventData)=>{
			OnClickWhy();
		};
		EventTriggerListener.Get(transform.Find("content/btn_ok").gameObject).OnDown += (GameObject go, PointerEventData eventData)=>{
			OnClickOk();
		};

		m_viewEffect = GetComponent<ViewEffect>();
		m_viewEffect.delayShow(m_viewEffect.delay);

		OpenSound();
		PopUpManager.Instance.addView(transform);
	}

	void OnDestroy()
	{
		PopUpManager.Instance.removeView(transform);
	}

	public void OnClickWhy()
    {
        clickAction(0);
    }

    public void OnClickOk()
    {
        clickAction(1);
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="actionType">0 cancel / 1 ok.</param>
    void clickAction(int actionType)
    {
        if (!m_clickEnable)
        {
            return;
        }
        m_clickEnable = false;

        if (actionType == 0)
        {
			RateUS.ShowRateUS(GameObject.Find("/Canvas").transform, useBack);
        }
        if (actionType == 1)//ok
        {
            PluginManager.Instance.RateUs();
            if(PlayerPrefs.GetInt("isClickRateUs", 0) == 0)
            {
                PlayerPrefs.SetInt("isClickRateUs", 1);
            }
			if(OnCloseCallBack!=null)
			{
				OnCloseCallBack ();
			}
        }
		close();
    }

    //关闭自己
    void close()
    {
		CloseSound ();
        UnityEngine.Object.Destroy(transform.gameObject);
    }

}
