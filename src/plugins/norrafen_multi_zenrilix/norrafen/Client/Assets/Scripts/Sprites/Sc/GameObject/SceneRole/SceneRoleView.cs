/// <summary>
/// Binds a scene role data object to a pooled view GameObject and keeps the two in step through
/// events. The constructor takes a view from SceneRoleViewPool, subscribes, and builds helper
/// components. It then applies active state, layer, parent and transform, and runs the culling
/// logic, which may start the first load. StyleChangeHandler loads body and mount models
/// asynchronously through SceneRoleLoader and recycles results that no longer match the role's
/// style. CombineEntity then puts the body on the mount's BoneRide bone under the view. Culling
/// recycles both models after a short timer. Dispose unsubscribes, recycles, destroys the helpers
/// and returns the view to the pool.
/// </summary>
public class SceneRoleView<T1> : ISceneRoleView, IDispose where T1 : class, ISceneRole
{
    /// <summary>
    /// Bone searched for in the mount hierarchy when a body and a mount are both loaded;
    /// CombineEntity throws InvalidOperationException if the mount lacks it.
    /// </summary>
    public const string MountBone = "BoneRide";
    /// <summary>
    /// Seconds between a culling-on event and recycling of both models; an uncull within that
    /// window cancels the task, so the models stay loaded.
    /// </summary>
    public const float DelayRecycleTime = 0.1f;

    protected T1 mSceneRole;
	protected Utils.ResourceManager mLoader;
	// 外层模型路径节点
	protected UnityEngine.GameObject mView;
	// 内部entity节点
	protected UnityEngine.GameObject mBoxEntity;
	// 模型entity
	protected UnityEngine.GameObject mEntity;
	// 坐骑模型entity
	protected UnityEngine.GameObject mMountEntity;
	// 实际上作为外部引用的模型entity
	protected UnityEngine.GameObject mMainEntity;
	// 样式
	protected ISceneRoleStyle mCurrentStyle;
	// 样式
	protected ISceneRoleStyle mCurrentMountStyle;
    // 延迟回收任务索引
    protected int delayRecycleHandler = 0;

    // 组件
    protected MountLinker mMountLink;
    /// <summary>
    /// These helpers, with mMountLink, are filled in OnInit: three are taken from components on
    /// BoxEntity and three are constructed. Each is told about models as they load and are
    /// discarded, and OnDestroy disposes and nulls all of them.
    /// </summary>
    protected BoxUnitView mBoxView;
    protected MotionView mMotionView;
    protected PhyxView mPhyxView;
    protected MoveUnitView mMoveView;
    protected ShaderView mShaderView;
    /// <summary>
    /// Scale the body had when it came from the loader; CombineEntity restores it after
    /// reparenting, and it falls back to one when the body is recycled.
    /// </summary>
    private UnityEngine.Vector3 mEntityLocalScale = UnityEngine.Vector3.one;
    /// <summary>
    /// Same as mEntityLocalScale, for the mount model.
    /// </summary>
    private UnityEngine.Vector3 mMountEntityLocalScale = UnityEngine.Vector3.one;
    //带骨骼特效
    public AvatarView avartarView { get; set; }
    /**
     * 构造方法
     * @param sceneRole
     */
    public SceneRoleView(T1 sceneRole, Utils.ResourceManager loader)
    {
        mSceneRole = sceneRole;
        mLoader = loader;
        // Both styles start as InvalidStyle rather than null, so the first StyleChangeHandler sees
        // a difference from any valid role style and loads it. Null only appears after Dispose,
        // where it blocks loading.
        mCurrentStyle = SceneRoleStyle.InvalidStyle;
        mCurrentMountStyle = SceneRoleStyle.InvalidStyle;
        // 初始化布景
        mView = SceneRoleViewPool.inst.Get(string.Format("{0}_{1}", mSceneRole.role.type,mSceneRole.role.id));
        // The pooled view must have a child named BoxEntity; Transform.Find returns null otherwise
        // and reading .gameObject then fails.
        mBoxEntity = mView.transform.Find("BoxEntity").gameObject;
        // Listen is virtual and runs here, so a subclass override executes before that subclass's
        // own constructor body.
        Listen();
        // 表现初始化
        OnInit();
        OnPropertyChange();
        // With a null event this either schedules recycling, if culled, or starts the first model
        // load when the role is visible and has a valid style.
        CullingChangeHandler(null);
    }

