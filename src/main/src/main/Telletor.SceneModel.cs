/*
 * Tracks the roles present in the current scene, keyed by role id, along with the current map,
 * scene state, camera settings and castle room. mSceneRoles stores the roles, and mIds keeps the
 * same ids in insertion order. Every add and every remove updates both and dispatches an AddRole
 * or RemoveRole SceneModelEvent. The local player's role is handled apart: it enters only through
 * AddSelf and leaves only through RemoveSelf, because Add and Remove refuse its id.
 */
using Interface.Base;
using System;
using System.Collections.Generic;
using UnityEngine;


public class SceneModel : EventDispatcher, Interface.Base.IModel
{
    /// <summary>
    /// Holds the same ids as the keys of mSceneRoles, in the order they were added; GetIdList hands
    /// out this very list.
    /// </summary>
    List<long> mIds;
    Dictionary<long, ISceneRole> mSceneRoles;
    int mMapId;
    int mCameraAngle;    //摄像机的动画方向
    float mCastleCameraDistance; //摄像机和目标的距离

    SceneState mState;
    public Dictionary<ISceneRole, ISceneRoleView> sceneRoles;

    public int CastleRoomIndex //城堡的房间
    {
        get
        {
            return mCastleRoomIndex;
        }
        set
        {
            mCastleRoomIndex = value;
            // Dispatches on every assignment, even of the same index, and carries the index as the
            // event data.
            DispatchEvent(new CustomEvent("SceneChanged", mCastleRoomIndex));
        }
    }
    int mCastleRoomIndex = 0;

    GameObject mLoadedSceneObj;

    public GameObject LoadedSceneObj
    {
        get { return mLoadedSceneObj; }
        set { mLoadedSceneObj = value; }
    }

    public SceneModel()
    {
        mIds = new List<long>();
        mSceneRoles = new Dictionary<long, ISceneRole>();
        sceneRoles = new Dictionary<ISceneRole, ISceneRoleView>();

        mMapId = 0;
        mState = SceneState.Loaded;

        mCameraAngle = 0;
        mCastleCameraDistance = 0;
    }

    public int cameraAngle
    {
        get { return mCameraAngle; }
        set { mCameraAngle = value; }
    }

    public float castleCameraDistance
    {
        get { return mCastleCameraDistance; }
        set { mCastleCameraDistance = value; }
    }

    public int mapId
    {
        get
        {
            return mMapId;
        }
        set
        {
            // Only a real change dispatches MapChange, whereas ForceChangeMap dispatches even for
            // the same id.
            if (mMapId != value)
            {
                mMapId = value;
                DispatchEvent(new SceneModelEvent(SceneModelEvent.MapChange));
            }
        }
    }
    public void ForceChangeMap(int id)
    {
        mMapId = id;
        DispatchEvent(new SceneModelEvent(SceneModelEvent.MapChange));
    }
    public MapType mapType
    {
        get
        {
            MapTemplate template = TemplateManager.inst.GetTemplate<MapTemplate>(mMapId);
            // A missing template yields (MapType)(-1) instead of a defined map type.
            return template != null ? (MapType)template.map_type : (MapType)(-1);
        }
    }

    public SceneState state
    {
        get
        {
            return mState;
        }
        set
        {
            if (mState != value)
            {
                mState = value;
                DispatchEvent(new SceneModelEvent(SceneModelEvent.SceneStateChange));
            }
        }
    }

    public void AddSelf(ScenePlayer selfScenePlayer)
    {
        // GetSelfScenePlayer looks up SelfPlayer's id, so a repeated AddSelf only logs a warning.
        if (GetSelfScenePlayer() != null)
        {
            DebugUtil.LogWarning("重复添加相同SelfScenePlayer");
        }
        else
        {
            mSceneRoles.Add(selfScenePlayer.role.id, selfScenePlayer);
            mIds.Add(selfScenePlayer.role.id);

            DispatchEvent(new SceneModelEvent(SceneModelEvent.AddRole, selfScenePlayer));
        }
    }

    public SelfScenePlayer GetSelfScenePlayer()
    {
        if (SelfPlayer.inst != null)
        {
            return Find<SelfScenePlayer>(SelfPlayer.inst.id);
        }
        return null;
    }

    public T Find<T>(long id) where T : class ,ISceneRole
    {
        T t = default(T);
        if (mSceneRoles.ContainsKey(id))
        {
            // The as cast gives null when the stored role is not of type T, just as an unknown id
            // does.
            t = mSceneRoles[id] as T;
        }

        return t;
    }

    public List<long> GetIdList()
    {
        return mIds;
    }

    public bool Exist(ISceneRole sceneRole)
    {
        // Compares role values by scanning the whole dictionary.
        return mSceneRoles.ContainsValue(sceneRole);
    }

