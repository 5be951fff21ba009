/// <summary>
/// Keeps a model entity in step with a BoxItemUnit's active flag, local position, rotation and
/// scale, hung under a mount point of a scene role. The constructor subscribes the four change
/// handlers first and then calls LoadEntity, which subclasses override to create mEntity; until
/// then every handler does nothing. InjectLocate picks the mount transform, and OnParentChange
/// reparents the entity, records its scale as the base and reapplies all four properties. Dispose
/// recycles the entity, removes the same four listeners and clears the references.
/// </summary>
public class BoxItemUnitView<T1, T2> : IBoxItemUnitView, IDispose where T1 : BoxItemUnit where T2 : ISceneRole 
{
    protected T1 mItem;
    protected T2 mSceneRole;
    protected Utils.ResourceManager mLoader;

    protected UnityEngine.GameObject mEntity; //模型
    protected UnityEngine.Transform mParent;//挂载点
    protected UnityEngine.Vector3 mBaseLocalScale; // 原始缩放
    /**
     * 构造方法
     * @param item
     * @param sceneRole
     * @param loader
     */
    public BoxItemUnitView(T1 item, T2 sceneRole, Utils.ResourceManager loader)
    {
		mItem = item;
		mSceneRole = sceneRole;
        mLoader = loader;
        // Listening comes before loading, so a subclass that sets mEntity in LoadEntity is already
        // wired to item changes.
        Listen();
        LoadEntity();
    }
    /**
    * 外挂模型问题处理
    */
    protected virtual void LoadEntity()
    {
    }

    /**
     * 属性改变处理
     */
    protected virtual void OnPropertyChange()
    {
        // Reapplies every property at once; the event argument is null because the handlers never
        // read it.
        ActiveChangeHandler(null);
        LocalPositionChangeHandler(null);
        LocalEulerAnglesChangeHandler(null);
        LocalScaleChangeHandler(null);
    }

    /**
     * 挂点改变处理
     */
    protected virtual void OnParentChange()
    {
        if (mEntity != null)
        {
            // World rotation is set before parenting, and reparenting keeps the world pose, so the
            // entity ends with an identity local rotation.
            mEntity.transform.rotation = mParent.rotation;
            mEntity.transform.parent = mParent;
            // The scale after reparenting becomes the base that LocalScaleChangeHandler multiplies
            // by item and role scale.
            mBaseLocalScale = mEntity.transform.localScale;
            OnPropertyChange();
        }
    }

    /*回收模型实体*/ 
    protected virtual void RecycleEntity()
	{
	}

    /**
     * 监听事件
     */
    protected virtual void Listen()
    {
        mItem.AddEventListener(BoxItemUnitEvent.ActiveChange, ActiveChangeHandler);
        mItem.AddEventListener(BoxItemUnitEvent.LocalPositionChange, LocalPositionChangeHandler);
        mItem.AddEventListener(BoxItemUnitEvent.LocalEulerAnglesChange, LocalEulerAnglesChangeHandler);
        mItem.AddEventListener(BoxItemUnitEvent.LocalScaleChange, LocalScaleChangeHandler);
    }

    /**
     * 解除监听
     */
    protected virtual void UnListen()
    {
        mItem.RemoveEventListener(BoxItemUnitEvent.ActiveChange, ActiveChangeHandler);
        mItem.RemoveEventListener(BoxItemUnitEvent.LocalPositionChange, LocalPositionChangeHandler);
        mItem.RemoveEventListener(BoxItemUnitEvent.LocalEulerAnglesChange, LocalEulerAnglesChangeHandler);
        mItem.RemoveEventListener(BoxItemUnitEvent.LocalScaleChange, LocalScaleChangeHandler);
    }

    /**
     * 激活状态改变处理
     * @param obj
     */
    protected virtual void ActiveChangeHandler(Interface.Base.IEvent obj)
    {
        if (mEntity != null)
        {
			mEntity.SetActive(mItem.active);
        }
    }

    /**
     * 本地坐标改变处理
     * @param obj
     */
    protected virtual void LocalPositionChangeHandler(Interface.Base.IEvent obj)
    {
        if (mEntity != null)
        {
			mEntity.transform.localPosition = GetOffset();
        }
    }
    /// <summary>
    /// With YRelative, only y is scaled, by a phyxUnit height chosen by locate; for example,
    /// localPosition (0, 0.5, 0) on Mount with mountHeight 2 gives (0, 1, 0). Absolutely, any other
    /// type, or a null phyxUnit returns localPosition unchanged.
    /// </summary>
    protected UnityEngine.Vector3 GetOffset()
    {
        UnityEngine.Vector3 localOffset = mItem.localPosition;
        switch (mItem.positionType)
        {
			case BoxItemPositionType.Absolutely:
                localOffset = mItem.localPosition;
                break;
			case BoxItemPositionType.YRelative:
                if (null != mSceneRole.phyxUnit)
                {
                    float h = 0;
                    switch (mItem.locate)
                    {
						case BoxItemLocate.Role:
						case BoxItemLocate.RoleBody:
                            h = mSceneRole.phyxUnit.roleHeight;
                            break;
						case BoxItemLocate.Mount:
                            h = mSceneRole.phyxUnit.mountHeight;
                            break;
                        default:
                            h = mSceneRole.phyxUnit.height;
                            break;
                    }
                    localOffset = new UnityEngine.Vector3(mItem.localPosition.x, mItem.localPosition.y * h, mItem.localPosition.z);
                }
                break;
        }
        return localOffset;
    }

    /**
     * 本地角度改变处理
     * @param obj
     */
    protected virtual void LocalEulerAnglesChangeHandler(Interface.Base.IEvent obj)
    {
        if (mEntity != null)
        {
			mEntity.transform.localEulerAngles = mItem.localEulerAngles;
        }
    }

    /**本地缩放改变处理*/
    protected virtual void LocalScaleChangeHandler(Interface.Base.IEvent obj)
    {
        if (mEntity != null)
        {
			// Multiplies base, item and role scale per axis; base (1,1,1), item (2,2,2) and role
			// (0.5,0.5,0.5) give (1,1,1).
			mEntity.transform.localScale = new UnityEngine.Vector3(
                mBaseLocalScale.x * mItem.localScale.x * mSceneRole.localScale.x,
                mBaseLocalScale.y * mItem.localScale.y * mSceneRole.localScale.y,
                mBaseLocalScale.z * mItem.localScale.z * mSceneRole.localScale.z);
        }
    }

    public void InjectLocate(UnityEngine.GameObject point)
    {
        if (point != null)
        {
            // localPath is resolved as a child path below point; on a miss the error is logged and
            // the point itself is used.
            mParent = point.transform.Find(mItem.localPath);
            if (mParent == null)
            {
                DebugUtil.LogError("错误的路径配置：" + mItem.localPath + " point名字：" + point.name + " 模型id：" + mSceneRole.role.modelId);
                mParent = point.transform;
            }
        }
        // Runs even for a null point, reattaching the entity to whatever mParent already holds.
        OnParentChange();
    }
    /**
     * 更新
     */
	public virtual void Update(float deltaTime)
	{
        
    }
    /**
     * 销毁
     */
	public virtual void Dispose()
    {
        // Recycling runs while mItem and mSceneRole are still set, so overrides of RecycleEntity
        // can still read them.
        RecycleEntity();
        UnListen();
        mParent = null;
        mItem = null;
        mSceneRole = default(T2);
    }
}