    /**
     * 监听事件
     */
    protected virtual void Listen()
    {
        mSceneRole.AddEventListener(SceneRoleEvent.CullingChange, CullingChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.ActiveChange, ActiveChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.LayerChange, LayerChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.PathChange, PathChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.LocalPositionChange, LocalPositionChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.LocalEulerAnglesChange, LocalEulerAnglesChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.LocalScaleChange, LocalScaleChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.PauseChange, PauseChangeHandler);
        mSceneRole.AddEventListener(SceneRoleEvent.SpeedChange, SpeedChangeHandler);

		// One handler serves both body and mount style changes, and it re-checks both styles each
		// time.
		mSceneRole.style.AddEventListener(SceneRoleStyleEvent.StyleChange, StyleChangeHandler);
		mSceneRole.mountStyle.AddEventListener(SceneRoleStyleEvent.StyleChange, StyleChangeHandler);
    }

    /**
     * 解除事件监听
     */
    protected virtual void Unlisten()
    {
        // Must mirror Listen with the same method groups so every subscription is removed; Dispose
        // calls this first.
        mSceneRole.RemoveEventListener(SceneRoleEvent.CullingChange, CullingChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.ActiveChange, ActiveChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.LayerChange, LayerChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.PathChange, PathChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.LocalPositionChange, LocalPositionChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.LocalEulerAnglesChange, LocalEulerAnglesChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.LocalScaleChange, LocalScaleChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.PauseChange, PauseChangeHandler);
        mSceneRole.RemoveEventListener(SceneRoleEvent.SpeedChange, SpeedChangeHandler);

		mSceneRole.style.RemoveEventListener(SceneRoleStyleEvent.StyleChange, StyleChangeHandler);
		mSceneRole.mountStyle.RemoveEventListener(SceneRoleStyleEvent.StyleChange, StyleChangeHandler);
    }

    /**
     * 表现初始化
     */
    protected virtual void OnInit()
    {
        mMotionView = new MotionView(mSceneRole);
        mPhyxView = new PhyxView(mSceneRole);
        mShaderView = new ShaderView(mSceneRole);
        // MountLinker, MoveUnitView and BoxUnitView must already be components of the pooled
        // BoxEntity.
        mMountLink = mBoxEntity.GetComponent<MountLinker>();
        mMoveView = mBoxEntity.GetComponent<MoveUnitView>();
        mMoveView.Setup(mSceneRole);
        mBoxView = mBoxEntity.GetComponent<BoxUnitView>();
        mBoxView.Setup(mSceneRole, mLoader);
        mBoxView.SetBoxEntity(mBoxEntity);
    }

    /**
     * 模型加载完成处理
     */
    protected virtual void OnEntityLoad()
    {
        // Called after a new body is stored in mEntity and combined; effect-type models get their
        // EffectPlayInfo switched to Play before each helper receives the entity.
        mEntity.SetActive(true);
        if (mCurrentStyle.type == SceneRoleStyleType.Effect)
        {
            var effectPlayInfo = mEntity.GetComponent<EffectPlayInfo>();
            if (effectPlayInfo != null)
            {
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
            }
        }
        mMountLink.SetEntity(mEntity);
        mBoxView.SetEntity(mEntity);
		mMotionView.SetEntity(mEntity);
		mPhyxView.SetEntity(mEntity);
		mShaderView.SetEntity(mEntity);
    }

