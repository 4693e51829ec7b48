/*
 * Base behaviour for a level. It wires two sliding side lists, spawns a draggable image when an
 * item is dragged out of either list, and reports where that image lands through overridable
 * hooks. Start binds the list callbacks and builds the map and next buttons under the Canvas.
 * OnLoadedComplete records the lists' rest position and slides the first list in. A pick in the
 * first list records choosName and swaps to the second list, whose picks are broadcast with that
 * name. During a drag the lists forward pointer events to moveSprite, whose collision tool calls
 * onSpriteEnterRect. The next and map buttons end the level through notifications.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 所有关卡运行的基类；需直接声明对应的Controller继承该类；
/// </summary>
public class LevelController : BaseLayer
{

    /// <summary>
    /// 选择图片的列表
    /// </summary>
    protected TouchScrollRect scrollView2;
    /// <summary>
    /// 选择控件的列表
    /// </summary>
    protected TouchScrollRect scrollView1;

    /// <summary>
    /// 是否是首次运行该游戏
    /// </summary>
    protected bool isFirstShow;

    /// <summary>
    /// scrollview的移动偏移量
    /// </summary>
    private float scrollOffset;

    /// <summary>
    /// The current drag image, set by createMoveImage and cleared only by its own tween-over
    /// callback, so it stays non-null while it tweens back.
    /// </summary>
    protected UGUIDrag moveSprite;

    /// <summary>
    /// Name of the item last clicked or dragged from scrollView1. It names each drag image and
    /// travels with the second list's index in the onListViewClicked notification.
    /// </summary>
    protected string choosName;
    /// <summary>
    /// Hand-off from removeCollider to Update; empty means nothing is pending.
    /// </summary>
    private string colliderName;

    protected UnityEngine.UI.Button cameraBtn;
    protected UnityEngine.UI.Button nextBtn;
    protected UnityEngine.UI.Button mapBtn;


    public struct AreaType
    {
        public UGUIDrag.TriggerType type;
        public Transform triggerPos;
        public float triggerRadius;
        public Vector2 triggerRange;

    }
    public ScreenCaptureRect screenRect;

    /// <summary>
    /// 演出动画载体
    /// </summary>
    public Transform content;
    /// <summary>
    /// 放大区域
    /// </summary>
    public Transform collisionLayer;
	protected Vector3 scrollViewPosition;
	/// <summary>
	/// Zoom guard. setScale sets it at once, but it is cleared only when setBack's move tween ends,
	/// so setScale calls during that 0.3 s return early.
	/// </summary>
	private bool isScaled;

    public LevelController()
    {
        scrollView1 = null;
        scrollView2 = null;
        isFirstShow = true;
        scrollOffset = 138.0f;
        moveSprite = null;
        choosName = string.Empty;
        colliderName = string.Empty;
		

    }
    /// <summary>
    /// 通过外界的消息删除了该collider,删除item状态
    /// </summary>
    private void Update()
    {
        // Runs on the Update after removeCollider. The list item is disabled only when the manager
        // returns no colliders for the name, so an item with colliders still registered stays
        // enabled. The name is cleared either way.
        if (colliderName != string.Empty)
        {
            if (scrollView1 != null)
            {
                Collider2D[] colliders = SingleTon<CollisionManager>.Instance.getCollidersByName(colliderName);
				if (colliders == null || colliders.Length == 0)
                {
                    scrollView1.setItemEnabled(colliderName, false, true);
                }
            }
            colliderName = string.Empty;
        }
    }
    /// <summary>
    /// 删除collider.会同时删除对应的scrollItem
    /// </summary>
    protected void removeCollider(Collider2D collider)
    {
        // Records the name, unregisters it and destroys the collider's object; disabling the list
        // item is left to Update.
        this.colliderName = collider.name;
        SingleTon<CollisionManager>.Instance.removeCollider(colliderName);
        GameObject.Destroy(collider.gameObject);
        if (scrollView1 != null)
        {
            foreach (ScrollViewItem item in this.scrollView1.getItems())
            {
                // The first item whose name is contained in the collider name wins, so collider
                // key2 maps to item key. With no match, the collider's own name is kept.
                if (this.colliderName.Contains(item.name))
                {
                    this.colliderName = item.name;
                    break;
                }
            }
        }

    }
    protected override void Start()
    {
        base.Start();

        //绑定选择控件的列表事件
        Transform scroll1 = transform.Find("scroll1");
        if (scroll1)
        {
            // Both lists share the drag, drag-end and lock handlers and differ in click and
            // drag-begin. Only scroll2 gets a tip prefab path and a back button.
            scrollView1 = scroll1.GetComponent<TouchScrollRect>();
            scrollView1.clickEvent = this.onFirstChooseClicked;
            scrollView1.dragBeginEvent = this.onFirstScrollViewDragBegan;
            scrollView1.dragEndEvent = this.onScrollViewDragEnded;
            scrollView1.dragEvent = this.onScrollViewDraged;
            scrollView1.touchLocked = this.onScrollViewLockUsed;
         
        }
        //绑定选择图片的列表事件
        Transform scroll2 = transform.Find("scroll2");
        if (scroll2)
        {
            scrollView2 = scroll2.GetComponent<TouchScrollRect>();
            scrollView2.clickEvent = this.onSecondChooseClicked;
            scrollView2.dragBeginEvent = this.onSecondScrollViewDragBegan;
            scrollView2.dragEndEvent = this.onScrollViewDragEnded;
            scrollView2.dragEvent = this.onScrollViewDraged;
            scrollView2.touchLocked = this.onScrollViewLockUsed;
            scrollView2.tipName = "prefeb/tip";

            //scroll2的返回按钮
            Transform backBtn = scroll2.Find("back");
            if (backBtn)
            {
                backBtn.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(this.onBackClicked);
            }
        }
        GameObject canv = GameObject.Find("Canvas");
        // Stored in canvas, which later parents the drag images and the finish particle.
        canvas = canv.transform;

        mapBtn = Resources.Load<UnityEngine.UI.Button>("prefeb/map");
        // The loaded prefab is replaced by its instance, so later changes touch only the copy.
        // Clicks arrive through UITouchScale.onTouchClick.
        mapBtn = Instantiate(mapBtn);
        mapBtn.GetComponent<UITouchScale>().onTouchClick.AddListener(onMapClicked);
        RectTransform mapTransform = mapBtn.GetComponent<RectTransform>();
        mapTransform.SetParent(canv.transform);
        mapTransform.localScale = Vector3.one;
        // Subtracting the z component sets local z to 0 and keeps x and y. The anchored offsets
        // put the next button 100 units below the map button.
        mapTransform.localPosition -= new Vector3(0, 0, mapTransform.localPosition.z);
        mapTransform.anchoredPosition = new Vector3(-20, -20, 0);
        nextBtn = Resources.Load<UnityEngine.UI.Button>("prefeb/next");
        nextBtn = Instantiate(nextBtn);
        nextBtn.GetComponent<UITouchScale>().onTouchClick.AddListener(onNextClicked);
        RectTransform nextTransform = nextBtn.GetComponent<RectTransform>();
        nextTransform.SetParent(canv.transform);
        nextTransform.localScale = Vector3.one;
        nextTransform.localPosition -= new Vector3(0, 0, nextTransform.localPosition.z);
        nextTransform.anchoredPosition = new Vector3(-20, -120, 0);


		// Only the next button's Image is turned off at start; its Button component is left as is.
		setNextVisibled (false);


    }
		
    protected override void OnLoadedComplete()
    {
        base.OnLoadedComplete();

        if (scrollView1)
        {
			// scrollViewPosition is the list's rest position; every show and hide tween is an offset
			// from it, and scrollView2 uses the same base, so both lists must share that local position.
			scrollViewPosition = scrollView1.transform.localPosition;
            // Matches isFirstShow starting true. Without scrollView1, nothing slides in and
            // scrollViewPosition stays zero.
            this.showFirstScrollView();
        }
    }


	#region button handle
	/// <summary>
	/// On camera button clicked
	/// </summary>
	protected virtual void onCameraClicked()
	{
		if (screenRect != null)
		{
		}
		AudioManager.Instance.PlaySoundEffect("UI/camera");

		Transform banner =Resources.Load<Transform>("prefeb/photobanner");
		banner = Instantiate<Transform>(banner);
		banner.SetParent(GameObject.Find("Canvas").transform);
		banner.localScale = Vector3.one;
		banner.localPosition = new Vector3(0.55f,0,0);
	}

        /// <summary>
        /// Hook for the touchLocked callback of both lists; it does nothing here.
        /// </summary>
        protected virtual void onScrollViewLockUsed(int index, PointerEventData data)
        {
        }

    /// <summary>
    /// 控件点击下一步按钮
    /// </summary>
    public virtual void onNextClicked()
    {
        if (cameraBtn != null)
        {
			cameraBtn.enabled = false;  
        }
        mapBtn.enabled = false;
        this.setNextEnabled(false);
        // levelCount rises before judgeMapLock, so that call sees the new count; both lists then
        // slide out over 0.4 s.
        AppConfigs.levelCount += 1;
        AppConfigs.judgeMapLock();
        this.hideFirstScrollView();
        this.hideSecondScrollView();
        StartCoroutine(change());     //函数结束
        
    }
    protected virtual void onMapClicked()
    {
        // Also advances levelCount, but does not call judgeMapLock or hide the lists; Go2Map is
        // posted at once.
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        this.setNextEnabled(false);
        AppConfigs.levelCount += 1;
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("Go2Map");     //函数结束

    }
    /// <summary>
    /// 控件点击下一关按钮
    /// </summary>
    private IEnumerator change()
    {
        // The 0.5 s wait outlasts the 0.4 s hide tweens. The particle then plays at (0, -561, 1)
        // under canvas, and OnSceneDone is posted 2.5 s after the click.
        yield return new WaitForSeconds(0.5f);
        
        showUnityParticle("prefeb/particles_finishlevel", canvas, new Vector3(0, -561, 1));
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        yield return new WaitForSeconds(2f);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("OnSceneDone");
    }
    protected void setNextVisibled(bool visible)
    {
        // Writes the Image state only when it differs from the requested one.
        if (nextBtn.GetComponent<Image>().enabled != visible)
        {
            nextBtn.GetComponent<Image>().enabled = visible;
        }
    }
    protected void setNextEnabled(bool enable)
    {
        nextBtn.enabled = enable; 
    }
    #endregion scrollview绑定事件

    /// <summary>
    /// 当控件被销毁时执行
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    protected virtual void onBackClicked()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        // Swaps back to the hidden list, as tracked by isFirstShow.
        this.changeScrollView();

    }

    /// <summary>
    /// 第一个scrollview中的元素被点击；这里只提供覆盖以使用；应确保基类super最先调用
    /// </summary>
    protected virtual void onFirstScrollViewClicked(int index, Vector3 nowPoint) { }

    /// <summary>
    /// 第二个scrollview中的元素被点击；这里只提供覆盖以使用；应确保基类super最先调用
    /// </summary>
    protected virtual void onSecondScrollViewClicked(int index, Vector3 nowPoint) { }
    /// <summary>
    /// 通过第一个scrollview点击某个对象
    /// </summary>
    private void onFirstChooseClicked(int index, PointerEventData data)
    {
        AudioManager.Instance.PlaySoundEffect("UI/show");
        // choosName is set before the hook so an override already sees it. changeScrollView then
        // hides this list and shows the second.
        this.choosName = scrollView1.getItems()[index].name;
        this.onFirstScrollViewClicked(index, data.position);
        this.changeScrollView();
    }
    /// <summary>
    /// 通过第二个scrollview中点击某个对象;此处会通知具体关卡的处理方式
    /// </summary>
    private void onSecondChooseClicked(int index, PointerEventData data)
    {
        AudioManager.Instance.PlaySoundEffect("UI/show");
        Notification notif = new Notification();
        List<System.Object> lstObj = new List<System.Object>();
        // The payload holds the index at 0 and choosName at 1, and listeners read it by position.
        // It is posted before the subclass hook runs.
        lstObj.Add(index);
        lstObj.Add(choosName);
        notif.setGameDatas(lstObj);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("onListViewClicked", notif);
        this.onSecondScrollViewClicked(index, data.position);
    }

    /// <summary>
    /// 控件的拖动事件;将所有拖动信息传给中间bg image
    /// </summary>
    protected void onScrollViewDraged(int index, PointerEventData data)
    {
        // Null when no drag is active or once the drag image has finished tweening back; the event
        // is then dropped.
        if (moveSprite)
        {
            moveSprite.OnDrag(data);
        }
    }

    private void onFirstScrollViewDragBegan(int index, PointerEventData data)
    {
        // Set before createMoveImage, which names the drag image from choosName.
        this.choosName = scrollView1.getItems()[index].name;
        //根据列表的item,绑定前置控件待拖动创建时的精灵
        Sprite sprite = getSprite(index);
      
        bool isonce = FirstIsOnceTouch(index);
        //如果scrollview1的所有内容都是直接应用，直接取原始sprite
        if (sprite == null)
        {
            // Used when getSprite returns null, as the base version does: the list item's own
            // Image sprite.
            sprite = scrollView1.getItems()[index].GetComponent<UnityEngine.UI.Image>().sprite;
        }
        this.createMoveImage(data, sprite, isonce);
        this.FirstItemArea();
    }

    /// <summary>
    /// choosName is not updated here, so the drag image keeps the name picked in the first list.
    /// </summary>
    private void onSecondScrollViewDragBegan(int index, PointerEventData data)
    {
	
        //根据列表的item,绑定后续控件待拖动创建时的精灵
        Sprite sprite = getSecondViewSprite(index);
        bool isonce = SecondIsOnceTouch(index);
        //如果scrollview2的所有内容都是直接应用，直接取原始sprite
        if (sprite == null)
        {
            sprite = scrollView2.getItems()[index].GetComponent<UnityEngine.UI.Image>().sprite;
        }

        this.createMoveImage(data, sprite, isonce);
        this.SecondItemArea();
    }


    /// <summary>
    /// 上层关卡进入时绑定具体逻辑需要的子Image
    /// </summary>
    protected virtual Sprite getSprite(int index) { return null; }
    /// <summary>
    /// 下层关卡进入时绑定具体逻辑需要的子Image
    /// </summary>
    protected virtual Sprite getSecondViewSprite(int index) { return null; }
	/// <summary>
	/// Defaults of true make the drag image report one hover and then return. FirstItemArea and
	/// SecondItemArea run right after the image is created.
	/// </summary>
	protected virtual bool FirstIsOnceTouch(int index) {return true;}
    protected virtual bool SecondIsOnceTouch(int index) { return true; }
	protected virtual void FirstItemArea(){}
    protected virtual void SecondItemArea(){}
    protected virtual void onScrollViewDragEnded(int index, PointerEventData data)
    {
        
        // Order: the drag image gets OnEndDrag, then the OnDragEnd hook runs, then
        // destroyMoveSprite sends the image back.
        if (moveSprite)
        {
            moveSprite.OnEndDrag(data);
        }
        
        OnDragEnd();
        this.destroyMoveSprite();
    }

    protected virtual void OnDragEnd()
    {
    
    }
    /// <summary>
    /// 创建拖动交互元件
    /// </summary>
    private void createMoveImage(PointerEventData data, Sprite sprite, bool isOnce)
    {
        this.moveSprite = Resources.Load<UGUIDrag>("prefeb/dragImage");

        this.moveSprite = Instantiate(this.moveSprite);
        // Placed at the pointer's world point with z 10. SetParent keeps that world position while
        // moving the image under canvas.
        this.moveSprite.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(data.position).x, Camera.main.ScreenToWorldPoint(data.position).y, 10);
        this.moveSprite.transform.SetParent(canvas);
        this.moveSprite.transform.localScale = Vector3.one;
        var image = moveSprite.GetComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        this.moveSprite.name = choosName;
        this.moveSprite.releaseAutoBack = true;
        this.moveSprite.backEffect = UGUIDrag.DragBackEffect.TweenPosition;
        this.moveSprite.backDuring = 0.1f;
        // Destroys the finished object, and clears moveSprite only if it still points at that
        // object, so a newer drag image is not lost when an older one finishes.
        moveSprite.OnTweenOverAction += obj =>
        {
            Destroy(obj.gameObject);
            if (this.moveSprite == obj) this.moveSprite = null;
        };
        CollisionTriggerTool cmp = moveSprite.GetComponent<CollisionTriggerTool>();
        cmp.layerPath = "Canvas/collisionLayer";
        // Once mode: the first hover calls onSpriteEnterRect and then sends the image back.
        // Otherwise every hover calls it and the drag continues. Both lambdas read the moveSprite
        // field at event time.
        if (isOnce)
        {
            cmp.sendHoverEvtOnce = true;
            cmp.onHoverCollisionsEvt.AddListener(() =>
            {
                var collider = cmp.currentCollider;
                onSpriteEnterRect(collider, moveSprite.transform.position);
                this.destroyMoveSprite();
            });
        }
        else
        {
            cmp.onHoverCollisionsEvt.AddListener(() =>
            {
                var collider = cmp.currentCollider;
                onSpriteEnterRect(collider, moveSprite.transform.position);
            });
        }

        StartCoroutine(startDrag(data));
    }
    /// <summary>
    /// 删除交互元件
    /// </summary>
    public void destroyMoveSprite()
    {
        // Without a drag image, this does nothing. Destruction is not immediate: BackPosition
        // starts the return tween, and the handler added here destroys the object when it ends.
        if (this.moveSprite)
        {
            this.moveSprite.BackPosition();
            moveSprite.OnTweenOverAction += obj => 
            {
                Destroy(obj.gameObject);
                if (this.moveSprite == obj) this.moveSprite = null;
            };
        }
    }

    /// <summary>
    /// 当拖动控件在collider中停留时触发;基类方法;由具体关卡实现
    /// </summary>
    protected virtual void onSpriteEnterRect(Collider2D collider, Vector3 position)
    {

    }

    /// <summary>
    /// 激活监听；OnDrag/OnEndDrag也需要调用
    /// </summary>
    private IEnumerator startDrag(PointerEventData data)
    {
        // OnBeginDrag is sent at the end of the frame, after the instance is set up and parented,
        // rather than from inside the list's drag-begin callback.
        yield return new WaitForEndOfFrame();
        moveSprite.OnBeginDrag(data);
    }


    protected void playButtonSound()
    {
        AudioManager.Instance.PlaySoundEffect(string.Empty);
    }


    protected void changeScrollView()
    {
        // isFirstShow is true while the first list is on screen, and it flips after the tweens
        // start.
        if (isFirstShow)
        {
            this.hideFirstScrollView();
            this.showSecondScrollView();
        }
        else
        {
            this.showFirstScrollView();
            this.hideSecondScrollView();
        }
        isFirstShow = !isFirstShow;
    }
    protected void showFirstScrollView()
    {
		AudioManager.Instance.PlaySoundEffect("UI/side_bar_open");
		// Showing slides right of scrollViewPosition by 138 over 0.8 s; hiding slides left by 138
		// over 0.4 s.
		scrollView1.transform.DOLocalMove(scrollViewPosition + new Vector3(scrollOffset, 0, 0), 0.8f);

    }
    protected void showSecondScrollView()
    {
		AudioManager.Instance.PlaySoundEffect("UI/side_bar_open");
        // Before sliding in, the content is offset by its height minus the viewport height, then
        // animated back to 0 over 0.5 s after the slide. Content 1000 tall in a 600 viewport
        // starts at y 400.
        scrollView2.content.anchoredPosition = new Vector3(0,scrollView2.content.sizeDelta.y-scrollView2.viewport.sizeDelta.y);
        scrollView2.transform.DOLocalMove(scrollViewPosition + new Vector3(scrollOffset, 0, 0), 0.8f).OnComplete(()=>
            {
                scrollView2.content.DOAnchorPos(Vector2.zero, 0.5f);
            });


    }
    protected void hideFirstScrollView()
    {
		scrollView1.transform.DOLocalMove(scrollViewPosition + new Vector3(-scrollOffset, 0, 0), 0.4f);
    }
    protected void hideSecondScrollView()
    {
        scrollView2.transform.DOLocalMove(scrollViewPosition + new Vector3(-scrollOffset, 0, 0), 0.4f);
        

    }
	/// <summary>
	/// 显示cocos中的particle效果;适用于spine在其之上的
	/// </summary>
    protected Particle2DUGUI showUGUIParticle(string path, Transform parent, Vector3 postion)
    {
        // The caller owns the returned particle; nothing here stops or destroys it.
        var particle = Resources.Load<Particle2DUGUI>(path);
        particle = Instantiate(particle);
        particle.transform.SetParent(parent);
        particle.transform.localScale = Vector3.one;
        particle.rectTransform.localPosition = postion;
        particle.Play();
        return particle;
    }
    /// <summary>
    /// 显示unity中的particle效果
    /// </summary>
    protected ParticleSystem showUnityParticle(string path, Transform parent, Vector3 postion)
    {

        // Same steps as showUGUIParticle, but for a ParticleSystem positioned through transform.
        var particle = Resources.Load<ParticleSystem>(path);
        particle = Instantiate(particle);
        particle.transform.SetParent(parent);
        particle.transform.localScale = Vector3.one;
        particle.transform.localPosition = postion;
        particle.Play();
        return particle;
    }
    /// <summary>
    /// 放大content到关卡区域
    /// </summary>
	protected void setScale(Collider2D collider = null)
    {
		// Repeated calls while zoomed are ignored, so the collisionLayer doubling below cannot
		// compound.
		if (isScaled)
		{
			return;
		}
		isScaled = true;
		content.DOScale(2,0.3f);

		if (collider != null)
		{
			// The content moves by minus 0.02 times the collider's local position, blended with
			// other move tweens; a collider at (100, 50) gives (-2, -1). On completion the drag
			// image's indicators are rebuilt, so moveSprite must still exist then.
			content.DOBlendableLocalMoveBy(-collider.transform.localPosition * 0.02f,0.3f).OnComplete(()=>
			{
				moveSprite.GetComponent<CollisionTriggerTool>().removeIndicators();
				moveSprite.GetComponent<CollisionTriggerTool>().showIndicators();
			});
		}

        if (collider != null)
        {
            // Changes at once, without a tween: the scale doubles and the layer moves by minus
            // twice the collider's position, (-200, -100) for that collider.
            collisionLayer.localScale *= 2;
            collisionLayer.localPosition -= collider.transform.localPosition * 2;
        }

    }
    /// <summary>
    /// 将演出区域content变回原来的大小
    /// </summary>
    protected void setBack(Collider2D collider = null)
    {
		if (!isScaled)
		{
			return;
		}
		// Content returns to scale 1 at the local origin, which is taken as its rest position.
		// collisionLayer is reset only when a collider is passed.
		content.DOScale(1,0.3f);
		content.DOLocalMove(Vector3.zero,0.3f).OnComplete(()=>
		{
			isScaled = false;
		});

        if (collider != null)
        {
            collisionLayer.localScale = Vector3.one;
            collisionLayer.localPosition = Vector3.zero;
        }
    }
}