    public void Add(ISceneRole sceneRole)
    {
        // Checks run in order: an existing id, an expired role, then the local player's id. Each
        // failed check only logs, and the role is stored only when all of them pass.
        if (mSceneRoles.ContainsKey(sceneRole.role.id))
        {
            DebugUtil.LogWarning("重复添加相同id的角色");
            RoleType a = mSceneRoles[sceneRole.role.id].role.type;
            RoleType b = sceneRole.role.type;
            if (a != b)
            {
                DebugUtil.LogError("重复添加相同id的角色，但类型不相同 " + a + " " + b);
            }
        }
        else if (sceneRole.expired)
        {
            DebugUtil.LogWarning("角色已被废弃，请重新构建");
        }
        else if (SelfPlayer.inst != null && SelfPlayer.inst.id == sceneRole.role.id)
        {
            DebugUtil.LogWarning("添加自身时不能使用SceneModel.Add接口");
        }
        else
        {
            mSceneRoles.Add(sceneRole.role.id, sceneRole);
            mIds.Add(sceneRole.role.id);

            DispatchEvent(new SceneModelEvent(SceneModelEvent.AddRole, sceneRole));
        }
    }

    public List<SceneItem> FindSceneItems(int sceneItemTemplateId)
    {
        List<SceneItem> sceneItems = new List<SceneItem>();
        List<long> idList = GetIdList();
        // Walks the ids from newest to oldest, so matches come back in reverse insertion order;
        // only roles of type Item are cast to SceneItem.
        for (int i = idList.Count - 1; i >= 0; --i)
        {
            long id = idList[i];
            if (mSceneRoles[id].role.type == RoleType.Item)
            {
                SceneItem sceneItem = mSceneRoles[id] as SceneItem;
                if (sceneItem.item.template.id == sceneItemTemplateId)
                {
                    sceneItems.Add(sceneItem);
                }
            }
        }

        return sceneItems;
    }

    public void Clear()
    {
        List<long> idList = GetIdList();
        // Iterates backward because Remove deletes from this same list. Remove skips the local
        // player's id, so that role survives Clear.
        for (int i = idList.Count - 1; i >= 0; --i)
        {
            Remove(idList[i]);
        }
    }

    public void Remove(long id)
    {
        if (mSceneRoles.ContainsKey(id) && (SelfPlayer.inst == null || SelfPlayer.inst.id != id))
        {
            ISceneRole sceneRole = mSceneRoles[id];
            // The role is disposed before it is dropped, and the RemoveRole event still carries
            // the disposed instance.
            sceneRole.Dispose();
            mSceneRoles.Remove(id);
            mIds.Remove(id);

            DispatchEvent(new SceneModelEvent(SceneModelEvent.RemoveRole, sceneRole));
        }
    }

    public void RemoveSelf()
    {
        if (SelfPlayer.inst != null)
        {
            long id = SelfPlayer.inst.id;
            if (mSceneRoles.ContainsKey(id))
            {
                ISceneRole selfRole = mSceneRoles[id];
                selfRole.Dispose();
                mSceneRoles.Remove(id);
                mIds.Remove(id);

                DispatchEvent(new SceneModelEvent(SceneModelEvent.RemoveRole, selfRole));

            }
        }
    }

    //数据清理，退到登录界面
    public void Reset()
    {
        // Clear runs first and leaves only the local player, which RemoveSelf then removes. The
        // map id and state are reset directly, so no MapChange or SceneStateChange event fires.
        Clear();
        RemoveSelf();
        mMapId = 0;
        mState = SceneState.Loaded;
    }

    #region IModel接口
    public System.Int32 Id
    {
        // Identifies this model by its ModelType value.
        get { return (int)ModelType.SceneModel; }
    }
    #endregion
}

public class SceneModelEvent : CustomEvent
{
    public const string RequireMapChange = "RequireMapChange";
    public const string MapChange = "MapChange";
    public const string SceneStateChange = "SceneStateChange";
    public const string PauseChange = "PauseChange";
    public const string SpeedChange = "SpeedChange";
    public const string CullingChange = "CullingChange";
    public const string AddRole = "AddRole";
    public const string RemoveRole = "RemoveRole";
    public const string SyncCupContestInfo = "SyncCupContestInfo";
    public const string SyncGuideProcessInfo = "SyncGuideProcessInfo";
    public const string SelectedChange = "SelectedChange";
    public const string SelfInit = "SelfInit";
    public const string SelfInteractiveWith = "SelfInteractiveWith";
    public const string UpdateNpc = "UpdateNpc";
    public const string CalstleCameraInit = "CalstleCameraInit";  //城堡摄像机位置方向的初始化
    public const string SceneStartSwitching = "SceneStartSwitching";  //开始切换场景

    /// <summary>
    /// Same type string that CastleRoomIndex dispatches directly.
    /// </summary>
    public const string SceneChanged = "SceneChanged";    // 切换房间 

    public SceneModelEvent(string type, object data = null)
        : base(type, data) { }
}