    /**
     * 坐骑模型加载完成处理
     */
    protected virtual void OnMountEntityLoad()
    {
        // Mirror of OnEntityLoad for the mount, run after mMountEntity is stored and combined.
        mMountEntity.SetActive(true);
        if (mCurrentMountStyle.type == SceneRoleStyleType.Effect)
        {
            var effectPlayInfo = mMountEntity.GetComponent<EffectPlayInfo>();
            if (effectPlayInfo != null)
            {
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
            }
        }
        mMountLink.SetMountEntity(mMountEntity);
        mBoxView.SetMountEntity(mMountEntity);
		mMotionView.SetMountEntity(mMountEntity);
		mPhyxView.SetMountEntity(mMountEntity);
		mShaderView.SetMountEntity(mMountEntity);
    }

    /**
     * 模型卸载处理
     */
    protected virtual void OnEntityDisgard()
    {
        // Called from RecycleEntity while mEntity still points at the old body, so helpers detach
        // from it before it is cleared.
        mMountLink.DisgardEntity();
        mBoxView.DisgardEntity();
		mMotionView.DisgardEntity();
		mPhyxView.DisgardEntity();
		mShaderView.DisgardEntity();
    }

    /**
     * 坐骑模型卸载处理
     */
    protected virtual void OnMountEntityDisgard()
    {
        mMountLink.DisgardMountEntity();
        mBoxView.DisgardMountEntity();
		mMotionView.DisgardMountEntity();
		mPhyxView.DisgardMountEntity();
		mShaderView.DisgardMountEntity();
    }

    /**
     * 销毁处理
     */
    protected virtual void OnDestroy()
    {
        // Runs from Dispose after both models are recycled; nulling the helpers lets the null
        // checks in OnCullingChange skip them if it runs later.
        mMountLink.Dispose();
        mMountLink = null;
        mMoveView.Dispose();
        mMoveView = null;
        mBoxView.DisgardBoxEntity();
        mBoxView.Dispose();
        mBoxView = null;
		mMotionView.Dispose();
		mMotionView = null;
		mPhyxView.Dispose();
		mPhyxView = null;
		mShaderView.Dispose();
		mShaderView = null;
    }

    /**
     * 属性改变处理
     */
    protected virtual void OnPropertyChange()
    {
        // Re-applies state that does not depend on loaded models; PathChangeHandler also reapplies
        // position, angles and scale.
        ActiveChangeHandler(null);
        LayerChangeHandler(null);
        PathChangeHandler(null);
    }

    /**
     * 裁剪状态改变处理
     */
    protected virtual void OnCullingChange()
    {
        // MountLinker and BoxUnitView are disabled while culled and re-enabled when visible; the
        // null checks cover calls after OnDestroy.
        if (mMountLink != null)
        {
            mMountLink.enabled = !mSceneRole.culling;
        }
        if (mBoxView != null)
        {
            mBoxView.enabled = !mSceneRole.culling;
        }
    }

