/*
 * Keeps a set of item views attached to a scene role's game objects in step with the role's box
 * unit list. Setup stores the role and loader and subscribes to the role's culling event and to
 * the box unit's add and remove events. Each of those events, and each set or discard of the box,
 * role or mount object, reruns one reconciliation pass. That pass drops views whose item has left
 * the list, then creates or disposes views depending on culling and on whether the item's target
 * object exists. Update ticks each view every frame, and Dispose unsubscribes and disposes all
 * views.
 */
using System.Collections.Generic;
using Interface.Base;
using Utils;
using UnityEngine;


public class BoxUnitView: MonoBehaviour, IDispose
{
    private ResourceManager mLoader;
    private ISceneRole mSceneRole;
    private GameObject mBoxEntity;
    private GameObject mEntity;
    private GameObject mMountEntity;
    private GameObject mRootEntity;

    /// <summary>
    /// Mirrors the keys of mItems as a list, so loops can walk it backwards by index while entries
    /// are being removed.
    /// </summary>
    private List<BoxItemUnit> mKeys;
    private Dictionary<BoxItemUnit, IBoxItemUnitView> mItems;

    public void Setup(ISceneRole sceneRole, ResourceManager loader)
    {
        mSceneRole = sceneRole;
        mLoader = loader;

        mKeys = new List<BoxItemUnit>();
        mItems = new Dictionary<BoxItemUnit, IBoxItemUnitView>();
        Listen();
    }

    public void SetBoxEntity(GameObject boxEntity)
    {
        mBoxEntity = boxEntity;
        OnEntityUpdate();
    }

    public void DisgardBoxEntity()
    {
        mBoxEntity = null;
        OnEntityUpdate();
    }

    public void SetEntity(GameObject entity)
    {
        mEntity = entity;
        if (mEntity != null)
        {
            // mRootEntity becomes the root bone of the first skinned mesh found, inactive children
            // included. It falls back to the entity itself when there is no skinned mesh or no
            // root bone.
            var mesh = mEntity.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            var skin = mesh != null && mesh.Length > 0 ? mesh[0] : null;
            var rootTrans = skin != null ? skin.rootBone : null;
            mRootEntity = rootTrans != null ? rootTrans.gameObject : mEntity;
        }
        OnEntityUpdate();
    }

    public void DisgardEntity()
    {
        mEntity = null;
        mRootEntity = null;
        OnEntityUpdate();
    }

    public void SetMountEntity(GameObject mountEntity)
    {
        mMountEntity = mountEntity;
        OnEntityUpdate();
    }

    public void DisgardMountEntity()
    {
        mMountEntity = null;
        OnEntityUpdate();
    }

    private void Listen()
    {
        mSceneRole.AddEventListener("CullingChange", CullingChangeHandler);
        mSceneRole.boxUnit.AddEventListener("AddChild", ItemChangeHandler);
        mSceneRole.boxUnit.AddEventListener("RemoveChild", ItemChangeHandler);
    }

    private void UnListen()
    {
        mSceneRole.RemoveEventListener("CullingChange", CullingChangeHandler);
        mSceneRole.boxUnit.RemoveEventListener("AddChild", ItemChangeHandler);
        mSceneRole.boxUnit.RemoveEventListener("RemoveChild", ItemChangeHandler);
    }

    private void OnEntityUpdate()
    {
        // Passing a null event is fine because ItemChangeHandler never reads its argument.
        ItemChangeHandler(null);
    }

    private void CullingChangeHandler(IEvent e)
    {
        OnEntityUpdate();
    }

    private void ItemChangeHandler(IEvent e)
    {
        // Runs backwards because RemoveItem deletes from mKeys inside the loop.
        for (int i = mKeys.Count - 1; i >= 0; i--)
        {
            var item = mKeys[i];
            if (!mSceneRole.boxUnit.Contains(item))
            {
                RemoveItem(item);
            }
        }

        // The item's locate picks its target object, and RoleBody uses the skeleton root chosen in
        // SetEntity. An unknown locate logs an error and leaves the target null, so UpdateItem
        // removes the view or never adds one.
        for (int i = mSceneRole.boxUnit.Count - 1; i >= 0; i--)
        {
            var item = mSceneRole.boxUnit[i];
            GameObject entity = null;
            switch (item.locate)
            {
                case BoxItemLocate.Box:
                    entity = mBoxEntity;
                    break;
                case BoxItemLocate.Role:
                    entity = mEntity;
                    break;
                case BoxItemLocate.Mount:
                    entity = mMountEntity;
                    break;
                case BoxItemLocate.RoleBody:
                    entity = mRootEntity;
                    break;
                default:
                    DebugUtil.LogError("不支持的位置注入: " + item.locate);
                    break;
            }
            UpdateItem(item, entity);
        }
    }

    private void UpdateItem(BoxItemUnit item, GameObject entity)
    {
        // A view is kept as it is while its target stays non-null, even if the target object
        // changed. It is disposed when the role is culled or the target is null, and it is created
        // only when neither holds.
        if (mItems.ContainsKey(item))
        {
            if (mSceneRole.culling || entity == null)
            {
                RemoveItem(item);
            }
        }
        else
        {
            if (!mSceneRole.culling && entity != null)
            {
                AddItem(item, entity);
            }
        }
    }

    private void AddItem(BoxItemUnit item, GameObject entity)
    {
        IBoxItemUnitView view = null;
        switch (item.type)
        {
            case BoxItemType.RoleEffect:
                view = new RoleEffectView(item as RoleEffect, mSceneRole as SceneRole, mLoader);
                break;
            case BoxItemType.RoleShadow:
                view = new RoleShadowView(item as RoleShadow, mSceneRole as SceneRole, mLoader);
                break;
            case BoxItemType.RoleBodyEffect:
                // The body effect needs the role object itself, so the item stays unregistered and
                // a later pass retries.
                if (mEntity == null) return;
                view = new RoleBodyEffectView(item as RoleEffect, mSceneRole as SceneRole, mEntity, mLoader);
                break;
            default:
                DebugUtil.LogError("不支持的BoxItemUnit类型: " + item.type);
                break;
        }
        view.InjectLocate(entity);

        // The two collections change together, and RemoveItem and Update rely on every key in
        // mKeys having a view in mItems.
        mKeys.Add(item);
        mItems.Add(item, view);
    }

    private void RemoveItem(BoxItemUnit item)
    {
        mItems[item].Dispose();
        mItems.Remove(item);
        mKeys.Remove(item);
    }

    private void Update()
    {
        // mKeys is null before Setup and after Dispose, so no ticking happens then.
        if (mKeys != null)
        {
            for (int i = mKeys.Count - 1; i >= 0; i--)
            {
                mItems[mKeys[i]].Update(Time.deltaTime);
            }
        }
    }

    #region IDispose Members

    public void Dispose()
    {
        // Unsubscribes first so that no handler runs against the collections about to be nulled.
        UnListen();
        foreach (var view in mItems.Values)
        {
            view.Dispose();
        }
        mItems = null;
        mKeys = null;
        mSceneRole = null;
        mLoader = null;
    }

    #endregion
}
