/*
 * Adds press feedback to a UI element. On pointer down it invokes onTouchDown; on click it plays a
 * squash or scale tween on target and invokes onTouchClick. The click sound plays once per press:
 * on down when downPlaySound is set, and on click otherwise. Every handler first checks
 * CheckEnable, which looks at this component and at any Button or Toggle on target cached in
 * Start.
 */
using System;

using DG.Tweening;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.Events;

using UnityEngine.UI;

/// <summary>
/// Unity refuses a second UITouchScale on the same GameObject.
/// </summary>
[DisallowMultipleComponent]
public class UITouchScale : MonoBehaviour,UnityEngine.EventSystems.IPointerDownHandler,IPointerClickHandler
{

	public Transform target;//缩放目标
	public float changeScale = 0.14f;
	public float during = 0.5f;
	public bool animable = true;
	public Vector3 baseScale = Vector3.one;
	public bool onlyScale = false;
	private Button m_btn;
	private Toggle m_Toggle;
	
	public UnityEvent onTouchDown;
    public UnityEvent onTouchClick;
    public bool downPlaySound = false;
    
	public string clickSound = "UI/button_common";

	void Start()
	{
        if(!target){target = transform;}
		m_btn = target.GetComponent<Button>();
		m_Toggle = target.GetComponent<Toggle>();

    }


	public void OnPointerDown(PointerEventData eventData)
    {
        if (!CheckEnable())
        {
            return;
        }
        if(onTouchDown!=null)
        {
			onTouchDown.Invoke();
        }
		if ( downPlaySound && !String.IsNullOrEmpty (clickSound) ) {
			AudioManager.Instance.PlaySoundEffect (clickSound, 1, 0, true);
		}
    }

    public void OnPointerClick(PointerEventData eventData)
	{

        if (!CheckEnable())
        {
            return;
        }

        if (animable)
        {
			Anim();
        }

		if ( !downPlaySound && !String.IsNullOrEmpty (clickSound) )
        {
			AudioManager.Instance.PlaySoundEffect (clickSound, 1, 0, true);
        }

        if (onTouchClick!=null)
        {
            onTouchClick.Invoke();
        }
    }

	private bool CheckEnable()
	{
		if(!this .enabled)
		{
			return false;
		}
		if( m_Toggle != null )
		{
			if(!m_Toggle.IsInteractable () || !m_Toggle.enabled) 
			{
				return false;
			}
		}
		if( m_btn != null )
		{
			if(!m_btn .IsInteractable () || !m_btn .enabled) 
			{
				return false;
			}
		}
		return true;
	}

	public void Anim()
	{
		if (onlyScale)
		{
			Sequence s = DOTween.Sequence();
			// Example with baseScale (1, 1, 1), changeScale 0.14 and during 0.5: grows to 1.14
			// over 0.25 s, then returns over 0.25 s, with z set to 1 on the way back.
			s.Append(target.DOScale(baseScale*(1+changeScale), this.during/2f));
			s.Append(target.DOScale(new Vector3(baseScale.x,baseScale.y,1), this.during/2f));
			s.Play();
		}
		else
		{
			Sequence s = DOTween.Sequence();
			// When x and y have the same sign, the target squashes wide then tall, e.g. (1.14,
			// 0.86) then (0.86, 1.14) for 0.125 s each with during 0.5. A mirrored or zero axis
			// shifts both axes together instead. The settle step takes during/3, so the whole run
			// lasts about 0.42 s rather than during.
			if (baseScale.x * baseScale.y > 0)
			{
				s.Append(target.DOScale(new Vector3(baseScale.x + changeScale, baseScale.y - changeScale, 1), this.during / 4f));
				s.Append(target.DOScale(new Vector3(baseScale.x - changeScale, baseScale.y + changeScale, 1), this.during / 4f));
			}
			else
			{
				s.Append(target.DOScale(new Vector3(baseScale.x - changeScale, baseScale.y - changeScale, 1), this.during / 4f));
				s.Append(target.DOScale(new Vector3(baseScale.x + changeScale, baseScale.y + changeScale, 1), this.during / 4f));
			}
			s.Append(target.DOScale(new Vector3(baseScale.x, baseScale.y, 1), this.during / 3f));
			s.Play();
		}
	}
}