    /**
     * 样式改变处理
     */
    private void StyleChangeHandler(Interface.Base.IEvent obj)
    {
        // Nothing loads while culled; CullingChangeHandler calls this again when the role becomes
        // visible with no model shown.
        if (mSceneRole != null && !mSceneRole.culling)
        {
            // A clone is kept so the callback can compare what was requested with what the role
            // wants once loading ends; mCurrentMountStyle changes only in the callback or on
            // recycle.
            var loadMountStyle = mSceneRole.mountStyle.Clone();
            if (mCurrentMountStyle != null && !mCurrentMountStyle.StyleEquals(loadMountStyle))
            {
                if (loadMountStyle.StyleValid())
                {
                    // 加载模型
                    mSceneRole.mountStyle.state = SceneRoleStyleState.Loading;
                    SceneRoleLoader.LoadGameObject(loadMountStyle, mLoader, (go) =>
                    {
                        // Example: mount A is requested, then the role switches to B before A
                        // arrives. A no longer equals mountStyle, so A's object goes back to the
                        // loader, state becomes Invalid and the handler runs again against B.
                        if (mCurrentMountStyle == null || !loadMountStyle.StyleEquals(mSceneRole.mountStyle))
                        {

                            // 加载成功却与当前样式不一致，回退并从新监测样式变化
                            SceneRoleLoader.RecycleGameObject(loadMountStyle, mLoader, go);
                            if (mSceneRole != null)
                            {
                                mSceneRole.mountStyle.state = SceneRoleStyleState.Invalid;
                                StyleChangeHandler(null);
                            }
                            return;
                        }
                        // 加载成功，处理模型数据
                        RecycleMountEntity();
                        mCurrentMountStyle = loadMountStyle;
                        mMountEntity = go;
                        // Captured before CombineEntity reparents the model and resets its scale
                        // from this field.
                        mMountEntityLocalScale = mMountEntity.transform.localScale;
                        CombineEntity();
                        OnMountEntityLoad();
                        // Reapplies culling to the new model: helpers are toggled, or recycling is
                        // rescheduled if the role became culled while loading.
                        CullingChangeHandler(null);
                        mSceneRole.mountStyle.state = SceneRoleStyleState.Loaded;
                    }, null);
                }
                else
                {
                    // An invalid new mount style removes the current mount without loading
                    // anything.
                    RecycleMountEntity();
                }
            }

            var loadStyle = mSceneRole.style.Clone();
            if (mCurrentStyle != null && !mCurrentStyle.StyleEquals(loadStyle))
            {
                if (loadStyle.StyleValid())
                {
                    // Read once at request time and passed both to the loader and to the
                    // AvatarView built in the callback.
                    var info = this.mSceneRole.AnimateAvatarInfo;
                    // 加载模型
                    mSceneRole.style.state = SceneRoleStyleState.Loading;
                    SceneRoleLoader.LoadGameObject(loadStyle, mLoader, (go) =>
                    {
                        if (mCurrentStyle == null || !loadStyle.StyleEquals(mSceneRole.style))
                        {
                            // 加载成功却与当前样式不一致，回退并从新监测样式变化
                            SceneRoleLoader.RecycleGameObject(loadStyle, mLoader, go);
                            if (mSceneRole != null)
                            {
                                mSceneRole.style.state = SceneRoleStyleState.Invalid;
                                StyleChangeHandler(null);
                            }
                            return;
                        }
                        RecycleEntity();
                        // An AvatarView is built only for AvatarCharacter styles and only if none
                        // exists; RecycleEntity just above disposes the one tied to the old body.
                        if (loadStyle.type == SceneRoleStyleType.AvatarCharacter)
                        {
                            if (this.avartarView == null)
                            {
                                this.avartarView = new AvatarView();
                                this.avartarView.Setup(info, go);
                                this.avartarView.Play("CommonState.idle");
                            }
                        }
                        // 加载成功，处理模型数据
                        mCurrentStyle = loadStyle;
                        mEntity = go;
                        mEntityLocalScale = mEntity.transform.localScale;
                        CombineEntity();
                        OnEntityLoad();
                        CullingChangeHandler(null);
                        mSceneRole.style.state = SceneRoleStyleState.Loaded;
						// 模型加载完毕
						mSceneRole.style.DispatchEvent(new CustomEvent("StyleLoadedFinish", null));
                    }, info);
                }
                else
                {
                    // An invalid new body style removes the current body without loading anything.
                    RecycleEntity();
                }
            }
        }
    }

    /**
     * 延迟回收裁剪对象
     * @param obj
     */
    private void CullingChangeHandler(Interface.Base.IEvent obj)
    {
        // Any pending recycle task is cancelled first, so quick cull and uncull toggles within
        // DelayRecycleTime leave the models in place.
        if (delayRecycleHandler > 0)
        {
            TimerUtils.ins.DelTask(delayRecycleHandler);
            delayRecycleHandler = 0;
        }
        if (mSceneRole.culling)
        {
            // The handle is kept so the next culling change can cancel this task.
            delayRecycleHandler = TimerUtils.ins.AddTask(DelayRecycleTime, () => {
                RecycleEntity();
                RecycleMountEntity();
                OnCullingChange();
            }, 1);
        }
        else
        {
            // Visible, nothing shown, and either style valid: start loading. Otherwise just
            // reapply the properties.
            if (mMainEntity == null && (mSceneRole.style.StyleValid() || mSceneRole.mountStyle.StyleValid()))
            {
                StyleChangeHandler(null);
            }
            else
            {
                OnPropertyChange();
            }
            OnCullingChange();
        }
    }

