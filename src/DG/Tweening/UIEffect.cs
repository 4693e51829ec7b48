/*
 * Moves a UI transform between an off-screen point and a target point with DOTween. Start resolves
 * the target, using this transform if none is set. It computes the target point from targetType
 * and targetOffset, derives the appear point from appearDirection and appearOffset, snaps the
 * target to the appear point, and shows it after delay when autoShow is on. show tweens to the
 * target, with an optional small overshoot and return. disAppear tweens to a point chosen by
 * disAppearType and then can hide the target and destroy this object. Both rely on the positions
 * Start caches; before Start runs, those are zero vectors.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace DG.Tweening
{
	public class UIEffect : Effect
	{
		/// <summary>
		/// 出现方位
		/// </summary>
		public enum AppearDirection
		{
			None,
			Left,
			Right,
			Center,
			Up
		}

		/// <summary>
		/// 进入方式
		/// </summary>
		public enum TargetType
		{
			None,
			CURRENT,//当前
			CENTER,//屏幕中心
			TOP,//顶部
			BOTTOM,//底部
			LEFT,//左边
			RIGHT,//右边
			TOP_LEFT,//左上方
			TOP_RIGHT,//右上方
			BOTTOM_LEFT,//左下方
			BOTTOM_RIGHT,//右下方
		}

		/// <summary>
		/// 离开方式
		/// </summary>
		public enum DisAppearType
		{
			None,
			AppearPoint,//出现方式的反向
			OppositeAppearPoint,//出现方式的正向
		}

		/// <summary>
		/// 出现方式
		/// </summary>
		public AppearDirection appearDirection;

		/// <summary>
		/// 目标出现方式类型
		/// </summary>
		public TargetType targetType =  TargetType.None;

		/// <summary>
		/// 离开方式
		/// </summary>
		public DisAppearType disAppearType =  DisAppearType.AppearPoint;

		/// <summary>
		/// 目标偏移[右上角为正方向]
		/// </summary>
		public Vector2 targetOffset = Vector2.zero;

		/// <summary>
		/// 出现偏移
		/// </summary>
		public float appearOffset = 1;

		/// <summary>
		/// 出现的动画
		/// </summary>
		public Ease easeShow = Ease.InBack;

		/// <summary>
		/// 离开的动画
		/// </summary>
		public Ease easeDisappear;

		/// <summary>
		/// 时间
		/// </summary>
		public float tweenTime = 0.5f;

		/// <summary>
		/// 离开时间
		/// </summary>
		public float tweenTimeDisappear = 0.5f;

		/// <summary>
		/// 离开后是否 隐藏 删除
		/// </summary>
		public bool disAppearAffterEffect = true;

		/// <summary>
		/// 效果之后，飞碟会飞回去
		/// </summary>
		public bool showMoveBackEffect = false;

		/// <summary>
		/// 目标向量
		/// </summary>
		private Vector3 m_targetPos ;

		/// <summary>
		/// 出现向量
		/// </summary>
		private Vector3 m_appearPos ;

		/// <summary>
		/// 最好指定位置
		/// </summary>
		protected Vector3 targetPos {
			get {
				return m_targetPos;
			}
		}

		/// <summary>
		/// 最好指定位置
		/// </summary>
		protected Vector3 appearPos {
			get {
				return m_appearPos;
			}
		}


		protected override void Start ()
		{
			if (effectTarget == null) {
				effectTarget = transform;
			}

			m_targetPos = getTargetPosition ();
			m_appearPos = getAppearPosition (m_targetPos);
			effectTarget.position = m_appearPos;
			if (autoShow)
			delayShow (delay);
		}




		/// <summary>
		/// Only the axes named by appearDirection change. Example with target (2, 1) and
		/// appearOffset 1: Left gives (1, 1), Up gives (2, 2), and Center gives world (0, 0) with z
		/// kept. None gives the target itself, so the show tween has no distance to cover.
		/// </summary>
		Vector3 getAppearPosition (Vector3 targetPos)
		{
			Vector3 result = targetPos;
			switch (appearDirection) {
			case AppearDirection.Left:
				result.x = targetPos.x - appearOffset;	
				break;
			case AppearDirection.Right:
				result.x = targetPos.x + appearOffset;	
				break;
			case AppearDirection.Center:
				result.x = 0;	
				result.y = 0;	
				break;
			case AppearDirection.Up:
				result.y = targetPos.y + appearOffset;	
				break;
			}
			return result;
		}

		/// <summary>
		/// 获取目标位置
		/// </summary>
		/// <returns>The target position.</returns>
		Vector3 getTargetPosition ()
		{
			// None and CURRENT both keep the current world position; the other types take a screen
			// anchor from Native2dScreenUtil.
			Vector3 targetPos = effectTarget.position;
			switch (targetType) {
			case TargetType.CURRENT:
				targetPos = effectTarget.position;
				break;
			case TargetType.CENTER:
				targetPos = Native2dScreenUtil.GetScreenCenter ();
				break;
			case TargetType.TOP:
				targetPos = Native2dScreenUtil.GetScreenTopCenter ();
				break;
			case TargetType.BOTTOM:
				targetPos = Native2dScreenUtil.GetScreenBottomCenter ();
				break;
			case TargetType.LEFT:
				targetPos = Native2dScreenUtil.GetScreenMiddleLeft ();
				break;
			case TargetType.RIGHT:
				targetPos = Native2dScreenUtil.GetScreenMiddleRight ();
				break;
			case TargetType.TOP_LEFT:
				targetPos = Native2dScreenUtil.GetScreenTopLeft ();
				break;
			case TargetType.TOP_RIGHT:
				targetPos = Native2dScreenUtil.GetScreenTopRight ();
				break;
			case TargetType.BOTTOM_LEFT:
				targetPos = Native2dScreenUtil.GetScreenBottomLeft ();
				break;
			case TargetType.BOTTOM_RIGHT:
				targetPos = Native2dScreenUtil.GetScreenBottomRight ();
				break;
			}
			// targetOffset is added unscaled, and z always comes from the target, so the effect
			// never changes depth. Example: CURRENT at (0, 0, 5) with offset (0.5, -1) gives (0.5,
			// -1, 5).
			float scale = 1f;
			targetPos.x += (this.targetOffset.x * scale);
			targetPos.y += (this.targetOffset.y * scale);
			targetPos.z = effectTarget.position.z;
			return targetPos;
		}

		public override void show ()
		{
			if (showMoveBackEffect) {
				
				// Overshoots past the target by 10% of the travel vector, then settles back.
				// Example with appear (-1, 0) and target (0, 0): it moves to 0 over tweenTime, to
				// 0.1 in 0.2 s, then back to 0 in 0.1 s. showEnd fires only after the whole
				// sequence ends.
				Vector3 v3 =  m_targetPos - m_appearPos;
				Vector3 backPos = m_targetPos + new Vector3(v3.x*0.1f,v3.y*0.1f,0);
				Sequence mySequence = DOTween.Sequence ();

				mySequence.Append(effectTarget.DOMove (m_targetPos, tweenTime, false).SetEase(easeShow)).
				Append(effectTarget.DOMove (backPos, 0.2f,false)).
					Append(effectTarget.DOMove (m_targetPos, 0.1f,false));
	
				
				mySequence.Play().OnComplete(() => 
					{
						showEnd (); 
					}
				);
			} else {
				
				effectTarget.DOMove (m_targetPos, tweenTime, false).SetEase (easeShow).OnComplete (() => {
					showEnd ();
				});
			}

		}

		public override void disAppear ()
		{
			Vector3 disp = getDisAppearPosition (m_appearPos, m_targetPos);

			//先执行移动效果再隐藏
			effectTarget.DOMove (disp, tweenTimeDisappear, false).SetEase (easeDisappear).OnComplete (() => {
				// Hides the target, then destroys the effect's own object: the target itself or the view
				// that holds it.
				if(disAppearAffterEffect)
				{
					effectTarget.gameObject.SetActive(false);
					UnityEngine.Object.Destroy(gameObject);
				}
			});
			
		}

		/// <summary>
		/// AppearPoint returns to the appear point. OppositeAppearPoint mirrors the appear point
		/// through the target, so appear (-1, 0) with target (0, 0) gives (1, 0). None keeps the
		/// current position, so the tween just runs out its time in place.
		/// </summary>
		Vector3 getDisAppearPosition (Vector3 appearPos, Vector3 targetPos)
		{
			Vector3 result=effectTarget.position;
			switch (disAppearType) {
			case DisAppearType.AppearPoint:
				result = appearPos;	
				break;
			case DisAppearType.OppositeAppearPoint:
				Vector3 offset = targetPos - appearPos;
				result = targetPos + offset;	
				break;
			}
			return result;
		}

	}
}
