/*
 * Base MonoBehaviour for show and hide effects: subclasses override show and disAppear, then call
 * showEnd or disAppearEnd to raise OnShowEnd and OnDisAppearEnd. While enabled, each instance
 * listens for one Messenger event. A single DisAppearUI call therefore makes every enabled effect
 * that has showDisAppearEffect set start leaving after its own disappearDelay. Delays run as
 * coroutines on this component.
 */
using UnityEngine;
using System.Collections;

namespace DG.Tweening
{
	public class Effect : MonoBehaviour
	{
		public const string EVENT_UI_DISAPPEAR_EFFECT = "event_ui_disappear_effect"; 
 
		/// <summary>
		/// 目标
		/// </summary>
		public Transform effectTarget;

		/// <summary>
		/// 是否自动显示
		/// if not manulShow.
		/// </summary>
		public bool autoShow = true;

		/// <summary>
		/// 是否显示离开效果
		/// </summary>
		public bool showDisAppearEffect = true;

		/// <summary>
		/// 延迟
		/// </summary>
		public float delay = 0;

		/// <summary>
		/// 离开延迟
		/// </summary>
		public float disappearDelay = 0;

		/// <summary>
		/// 显示结束回调
		/// </summary>
		public event System.Action OnShowEnd;
		/// <summary>
		/// 离开结束回调
		/// </summary>
		public event System.Action OnDisAppearEnd;

		protected virtual void OnEnable()
		{
			Messenger.AddListener(EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
		}

		/// <summary>
		/// Unsubscribing on disable stops disabled or destroyed effects from receiving the
		/// broadcast.
		/// </summary>
		protected virtual void OnDisable()
		{
			Messenger.RemoveListener(EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
		}

		public static void DisAppearUI()
		{
			Messenger.DispatchEvent(EVENT_UI_DISAPPEAR_EFFECT);
		} 

		void OnDisAppear()
		{
			if (!showDisAppearEffect)
			{
				return;
			}
			delayDisAppear(disappearDelay);
		}

		protected virtual  void Start()
		{
			
		}

		public virtual void show()
		{
			
		}
		public void delayShow(float time)
		{
			// Delays of 0.01 s or less run show synchronously inside this call. Longer ones wait
			// in a coroutine, which Unity stops if the object is deactivated first.
			if (time > 0.01)
			{
				StartCoroutine(doDelayShow(time));
			}
			else
			{
				show();
			}
		}
		IEnumerator doDelayShow(float time)
		{
			yield return new WaitForSeconds(time);
			show();
		}
		public virtual void disAppear()
		{
			
		}

		/// <summary>
		/// 延迟离开
		/// </summary>
		/// <param name="time">Time.</param>
		public void delayDisAppear(float time)
		{
			// Uses the same 0.01 s threshold as delayShow.
			if (time > 0.01)
			{
				StartCoroutine(doDelayDisAppear(time));
			}
			else
			{
				disAppear();
			}
		}

		IEnumerator doDelayDisAppear(float time)
		{
			yield return new WaitForSeconds(time);
			disAppear();
		}

		protected void showEnd()
		{
			if (OnShowEnd != null)
			{
				OnShowEnd();
			}
		}

		protected void disAppearEnd()
		{
			if (OnDisAppearEnd != null)
			{
				OnDisAppearEnd();
			}
		}

	}
}