    /**
     * 激活状态改变处理
     * @param obj
     */
    private void ActiveChangeHandler(Interface.Base.IEvent obj)
    {
        mView.SetActive(mSceneRole.active);
    }

    /**
     * 挂载节点改变处理
     * @param obj
     */
    private void PathChangeHandler(Interface.Base.IEvent obj)
    {
        UnityEngine.GameObject parentGo = null;
        // A null or empty path, or one GameObject.Find cannot resolve (it finds only active
        // objects), leaves the view at the scene root.
        if (!string.IsNullOrEmpty(mSceneRole.path)) parentGo = UnityEngine.GameObject.Find(mSceneRole.path);
        mView.transform.parent = parentGo != null ? parentGo.transform : null;
        // Local values are relative to the parent, so they are reapplied after every reparent.
        LocalPositionChangeHandler(null);
        LocalEulerAnglesChangeHandler(null);
        LocalScaleChangeHandler(null);
    }

    /**
     * 层级改变处理
     * @param obj
     */
    private void LayerChangeHandler(Interface.Base.IEvent obj)
    {
        SceneUtil.SetLayer(mView, mSceneRole.layer);
    }

    /**
     * 本地坐标改变处理
     * @param obj
     */
    private void LocalPositionChangeHandler(Interface.Base.IEvent obj)
    {
        mView.transform.localPosition = mSceneRole.localPosition;
    }

    /**
     * 本地角度改变处理
     * @param obj
     */
    private void LocalEulerAnglesChangeHandler(Interface.Base.IEvent obj)
    {
        mView.transform.localEulerAngles = mSceneRole.localEulerAngles;
    }

    /**
     * 本地缩放改变处理
     * @param obj
     */
    private void LocalScaleChangeHandler(Interface.Base.IEvent obj)
    {
        mView.transform.localScale = mSceneRole.localScale;
    }

    /**
     * 时间暂停状态改变处理
     * @param e
     */
    private void PauseChangeHandler(Interface.Base.IEvent e)
    {
        // Effect-style models must carry EffectPlayInfo, and this must not run after Dispose,
        // because mCurrentStyle is null then.
        if (mCurrentStyle.type == SceneRoleStyleType.Effect && mEntity != null)
        {
            mEntity.GetComponent<EffectPlayInfo>().pause = mSceneRole.pause;
        }
        if (mCurrentMountStyle.type == SceneRoleStyleType.Effect && mMountEntity != null)
        {
            mMountEntity.GetComponent<EffectPlayInfo>().pause = mSceneRole.pause;
        }
    }
    
    /**
     * 时间速度改变处理
     * @param e
     */
    private void SpeedChangeHandler(Interface.Base.IEvent e)
    {
        if (mCurrentStyle.type == SceneRoleStyleType.Effect && mEntity != null)
        {
            mEntity.GetComponent<EffectPlayInfo>().speed = mSceneRole.speed;
        }
        if (mCurrentMountStyle.type == SceneRoleStyleType.Effect && mMountEntity != null)
        {
            mMountEntity.GetComponent<EffectPlayInfo>().speed = mSceneRole.speed;
        }
    }

