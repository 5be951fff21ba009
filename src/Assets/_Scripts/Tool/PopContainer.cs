/*
 * Base class for pop-up views, which appear and disappear through Show. A view can be hidden by
 * deactivating it, by moving it to OUT_VEC (y = 10000) with its position cached, or at the end of
 * a position or scale tween. Full-screen views also move their sibling children of the ui root
 * off-screen. The positions of those siblings are recorded in UIManager slots indexed by the
 * static hiddenDepth, and closing the view restores them. The static FULL_SCREEN_NUMS counts
 * full-screen views that are shown: FixedUpdate raises it, and UpdateCullState lowers it, undoing
 * the camera mask and layering once it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
public class PopContainer : UIContainer
{
    /// <summary>
    /// Dispatched by Show(false) when the state actually changes and a dispatcher exists.
    /// </summary>
    public const string EVENT_CLOSE = "eventClose";
    /// <summary>
    /// Set by another view's FullScreenShow after it moved this view to OUT_VEC; ToShow then puts
    /// the view back at _prePos.
    /// </summary>
    private bool _needResetPos = false;

    private Vector3 _prePos;

    private Transform _myTransform;

    public bool needResetPos
    {
        get
        {
            return _needResetPos;
        }
        set
        {
            _needResetPos = value;
        }
    }

    /// <summary>
    /// Lazily caches gameObject.transform the first time it is read.
    /// </summary>
    public Transform myTransform
    {
        get
        {
            if (_myTransform == null)
            {
                _myTransform = gameObject.transform;
			}
			return _myTransform;
		}
		set
		{
			_myTransform = value;		
		}
    }

    /// <summary>
    /// Moves the resolved parent, not this object.
    /// </summary>
    public void ResetViewPosition(float x=0f,float y=0f){
		if (parent != null) {
            parent.transform.localPosition = new Vector3(x, y);
		}
	}


	/// <summary>
	/// When true, BaseShow never calls SetActive; it moves the object to OUT_VEC and back, keeping
	/// the visible position in cachePos.
	/// </summary>
	protected bool hideOutScreen = false;
	
	protected Vector3 cachePos = Vector3.zero;
	
	/// <summary>
	/// Once turns into Never after the first show, so the depth reordering in BaseShow runs a
	/// single time.
	/// </summary>
	public enum ResetDepthType
	{
		Always,
		Once,
		Never
	}

	/// <summary>
	/// Read by full-screen views when hiding others. setActive (the default) and objects without a
	/// PopContainer are moved to OUT_VEC and saved in UIManager. show is moved to OUT_VEC and
	/// remembers _prePos. alwaysShow is left in place.
	/// </summary>
	public enum enumHideType
	{
		alwaysShow = 0,
		setActive = 1,
		show = 2
	}

	protected ResetDepthType resetDepthOnce = ResetDepthType.Always;
	private GameObject _parent;
	/// <summary>
	/// The first read resolves to the transform parent, or to the ui root when there is none, and
	/// caches the result; reparenting later does not change it.
	/// </summary>
	public GameObject parent
	{
		get
		{
			if (_parent == null)
			{
				if (gameObject.transform.parent == null)
				{
                    _parent = GameUITools.ui.gameObject;
				}
				else
				{
					_parent = gameObject.transform.parent.gameObject;
				}
			}
			
			return _parent;
		}
		set
		{
			_parent = value;
		}
	}

	public bool isShowing = false;

    /// <summary>
    /// Returns false while this object, or any ui root child that IsChild matches with it, sits at
    /// OUT_VEC height; only the y value is compared.
    /// </summary>
    public bool GetIsShowing()
    {
        if (myTransform.localPosition.y == OUT_VEC.y)
	    {
            return false;
	    }

        for (int i = 0; i < GameUITools.ui.gameObject.transform.childCount;i++)
        {
            GameObject go = GameUITools.ui.gameObject.transform.GetChild(i).gameObject;
            if(GameUITools.IsChild(this.gameObject, go)){
                if (go.transform.localPosition.y == OUT_VEC.y)
                {
                    return false;
                }
            }
        }

	    return isShowing;
    }

    /// <summary>
    /// Brings this object, its matching ui root child and the cover panel back from OUT_VEC. The
    /// object and child go to the position UIManager stored for this object, and the panel goes to
    /// IN_VEC.
    /// </summary>
    public void ResetSelfVec()
    {
        
		if (myTransform.localPosition.y == OUT_VEC.y) {
			transform. localPosition = Utils.UIManager.inst.getobjPositon(this.gameObject);
		} 

		if (isShowCoverPanel && coverPanel.gameObject.transform.localPosition.y == OUT_VEC.y) {
			coverPanel.gameObject.transform.localPosition = IN_VEC;
		}

        for (int i = 0; i < GameUITools.ui.gameObject.transform.childCount; i++)
        {
            GameObject go = GameUITools.ui.gameObject.transform.GetChild(i).gameObject;
            if (this.gameObject != null && GameUITools.IsChild(this.gameObject, go))
            {
                if (go.transform.localPosition.y == OUT_VEC.y)
				{
				
					go.transform.localPosition = Utils.UIManager.inst.getobjPositon(this.gameObject);
				}
            }
        }
        ApplyFocusType();
    }

	// show 重写
	protected virtual void ToShow()
	{
		// _prePos is restored before the tween or BaseShow, so those start from the position held
		// before a full-screen view hid this one. Tween down wins if both tween flags are set.
		if(_needResetPos) myTransform.localPosition = _prePos;

		if (isShowTweenDown)
		{
			ShowTweenDown();
		}
		else if (isShowTweenScale)
		{
			ShowTweenScale();
		}
		else BaseShow();
	}

	/// <summary>
	/// The parameter shadows the field, so this.isShowing is the old state until the change branch
	/// assigns it.
	/// </summary>
	public void Show(bool isShowing = true)
	{
		// Registration and the guide notification run on every call with true, including repeated
		// shows.
		if (isShowing && UIController.inst != null)
			UIController.inst.AddView(this);
		if (isShowing && GuideModel.instance != null)
			GuideModel.instance.OpenUiNotify(name, gameObject);
		
		// Full-screen views always get an opaque cover panel.
		if (fullScreen){
			isShowCoverPanel = true;
			coverAlpha = 1f;
		}
		
		// A real state change runs the show or hide transition. A repeated call only re-applies
		// the full-screen hiding and cull state.
		if(this.isShowing != isShowing)
		{
			this.isShowing = isShowing;
			ToShow();
            if (!isShowing)
            {
                FullScreenShow();
                UpdateCullState();
                if(dispatcher != null) 
                    DispatchEvent(new CustomEvent(EVENT_CLOSE));
            }
            else
            {
                // On show, FullScreenShow and UpdateCullState are deferred through
                // FrameSlicer.Delay. On hide they run at once, after ToShow.
                Action toShow = () => DelayFullScreeanShow(true);
                FrameSlicer.Delay(toShow);
            }

		}else{
			FullScreenShow();
			UpdateCullState();
			if(isShowing) ResetSelfVec();
		}

		if (isShowing)
		{
			// Runs once per instance. Every CommonViewAtlas sprite whose name starts with
			// panel-bgC drops one depth step, and the one named panel-bgC_1 becomes bgSprite.
			if(fullScreen && !isSearchBgSprite){
					UISprite[] us = gameObject.GetComponentsInChildren<UISprite>(true);
					List<UISprite> list = us.ToList();
					Action<UISprite> finder = (UISprite s) => {
						if(s.atlas!=null && s.spriteName.StartsWith("panel-bgC") && s.atlas.name=="CommonViewAtlas"){
							s.depth = s.depth - 1;
							if(s.spriteName=="panel-bgC_1"){
								bgSprite = s;
							}
						}
					};
					list.ForEach(finder) ;
				isSearchBgSprite = true;
			}

			// An effect holder named bgEffect123 under bgSprite's parent is reused. Otherwise a
			// 1140x740 texture is created at bgSprite's depth to hold it. The effect replays on
			// every show.
			if(bgSprite != null){
				if(bgEffect == null){
					bgEffect = GameUITools.FindChild<UIEffectDisplay>(bgSprite.transform.parent.gameObject, "bgEffect123");
				}
				if(bgEffect == null){
					UITexture tex = NGUITools.AddWidget<UITexture>(this.gameObject);
					tex.transform.parent = bgSprite.transform.parent;
					tex.name = "bgEffect123";
					tex.width = 1140;
					tex.height = 740;
					bgEffect = tex.gameObject.AddComponent<UIEffectDisplay>();			
					tex.depth = bgSprite.depth;
				}
				bgEffect.PlayEffect(16046,new Vector3(0,0,3));
			}
		}else{
			// Hiding destroys every UIEffectDisplay effect under this object, the background one
			// included.
			ClearEffect();
		}
	}

	

    private bool isSearchBgSprite = false;
    private UISprite bgSprite;
    private UIEffectDisplay bgEffect;

    /// <summary>
    /// this == null catches a destroyed Unity object when the delayed call fires. Both branches
    /// refresh the hiding and cull state, and only a still-showing view is repositioned.
    /// </summary>
    private void DelayFullScreeanShow(bool toShow = true)
    {
        if (this == null)
            return;
        if (toShow == true)
        {
            FullScreenShow();
            UpdateCullState();
            if (isShowing) ResetSelfVec();
        }
        else
        {
            FullScreenShow();
            UpdateCullState();
        }
    }

    protected virtual PopContainer.enumHideType hideType {
		get {
			return PopContainer.enumHideType.setActive;
		}
	}

	/// <summary>
	/// Shared by all PopContainers. 1 means no full-screen layer is open. Hidden objects of the
	/// layer at depth d are kept in UIManager slot d - 1.
	/// </summary>
	private static int hiddenDepth = 1;
	private void FullScreenShow()
	{
		if (!fullScreen) 
			return;
		
		// Fetched before any increment, so with hiddenDepth 1 this is slot 1, which becomes the
		// slot of depth 2.
		Utils.UIManager.PopContainerData data =  Utils.UIManager.inst.hiddenObjectDic (hiddenDepth);
		Dictionary<GameObject,Vector3> dic = data.dic;
		if (isShowing) {
			if (parent == GameUITools.ui.gameObject || GameUITools.IsChild (this.gameObject, GameUITools.ui.gameObject)) {
				
				// Depth grows only when this slot is empty. Example: depth 1 and an empty slot 1
				// give depth 2, and slot 1 then collects the siblings hidden by the first layer.
				if(dic.Count == 0){
					hiddenDepth++;
					data.currentHiddenDepth = hiddenDepth;
				}
				
				for (int i = 0; i < GameUITools.ui.gameObject.transform.childCount; i++) {
					GameObject go = GameUITools.ui.gameObject.transform.GetChild (i).gameObject;
					if (GameUITools.IsChild (this.gameObject, go)) {
						// Containers that hold this view and were pushed off-screen by an earlier
						// layer are brought back to IN_VEC.
						if (go.transform.localPosition.y == OUT_VEC.y) {
							go.transform.localPosition = IN_VEC;
						}
					} else {


						// Only the first layer records siblings here. Inactive objects, this view,
						// its cover panel and commonView are skipped.
						if (hiddenDepth == 2) {
							if (go.activeSelf && go != this.gameObject && go != _coverPanel.gameObject && go != SystemController.commonView.gameObject ) {
								if (!dic.ContainsKey (go)) {
									dic [go] = go.transform.localPosition;
									// Positions are saved both in the slot dictionary and in
									// UIManager.
									Utils.UIManager.inst.SaveObjPosition (go, dic [go]);
								}
                                PopContainer pop = go.GetComponent<PopContainer>();
                                
								if (pop == null || pop.hideType == PopContainer.enumHideType.setActive) {
                                    go.transform.localPosition = OUT_VEC;
								} else {
									if (pop.hideType == PopContainer.enumHideType.alwaysShow) {
										continue;
									}
									pop.needResetPos = true;
									pop._prePos = pop.myTransform.localPosition;
									pop.myTransform.localPosition = OUT_VEC;
								}


								
								
							}
						}
					}
				}

				// The background layer is hidden only when the first full-screen layer opens.
				if (hiddenDepth == 2) {
					GameUITools.background.gameObject.transform.localPosition = OUT_VEC;
				}


				// Deeper layer, for example depth 3 opened from depth 2. Slot 1 (the first layer's
				// set) is hidden again, then the currently visible siblings go into this layer's
				// own slot.
				if (hiddenDepth > 2) {
				
					
					Utils.UIManager.PopContainerData preData;
					preData =  Utils.UIManager.inst.hiddenObjectDic (hiddenDepth - 2);
					foreach (var preDic in preData.dic) {

						var pre = preDic;
						
						if(pre.Key == null)
							continue;
						if (GameUITools.IsChild (this.gameObject, pre.Key)) {
							continue;
						}

						PopContainer pop = pre.Key.GetComponent<PopContainer>();
						if (pop == null || pop.hideType == PopContainer.enumHideType.setActive) {
							Utils.UIManager.inst.SaveObjPosition (pre.Key, pre.Key.transform.localPosition);
							pre.Key.transform.localPosition = OUT_VEC;
						} else {
							if (pop.hideType == PopContainer.enumHideType.alwaysShow) {
								continue;
							}
							pop.needResetPos = true;
							pop._prePos = pop.myTransform.localPosition;
							pop.myTransform.localPosition = OUT_VEC;
						}

					}

					Dictionary<GameObject,Vector3> currentData = new Dictionary<GameObject, Vector3>();
					for (int i = 0; i < GameUITools.ui.gameObject.transform.childCount; i++) {
						GameObject go = GameUITools.ui.gameObject.transform.GetChild (i).gameObject;
						if (GameUITools.IsChild (this.gameObject, go)) {

						}
						else{
							if(go.activeSelf && go != this.gameObject && go != _coverPanel.gameObject && go != SystemController.commonView.gameObject){
								currentData[go] = go.transform.localPosition;
							}
						}
					}

					//移除掉真正的最顶层
					for(int i = hiddenDepth;i-1>0;i--){
						Utils.UIManager.PopContainerData tmpData;
						tmpData = Utils.UIManager.inst.hiddenObjectDic (i-2);
						foreach(var tmpDic in tmpData.dic){
							var tmp = tmpDic; 
							if(currentData.ContainsKey(tmp.Key)){
								currentData.Remove(tmp.Key);
							}
						}
					}

					// Replaces this slot's dictionary, so closing this layer restores only what it
					// hid itself.
					data.dic = currentData;
					foreach (var aDic in data.dic) {

						var a = aDic;
						
						if(a.Key == null)
							continue;
						
                        PopContainer pop = a.Key.GetComponent<PopContainer>();
						if (pop == null || pop.hideType == PopContainer.enumHideType.setActive) {
							Utils.UIManager.inst.SaveObjPosition (a.Key, a.Key.transform.localPosition);
							a.Key.transform.localPosition = OUT_VEC;
						} else {
							if (pop.hideType == PopContainer.enumHideType.alwaysShow) {
								continue;
							}
							pop.needResetPos = true;
							pop._prePos = pop.myTransform.localPosition;
							pop.myTransform.localPosition = OUT_VEC;
						}
					}
				}
					
				 
			}
		} else {
		
			// Closing reads the slot of the current depth. Example: closing at depth 3 restores
			// slot 2 and returns to depth 2.
			Utils.UIManager.PopContainerData cur;
			cur = Utils.UIManager.inst.hiddenObjectDic (hiddenDepth - 1);  

			// An empty slot above depth 2 resets everything to the first layer. All UIManager
			// slots are cleared, the counter is zeroed and the background returns. If slot 1 is
			// empty too, depth drops to 1 and the method stops.
			if(hiddenDepth>2 && cur.dic.Count==0){
				hiddenDepth=2;
				cur = Utils.UIManager.inst.hiddenObjectDic (hiddenDepth - 1);  
				FULL_SCREEN_NUMS = 0;
				Utils.UIManager.inst.ClearHidenObjDic();
				GameUITools.background.gameObject.transform.localPosition = IN_VEC;
                Utils.UIManager.inst.NotifyChildPopInVec(GameUITools.background.gameObject);
				if(cur.dic.Count==0){ //找不到的情况 直接返回
					hiddenDepth--;
					return;
				}
			}

			foreach (var d in cur.dic) {
				
				var a = d;

				if(a.Key == null)
					continue;
			
                PopContainer pop = a.Key.GetComponent<PopContainer>();
				if (pop == null || pop.hideType == PopContainer.enumHideType.setActive) {
                    // Objects without a PopContainer and setActive views get their saved position
                    // back and a NotifyChildPopInVec call. show views only get the position back.
                    a.Key.transform.localPosition = a.Value;
                    Utils.UIManager.inst.NotifyChildPopInVec(a.Key);
				} else {
					if (pop.hideType == PopContainer.enumHideType.alwaysShow) {
						continue;
					}
                    pop.myTransform.localPosition = a.Value;
				}


			}

			// Depth falls only when this slot held entries; the slot is then emptied for reuse.
			if(cur.dic.Count != 0){
				hiddenDepth--;
				cur.dic.Clear();
			}
       	}	
	}


    /// <summary>
    /// Hook called back when the object returns on screen; by default it reapplies the camera
    /// focus.
    /// </summary>
    public virtual void NotifyPopInVec()
    {
        ApplyFocusType();
    }

    


    /// <summary>
    /// Nothing changes when the helper is missing or focusType is none.
    /// </summary>
    private void ApplyFocusType()
    {
        if (CastalCameraHelper.inst != null && focusType != CastalCameraHelper.UIFocusType.none)
        {
            CastalCameraHelper.inst.ChangeCasTalCameraUIFocus(focusType);
        }
    }

    private void ClearEffect()
    {
        if (this != null && gameObject != null)
        {
            UIEffectDisplay[] ueds = gameObject.GetComponentsInChildren<UIEffectDisplay>(true);
            ueds.ToList().ForEach((UIEffectDisplay effect) =>
            {
                effect.DestroyEffect();
            });  
        }
	}
    
    protected virtual bool fullScreen
	{
		get{
			return false;
		}
	}
    public float coverAlpha = 0.7f;

    protected virtual CastalCameraHelper.UIFocusType focusType
	{
		get{
			return CastalCameraHelper.UIFocusType.none;		
		}
	}

	/// <summary>
	/// Hidden state is detected by comparing only the y of this vector.
	/// </summary>
	protected static Vector3 OUT_VEC = new Vector3(0f,10000f,0f);

	//位置 布局坐标一般是 0，0，0
	protected static Vector3 IN_VEC = Vector3.zero;
	
	/// <summary>
	/// Order matters. The cover panel is placed first. Activation comes next unless hideOutScreen
	/// is set. Then the view is raised within the first matching layer: message, background,
	/// fightground, foreground, middleground, else the ui root.
	/// </summary>
	protected virtual void BaseShow()
	{
		ShowCoverPanel();
		//显示或者隐藏UI
		if (!hideOutScreen)
		{
			gameObject.SetActive(isShowing);
		}
		
		
		if (isShowing && resetDepthOnce != ResetDepthType.Never) 
		{
			if(resetDepthOnce ==ResetDepthType.Once) resetDepthOnce = ResetDepthType.Never;
            if (parent == GameUITools.message.gameObject || GameUITools.IsChild(parent, GameUITools.message.gameObject))
            {
                GameUITools.ToTop(GameUITools.message.gameObject, this.gameObject, false);

            }
            else if (parent == GameUITools.background.gameObject || GameUITools.IsChild(parent, GameUITools.background.gameObject))
            {
                GameUITools.ToTop(GameUITools.background.gameObject, this.gameObject, false);
            }
            else if (parent == GameUITools.fightground.gameObject || GameUITools.IsChild(parent, GameUITools.fightground.gameObject))
            {
                GameUITools.ToTop(GameUITools.fightground.gameObject, this.gameObject, false);
            }
            else if (parent == GameUITools.foreground.gameObject || GameUITools.IsChild(parent, GameUITools.foreground.gameObject))
            {
                GameUITools.ToTop(GameUITools.foreground.gameObject, this.gameObject, false);
            }
            else if (parent == GameUITools.middleground.gameObject || GameUITools.IsChild(parent, GameUITools.middleground.gameObject))
            {
                GameUITools.ToTop(GameUITools.middleground.gameObject, this.gameObject, false);
            }
            else
            {
                GameUITools.ToTop(GameUITools.ui.gameObject, this.gameObject, false);
            }

            // The local position is kept across re-adding the view to its parent.
            Vector3 v = gameObject.transform.localPosition;
            GameUITools.AddChild(parent, this.gameObject);
            gameObject.transform.localPosition = v;

            // 统一处理一下按钮动画
            if (!isSetBtnScale)
            {
                isSetBtnScale = true;
                TimerUtils.ins.AddTask(0, delegate()
                {
                    if (this != null && gameObject != null)
                    {
                        ViewUtils.SetBtnScale(gameObject, 1);
                    }
                }, 1);
            }
        }

		
		if (hideOutScreen)
		{
			if (isShowing)
			{
				transform.localPosition = cachePos;
			}
			else
			{
				cachePos = transform.localPosition;
				transform.localPosition = OUT_VEC;
			}
		}
	}

	protected virtual void OnClose(GameObject go = null)
	{
		Show(false);
	}

	private UIPanel _coverPanel;
	public bool isShowCoverPanel = false;

	/// <summary>
	/// Built lazily. It is a panel with coverAlpha, a black rect 1.5 times the UI size, a collider
	/// routing clicks to OnCoverPanel, and it starts inactive. coverAlpha is read only at creation.
	/// </summary>
	public UIPanel coverPanel
	{
		get
		{			
			if (_coverPanel == null)
			{
				_coverPanel = GameUITools.Creat<UIPanel>();
                _coverPanel.alpha = coverAlpha;
				_coverPanel.name = "coverPanel";
                UITexture rect = GameUITools.CreatRect((int)(GameUITools.uiWidth * 1.5f), (int)(GameUITools.uiHeight * 1.5f), Color.black, 1f);
				GameUITools.AddChild(_coverPanel.gameObject, rect.gameObject);					
				
				NGUITools.AddWidgetCollider(_coverPanel.gameObject);
				UIEventListener.Get(coverPanel.gameObject).onClick =OnCoverPanel;
				_coverPanel.gameObject.SetActive(false);
			}
			return _coverPanel;
		} 		
	}

	bool isSetBtnScale = false;
	public bool isClickCoverClose = false;

	protected virtual void OnCoverPanel(GameObject go = null)
	{
		if(isClickCoverClose)
		{
			OnClose();
		}
	}
	
	/// <summary>
	/// Hiding destroys the panel, so the next show builds a new one with the current coverAlpha.
	/// Clearing isShowCoverPanel destroys any panel that is left.
	/// </summary>
	public void ShowCoverPanel()
	{
		if(isShowCoverPanel)
		{
			coverPanel.gameObject.SetActive(isShowing);
            if (isShowing)
            {
                if (parent == GameUITools.message.gameObject || GameUITools.IsChild(parent, GameUITools.message.gameObject))
                {
                    GameUITools.ToTop(GameUITools.message.gameObject, coverPanel.gameObject, false);

                }
                else if (parent == GameUITools.background.gameObject || GameUITools.IsChild(parent, GameUITools.background.gameObject))
                {
                    GameUITools.ToTop(GameUITools.background.gameObject, coverPanel.gameObject, false);
                }
                else if (parent == GameUITools.foreground.gameObject || GameUITools.IsChild(parent, GameUITools.foreground.gameObject))
                {
                    GameUITools.ToTop(GameUITools.foreground.gameObject, coverPanel.gameObject, false);
                }
                else if (parent == GameUITools.fightground.gameObject || GameUITools.IsChild(parent, GameUITools.fightground.gameObject))
                {
                    GameUITools.ToTop(GameUITools.fightground.gameObject, coverPanel.gameObject, false);
                }
                else if (parent == GameUITools.middleground.gameObject || GameUITools.IsChild(parent, GameUITools.middleground.gameObject))
                {
                    GameUITools.ToTop(GameUITools.middleground.gameObject, coverPanel.gameObject, false);
                }
                else
                {
                    GameUITools.ToTop(GameUITools.ui.gameObject, coverPanel.gameObject, false);
                }

                GameUITools.AddChild(parent, this.coverPanel.gameObject);
                coverPanel.gameObject.transform.localPosition = Vector3.zero;
            }
            else
            {
                if (_coverPanel != null)
                {
                    UnityEngine.Object.Destroy(_coverPanel.gameObject);
                    _coverPanel = null;
                }
            }
		}
		else if(_coverPanel != null)
        {
            UnityEngine.Object.Destroy(_coverPanel.gameObject);
            _coverPanel = null;
        }
	}
    




	public bool isShowTweenScale = false;
	
	/// <summary>
	/// Showing activates the view before the tween, while hiding calls BaseShow only after it.
	/// UIPanel.forceStatic stays true until the tween is enabled. A show waits 0.1 s in spaceTask,
	/// cancelling any earlier pending start; a hide starts at once.
	/// </summary>
	protected void ShowTweenScale()
	{
		if (isShowing)
		{
			BaseShow();
		}
		
		UIPanel.forceStatic = true;
		
		tweenScale = UITweenUtils.ViewTweenScale(gameObject, isShowing);
		
		if (isShowing)
		{
			tweenScale.ResetToBeginning();
		}
		
		tweenScale.enabled = false;
		
		// Only the first of onFinished and the fallback timer to run finds secureTask non-zero and
		// clears it. So in that path, OnTweenFinish and the final BaseShow run once.
		tweenScale.SetOnFinished(() =>
		                           {
			if (secureTask != 0)
			{
				TimerUtils.ins.DelTask(secureTask);
				secureTask = 0;
				
				if (tweenScale.gameObject.activeInHierarchy)
				{
					if (!isShowing)
					{
						BaseShow();
					}
				}
				OnTweenFinish();
			}
		});
		
		// Fallback at duration + 0.5 s, used when the tween's finish callback does not fire.
		secureTask = TimerUtils.ins.AddTask(tweenScale.duration + 0.5f, () =>
		                                    {
			secureTask = 0;
			if (tweenScale.gameObject.activeInHierarchy)
			{
				if (!isShowing)
				{
					BaseShow();
				}
			}
			OnTweenFinish();
		}, 1);
		
		Action task = () =>
		{
			spaceTask = 0;
			
			UIPanel.forceStatic = false;
			
			tweenScale.enabled = true;
		};
		
		if (isShowing)
		{
			if (spaceTask != 0)
			{
				TimerUtils.ins.DelTask(spaceTask);
			}
			spaceTask = TimerUtils.ins.AddTask(0.1f, task, 1);
		}
		else
		{
			task();
		}
	}

	public bool isShowTweenDown = false;

	public UITweenUtils.Movement tweenMovement = UITweenUtils.Movement.up;

	public int tweenDownType = 1;

	/// <summary>
	/// tween, tweenScale, spaceTask and secureTask are shared by both tween modes; a task id of 0
	/// means none is pending.
	/// </summary>
	private TweenPosition tween = null;

	private TweenScale tweenScale = null;

	private int spaceTask = 0;

	private int secureTask = 0;

	
	/// <summary>
	/// Same sequence as ShowTweenScale, using a position tween whose direction comes from
	/// tweenMovement and tweenDownType.
	/// </summary>
	protected void ShowTweenDown()
	{
		if (isShowing)
		{
			BaseShow();
		}
		
		UIPanel.forceStatic = true;
		
		tween = UITweenUtils.ViewTweenPosition(gameObject, isShowing, tweenMovement, tweenDownType);
		
		if (isShowing)
		{
			tween.ResetToBeginning();
		}
		
		tween.enabled = false;

		tween.SetOnFinished(() =>
		                    {
			if (secureTask != 0)
			{
				TimerUtils.ins.DelTask(secureTask);
				secureTask = 0;
				
				if (tween.gameObject.activeInHierarchy)
				{
					if (!isShowing)
					{
						BaseShow();
					}
				}
				OnTweenFinish();
			}
		});
		
		secureTask = TimerUtils.ins.AddTask(tween.duration + 0.5f, () =>
		                                    {
			secureTask = 0;
			if (tween.gameObject.activeInHierarchy)
			{
				if (!isShowing)
				{
					BaseShow();
				}
			}
			OnTweenFinish();
		}, 1);
		
		Action task = () =>
			{
				spaceTask = 0;
				
				UIPanel.forceStatic = false;
				
				tween.enabled = true;
			};

		if (isShowing)
		{
			if (spaceTask != 0)
			{
				TimerUtils.ins.DelTask(spaceTask);
			}
			spaceTask = TimerUtils.ins.AddTask(0.1f, task, 1);
		}
		else
		{
			task();
		}
	}
	
	/// <summary>
	/// Hook called after a show or hide tween ends.
	/// </summary>
	public virtual void OnTweenFinish()
	{
		
	}
    
    protected bool maskMainCamera = true;
    private bool isApplyCull = false;
	/// <summary>
	/// A full-screen view counts itself once, when it is shown and active in the hierarchy. With
	/// maskMainCamera it also applies the PopContainer culling mask. isApplyCull keeps the count to
	/// one per view.
	/// </summary>
	public virtual void FixedUpdate()
	{
        if (maskMainCamera)
        {
            if (fullScreen && !isApplyCull)
            {
                if (isShowing && gameObject.activeInHierarchy)
                {
                    isApplyCull = true;
                    FULL_SCREEN_NUMS++;
                    CameraHelper.inst.CullingMask("PopContainer");
                }
            }
        }
        else
        {
            if (fullScreen && !isApplyCull)
            {
                if (isShowing && gameObject.activeInHierarchy)
                {
                    isApplyCull = true;
                    FULL_SCREEN_NUMS++;
                }
            }
        }
    }

    /// <summary>
    /// Undoes FixedUpdate's count once the view is hidden or inactive, never below 0. The last view
    /// to leave removes the mask, restores the background and resets hiddenDepth to 1, in both
    /// branches.
    /// </summary>
    private void UpdateCullState()
    {
        if (maskMainCamera)
        {
            if (fullScreen && isApplyCull  && (!isShowing || !gameObject.activeInHierarchy))
            {
                isApplyCull = false;
                FULL_SCREEN_NUMS = Math.Max(FULL_SCREEN_NUMS - 1, 0);
                if (FULL_SCREEN_NUMS == 0)
                {
                    CameraHelper.inst.RemoveCullingMask("PopContainer");
                                       
                    GameUITools.background.gameObject.transform.localPosition = IN_VEC;
                    Utils.UIManager.inst.NotifyChildPopInVec(GameUITools.background.gameObject);
                    hiddenDepth = 1;
			    }
            }
        }
        else
        {
            if (fullScreen && isApplyCull && (!isShowing || !gameObject.activeInHierarchy))
            {
                isApplyCull = false;
                FULL_SCREEN_NUMS = Math.Max(FULL_SCREEN_NUMS - 1, 0);
                if (FULL_SCREEN_NUMS == 0)
                {
                    CameraHelper.inst.RemoveCullingMask("PopContainer");
                    GameUITools.background.gameObject.transform.localPosition = IN_VEC;
                    Utils.UIManager.inst.NotifyChildPopInVec(GameUITools.background.gameObject);
                    hiddenDepth = 1;
                }
            }
        }
    }

    /// <summary>
    /// Releases the cull count and the cover panel before base disposal.
    /// </summary>
    public override void Dispose()
    {
        UpdateCullState();
        
        if (_coverPanel != null)
        {
            UnityEngine.Object.Destroy(_coverPanel.gameObject);
            _coverPanel = null;
        }

		base.Dispose ();
	}
		
	public static int FullScreenNum
	{
		get
		{
			return FULL_SCREEN_NUMS;
		}
	}

	public static int FULL_SCREEN_NUMS = 0;

	public bool IsToCloseWhenMapChange = false;
}
