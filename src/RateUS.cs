/*
 * Rating popup loaded from the RateUs resource prefab. It wires its cancel and OK buttons on
 * pointer down, plays its open effect and sound, and registers with PopUpManager. Either button
 * runs clickAction once. On OK that asks PluginManager to open the rating and records
 * isClickRateUs; then, for either button, it calls the close callback and plays the leaving
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;//使用UI组件时使用
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class RateUS : SoundView
{

	public event Action OnCloseCallBack;

	//var
	private ViewEffect m_viewEffect;
	bool m_clickEnable = true;

	public static void ShowRateUS(Transform parent, Action callBack = null)
    {
        GameObject prefab = GameObject.Instantiate(Resources.Load<GameObject>("RateUs"));
        // Passing false keeps the prefab's local layout under the new parent instead of preserving
        // its world position.
        prefab.transform.SetParent(parent, false);
		if (callBack != null) {
			RateUS rateUS = prefab.GetComponent<RateUS>();
			rateUS.OnCloseCallBack += callBack;
		}

    }
   
	void Start () {
		//获取组件
		EventTriggerListener.Get(transform.Find("content/btn_cancel").gameObject).OnDown += (GameObject go, PointerEventData eventData)=>{
			OnClickCancel();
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
	public void OnClickCancel()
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
        // The first press blocks all later presses, so a double tap cannot run the callback or the
        // rating twice.
        if (!m_clickEnable)
        {
            return;
        }
        m_clickEnable = false;

        if (actionType == 1)//ok
        {
            PluginManager.Instance.RateUs();
            if(PlayerPrefs.GetInt("isClickRateUs",0)==0)
            {
                PlayerPrefs.SetInt("isClickRateUs",1);
            }
        }
		// Runs for both buttons, after the rating request when OK was pressed.
		if(OnCloseCallBack!=null)
		{
			OnCloseCallBack ();
		}
        close();
    }

    //关闭自己
    void close()
    {
		CloseSound ();
        m_viewEffect.disAppear();
    }

}