	/// <summary>
	/// 合并模型
	/// </summary>
	private void CombineEntity()
	{
        // Setting transform.parent keeps world pose, so the view is made unscaled and unrotated
        // before models are reparented into it. The role's values are restored at the end.
        mView.transform.localScale = UnityEngine.Vector3.one;
		mView.transform.localEulerAngles = UnityEngine.Vector3.zero;
        if (mEntity != null)
		{
			mEntity.transform.parent = null;
			mEntity.transform.localScale = mEntityLocalScale;
			mEntity.transform.localEulerAngles = UnityEngine.Vector3.zero;
		}
		if (mMountEntity != null)
		{
			mMountEntity.transform.parent = null;
			mMountEntity.transform.localScale = mMountEntityLocalScale;
			mMountEntity.transform.localEulerAngles = UnityEngine.Vector3.zero;
		}
		// With one model, that model is the main entity; with none, mMainEntity becomes null,
		// which CullingChangeHandler reads as nothing shown.
		if (mEntity == null || mMountEntity == null)
		{
			mMainEntity = mEntity != null ? mEntity : mMountEntity;
		}
		// With both models, the mount is the main entity and the body hangs on the mount's
		// BoneRide bone, which is searched for among inactive children too.
		if (mEntity != null && mMountEntity != null)
		{
			mMainEntity = mMountEntity;
			var temp = this.mMountEntity.GetComponentsInChildren<UnityEngine.Transform>(true);
			UnityEngine.Transform mountBoneTransform = System.Array.Find(temp, t => t.name == MountBone);
			if (mountBoneTransform == null)
			{
				throw new System.InvalidOperationException(string.Format("坐骑{0}没有设置BoneRide节点", mSceneRole.mountStyle.id));
			}
			mEntity.transform.parent = mountBoneTransform;
		}

		if (mMainEntity != null)
		{
			mMainEntity.transform.parent = mView.transform;
			mMainEntity.transform.localPosition = UnityEngine.Vector3.zero;
		}
        mView.transform.localScale = mSceneRole.localScale;
        mView.transform.localEulerAngles = mSceneRole.localEulerAngles;
	}

	/// <summary>
	/// 回收模型实体
	/// </summary>
	private void RecycleEntity()
	{
		// Does nothing when no body is loaded; the style is reset to InvalidStyle rather than null
		// so a later StyleChangeHandler can load again.
		if (mCurrentStyle != null && mEntity != null)
		{
			OnEntityDisgard();
			mEntity.transform.parent = null;
			
			var tmpEntity = mEntity;
			var tmpEntityStyle = mCurrentStyle;
			mEntity = null;
			mEntityLocalScale = UnityEngine.Vector3.one;
			mCurrentStyle = SceneRoleStyle.InvalidStyle;
			// CombineEntity reruns with mEntity cleared, so a remaining mount becomes the main
			// entity.
			CombineEntity();
			OnPropertyChange();
			if (this.avartarView != null)
			{
				this.avartarView.Dispose();
				this.avartarView = null;
			}
			// The object goes back to the loader only after every reference in this view has been
			// cleared.
			SceneRoleLoader.RecycleGameObject(tmpEntityStyle, mLoader, tmpEntity);
		}
	}

	/// <summary>
	/// 回收坐骑模型实体
	/// </summary>
	private void RecycleMountEntity()
	{
		// Mirror of RecycleEntity for the mount; if a body remains, CombineEntity moves it from
		// the mount bone back under the view.
		if (mCurrentMountStyle != null && mMountEntity != null)
		{
			OnMountEntityDisgard();
			mMountEntity.transform.parent = null;

			var tmpEntity = mMountEntity;
			var tmpEntityStyle = mCurrentMountStyle;
			mMountEntity = null;
			mMountEntityLocalScale = UnityEngine.Vector3.one;
			mCurrentMountStyle = SceneRoleStyle.InvalidStyle;
			CombineEntity();
			OnPropertyChange();
			SceneRoleLoader.RecycleGameObject(tmpEntityStyle, mLoader, tmpEntity);
		}
	}

	/**
     * 销毁处理
     */
    public void Dispose()
    {
        // The order matters. Unsubscribing first stops handlers from reacting to the recycling,
        // and the models are recycled while the helpers still exist. The helpers are then
        // destroyed and the view pooled. Nulling the styles makes any late load callback fail its
        // null check and recycle its object.
        Unlisten();
        RecycleEntity();
        RecycleMountEntity();
        OnDestroy();
        SceneRoleViewPool.inst.Return(mView);
        mView = null;
        mBoxEntity = null;
        mCurrentStyle = null;
        mCurrentMountStyle = null;
        mSceneRole = null;
    }

    /// <summary>
    /// The outer pooled view; null after Dispose.
    /// </summary>
    public UnityEngine.GameObject gameObject
    {
		get { return mView; }
	}

    /// <summary>
    /// Body model only; null while nothing is loaded or after culling has recycled it.
    /// </summary>
    public UnityEngine.GameObject entityGameObject
    {
		get { return mEntity; }
	}
}
