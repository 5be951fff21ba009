/*
 * Drives a scene from SceneModel events. A map change loads the map's scene through the resource
 * manager when it differs from the current one, then OnMapLoad refreshes the own player and the
 * template-driven scene items. The own player's role gets a view at once, while other roles wait
 * in caches until Update turns them into views, one per tick, once the state is Loaded.
 * Single-finger drags pan the castle camera along one axis, clamped to the room layout, and a
 * release snaps it back or on to a neighbouring room through mCastalSceneHelper.MoveCastalCamera.
 * InjectModel must run before InjectManager, which starts listening and ticking.
 */
using System.Collections.Generic;
using Template;
using Interface.Base;
using SProtocol.DataDefine;
using UnityEngine;
using Game.UI.Bag;
using Game.UI.Rebirth;
using ConfigModel;
using Game.UI.Main;
public class BaseSceneController : ISocketHandler, IController, IModelInjection, System.IDisposable, IManagerInjection, IRenderTick, ITick
{
	protected SceneModel sceneModel;
    protected LoginModel loginModel = null;
    protected BattleModel battleModel = null;
    protected MainViewModel mainViewModel = null;
    private MainRoleModel mainRoleModel;
    protected GuideModel guideModel;
    private CupContestModel cupContestModel;
	protected Manager manager;
	private int currentSceneId;
    protected CameraConfig cameraConfig;

    protected Camera castleCamera;
    protected CameraHelper castleCamHelper;
    protected CastalCameraHelper mCastalSceneHelper;

    /// <summary>
    /// Reads and writes go through to sceneModel.sceneRoles; with no model the getter gives null
    /// and the setter does nothing.
    /// </summary>
    protected Dictionary<ISceneRole,ISceneRoleView> sceneRoles
    {
        get
        {
            return sceneModel == null ? null : sceneModel.sceneRoles;
        }
        set
        {
            if (sceneModel != null)
                sceneModel.sceneRoles = value;
        }
    }
	
	/// <summary>
	/// Roles of other players waiting for a view; Update takes one from the front per tick, and
	/// RemoveSceneRole drops a role still waiting here.
	/// </summary>
	protected List<ISceneRole> caches;

    // save the last finger positions
    private List<Touch> lastTouches = new List<Touch>();
    /// <summary>
    /// Focus last given to the camera; drag deltas are added to it and StartMoveRoom measures it
    /// against lastRoomFocus.
    /// </summary>
    protected Vector3 lastFocus = Vector3.zero;

    private Vector3? lastPosition = null;
    /// <summary>
    /// Camera focus per room, indexed by CastleCamType values and by sceneModel.CastleRoomIndex.
    /// </summary>
    protected Vector3[] RoomCameraFocusArray;
    /// <summary>
    /// Focus of the room the camera last settled in; during a drag it supplies the coordinate of
    /// the axis not being dragged.
    /// </summary>
    protected Vector3 lastRoomFocus;

    /// <summary>
    /// Axis lock for the current drag: set on its first move, cleared by StartMoveRoom on release.
    /// </summary>
    private bool startMoveXDir = false;
    private bool startMoveYDir = false;
    /// <summary>
    /// True while a room tween runs; UpdateTouchInfo then makes the focus follow the moving camera.
    /// </summary>
    private bool startMoveRoomAction = false;

    public BaseSceneController()
	{
		caches = new List<ISceneRole>();
		sceneRoles = new Dictionary<ISceneRole, ISceneRoleView>();
        // Roles and effects pass through each other and the Default layer, and character colliders
        // ignore each other; these settings are global to the physics engine, not to this
        // controller.
        Physics.IgnoreLayerCollision((int)LayerType.Role, (int)LayerType.Role);
        Physics.IgnoreLayerCollision((int)LayerType.Effect, (int)LayerType.Role);
        Physics.IgnoreLayerCollision((int)LayerType.Role, (int)LayerType.Effect);
        Physics.IgnoreLayerCollision((int)LayerType.Effect, (int)LayerType.Effect);
        Physics.IgnoreLayerCollision((int)LayerType.Role, (int)LayerType.Default);
        Physics.IgnoreLayerCollision((int)LayerType.Effect, (int)LayerType.Default);
        Physics.IgnoreLayerCollision((int)LayerType.CharacterCollider, (int)LayerType.CharacterCollider);
    }
	
	protected virtual void ListenModel()
	{
		sceneModel.AddEventListener("MapChange", MapChangeHandler);
        sceneModel.AddEventListener("SceneStartSwitching", changeToScene);
        sceneModel.AddEventListener("AddRole", AddRoleHandler);
		sceneModel.AddEventListener ("RemoveRole", RemoveRoleHandler);
        sceneModel.AddEventListener("SyncCupContestInfo", SyncCupContestInfo);
        sceneModel.AddEventListener("SyncGuideProcessInfo", SyncGuideProcessInfo);
	}

    /// <summary>
    /// Must remove exactly the pairs ListenModel adds, since Dispose calls it to detach from the
    /// model.
    /// </summary>
    protected virtual void UnListenModel()
	{
		sceneModel.RemoveEventListener("MapChange", MapChangeHandler);
        sceneModel.RemoveEventListener("SceneStartSwitching", changeToScene);
        sceneModel.RemoveEventListener("AddRole", AddRoleHandler);
		sceneModel.RemoveEventListener ("RemoveRole", RemoveRoleHandler);
        sceneModel.RemoveEventListener("SyncCupContestInfo", SyncCupContestInfo);
        sceneModel.RemoveEventListener("SyncGuideProcessInfo", SyncGuideProcessInfo);
	}

    protected virtual void RegistSocket()
    {
    }

    protected virtual void UnRegistSocket()
    {
    }

    #region ISocketHandler implementation

	/// <summary>
	/// Empty here; subclasses override it.
	/// </summary>
	public virtual void handleSocketMsg(int cmdCode , object proto)
	{
	}

    #endregion
    
    private void RemoveRoleHandler(IEvent e)
    {
        RemoveSceneRole(e.eventData as ISceneRole);
    }

    /// <summary>
    /// A role may still be queued or may already have a view, so both places are checked; a view is
    /// disposed before its entry is removed.
    /// </summary>
    private void RemoveSceneRole(ISceneRole sceneRole)
    {
        if (caches.Contains(sceneRole))
        {
            caches.Remove(sceneRole);
		}
        if (sceneRoles.ContainsKey(sceneRole))
        {
            sceneRoles[sceneRole].Dispose();
            sceneRoles.Remove(sceneRole);
        }
    }

	/// <summary>
	/// The map id is turned into a scene id through MapTemplate, and the scene is loaded only when
	/// that id differs from currentSceneId. In both paths the state goes Loading and then Loaded
	/// around OnMapLoad, and because Update drains caches only in Loaded, queued roles wait until
	/// an async load finishes.
	/// </summary>
	private void MapChangeHandler(IEvent e)
    {
        DebugUtil.Log(string.Format("切换地图至{0}", sceneModel.mapId));
        int sceneId = TemplateManager.inst.GetTemplate<MapTemplate>(sceneModel.mapId).scene_id;
        if (currentSceneId != sceneId)
        {
            DebugUtil.Log(string.Format("切换场景至{0}: 开始", sceneId));
            sceneModel.state = SceneState.Loading;
            manager.resourceManager.GetScene(sceneId, null, o =>
               {
				   DebugUtil.Log(string.Format("切换场景至{0}: 完成", sceneId));
                   sceneModel.LoadedSceneObj = o as GameObject;
                   // Recorded only once the load completes, so a same-scene check made before then
                   // still sees the old id.
                   currentSceneId = sceneId;
				   OnMapLoad();
				   sceneModel.state = SceneState.Loaded;
               });
        }
        else
        {
            DebugUtil.Log(string.Format("场景{0}相同，不予切换", sceneId));
            sceneModel.state = SceneState.Loading;
            OnMapLoad();
            sceneModel.state = SceneState.Loaded;
        }
        //显示遮罩场景
        if (sceneModel.mapId == 1001)
        {
            GameObject go = GameObject.Find("CastleCamera");
            if (go != null)
            {
                NGUITools.AddMissingComponent<Camera>(go).enabled = true;
            }
        }
	}
	
	/// <summary>
	/// Order: the existing own player is shown or hidden, scene items are refreshed, then the own
	/// player is created on map 1001 if it does not exist yet.
	/// </summary>
	protected virtual void OnMapLoad()
    {
		UpdateSelfScenePlayer();
        UpdateClientItem();
        UpdateAvatarHandler();
	}
		
	/// <summary>
	/// Off map 1001 the own scene player is hidden; on 1001 it is shown and, when it has a view,
	/// its animation restarts from idle.
	/// </summary>
	protected virtual void UpdateSelfScenePlayer()
    {
        // 根据地图状态，控制主角人物显示
        if (SelfPlayer.inst != null)
        {
            SelfScenePlayer p = sceneModel.GetSelfScenePlayer();
            if (1001 != sceneModel.mapId)
            {
                if (p != null)
                {
                    p.active = false;
                }
            }
            else
            {
                if (p != null)
                {
                    p.active = true;
                    if (sceneRoles.ContainsKey(p))
                    {
                        ScenePlayerView view = sceneRoles[p] as ScenePlayerView;
                        view.avartarView.Stop();
                        view.avartarView.Play("CommonState.idle");
                    }
                    
                }
            }
        }        
	}

    /// <summary>
    /// The optional event lets OnMapLoad call it directly and also lets it serve as the
    /// EVENT_UPDATE_ANIMATION_AVATAR listener. It acts only on map 1001 with a SelfPlayer: the
    /// first call builds the own scene player, and later calls just show it and reset it to idle.
    /// </summary>
    private void UpdateAvatarHandler(IEvent e = null)
    {
        if (SelfPlayer.inst != null)
        {
            if (1001 == sceneModel.mapId)
            {
                SelfScenePlayer p = sceneModel.GetSelfScenePlayer();
                if (p == null)
                {
                    // 主城默认玩家位置
                    p = new SelfScenePlayer(SelfPlayer.inst);
                    p.selfCulling = false;
                    p.mapId = 1001;
                    p.localPosition = SceneUtil.Template2DToVector(TemplateManager.inst.GetTemplate<MapTemplate>(p.mapId).born_point);
                    p.localEulerAngles = new Vector3(0f, -180f, 0f);
                    p.AnimateAvatarInfo.Layer = (int)LayerType.Role;
                    sceneModel.AddSelf(p);
                    sceneModel.DispatchEvent(new SceneModelEvent("SelfInit", null));
                    // These listeners are added only when the player is created here, so later map
                    // loads with the player already present do not add them again.
                    SelfPlayer.inst.AddEventListener("AreaStageChange", UpdateClientItem);

                    SelfPlayer.inst.AddEventListener("LevelChange", SyncCupContestInfo);

                    UpdateClientItem();
                }
                else
                {
                    p.active = true;
                    if (sceneRoles.ContainsKey(p))
                    {
                        ScenePlayerView view = sceneRoles[p] as ScenePlayerView;
                        view.avartarView.Stop();
                        view.avartarView.Play("CommonState.idle");
                    }
                }
            }
        }        
    }

    private void AddRoleHandler(IEvent e)
	{
        ISceneRole sceneRole = e.eventData as ISceneRole;
        // Only the own player's role skips the queue; every other role becomes a view later, one
        // per tick.
        if (SelfPlayer.inst != null && sceneRole.role.id == SelfPlayer.inst.id)
        {
            AddSceneRole(sceneRole);
        }
        else
        {
            caches.Add(sceneRole);
        }
	}
	
	private void AddSceneRole(ISceneRole sceneRole)
	{
		// A role that already has a view is ignored, so a repeated add creates no second view.
		if (!sceneRoles.ContainsKey(sceneRole))
		{
			ISceneRoleView sceneRoleView = null;
            sceneRoleView = SceneRoleCreator.CreateSceneRoleView(sceneRole, manager.resourceManager);
            sceneRole.selfCulling = false;
			sceneRoles.Add(sceneRole, sceneRoleView);
		}
	}

    /// <summary>
    /// On map 1001, copies the guide battle count into items of template 1.
    /// </summary>
    private void SyncGuideProcessInfo(IEvent e)
    {
        if (1001 == sceneModel.mapId)
        {
            List<SceneItem> sceneItems = sceneModel.FindSceneItems(1);
            if (sceneItems.Count > 0)
            {
                foreach (var sceneItem in sceneItems)
                {
                    if (sceneItem.item.template.id == 1)
                    {
                        sceneItem.item.guideProcess = guideModel.GuideBattleTimes;
                    }
                }
            }
        }
    }

    /// <summary>
    /// On map 1001, refreshes items of template 2 with the player's stage, whether the player has a
    /// cup team, and the number of cup players (0 when the list is null). For template id 2 the
    /// effect switches to change_effect with a team and to effect without one.
    /// </summary>
    private void SyncCupContestInfo(IEvent e)
    {
        if (1001 == sceneModel.mapId)
        {
            List<SceneItem> sceneItems = sceneModel.FindSceneItems(2);
            if (sceneItems.Count > 0)
            {
                foreach (var sceneItem in sceneItems)
                {
                    sceneItem.active = true;
                    int count = cupContestModel.players == null ? 0 : cupContestModel.players.Count;
                    sceneItem.item.SetStageModelId((int)SelfPlayer.inst[PlayerInfoType.stage],
                        cupContestModel.HasTeam(),
                        count);
                    if (sceneItem.item.template.id == 2)
                    {
                        if (cupContestModel.HasTeam())
                            sceneItem.DispatchEvent(new CustomEvent("effectChange", sceneItem.item.template.change_effect));
                        else
                            sceneItem.DispatchEvent(new CustomEvent("effectChange", sceneItem.item.template.effect));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Handles only templates with load_type 3. For a template on the current map, existing items
    /// are shown and refreshed, or one item is created at the template's location when none exist;
    /// items of templates for other maps are hidden. Example: entering map 1001 with a load_type 3
    /// template for map 1001 creates its item on the first call, and a later call refreshes that
    /// same item instead of adding another.
    /// </summary>
    protected void UpdateClientItem(IEvent e = null)
    {
        List<SceneItemTemplate> templates = TemplateManager.inst.GetTemplateList<SceneItemTemplate>();
        foreach (SceneItemTemplate t in templates)
        {
            if (t.load_type == 3)     //非后端加载
            {
                if (t.map_id == sceneModel.mapId)
                {
                    List<SceneItem> sceneItems = sceneModel.FindSceneItems(t.id);
                    if (sceneItems.Count > 0)
                    {
                        foreach (SceneItem sceneItem in sceneItems)
                        {
                            sceneItem.active = true;
                            int count = cupContestModel.players == null ? 0 : cupContestModel.players.Count;
                            sceneItem.item.SetStageModelId((int)SelfPlayer.inst[PlayerInfoType.stage], 
                                cupContestModel.HasTeam(), 
                                count);
                            if (sceneItem.item.template.id == 1)
                            {
                                sceneItem.item.guideProcess = guideModel.GuideBattleTimes;
                            }
                        }
                    }
                    else
                    {
                        
                        // A new item starts with the player's stage, no team and zero players, and
                        // gravity is turned off for it.
                        Item item = new Item(SceneIdGen.NewId, t);
                        item.SetStageModelId((int)SelfPlayer.inst[PlayerInfoType.stage],
                            false,
                            0);
                        SceneItem sceneItem = new SceneItem(item);
                        sceneItem.localPosition = SceneUtil.Template2DToVector(t.locations);
                        sceneItem.localEulerAngles = new Vector3(0f, -180f, 0f);
                        sceneItem.index = 0;
                        sceneItem.phyxUnit.gravity = false;
                        sceneModel.Add(sceneItem);
                    }
                }
                else
                {
                    List<SceneItem> sceneItems = sceneModel.FindSceneItems(t.id);
                    foreach (SceneItem sceneItem in sceneItems)
                    {
                        sceneItem.active = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Turns at most one queued role into a view per tick, and only in the Loaded state; for
    /// example, five queued roles take five ticks.
    /// </summary>
    public virtual void Update(int count, float deltaTime)
    {
        if (sceneModel.state == SceneState.Loaded)
        {
            if (caches.Count > 0)
            {
                ISceneRole sr = caches[0];
                caches.RemoveAt(0);
                AddSceneRole(sr);
            }
        }
    }

    /// <summary>
    /// Acts only when this frame and the recorded one both have exactly one touch. A move pans the
    /// focus by the screen-pixel delta, a release decides the room, and while a room tween runs the
    /// focus is set to the camera's current x and y.
    /// </summary>
    private void UpdateTouchInfo()
    {
        Touch newTouch;
        Touch lastTouch;
        if (Input.touchCount == 1 && lastTouches.Count == 1)
        {
            newTouch = Input.GetTouch(0);
            lastTouch = lastTouches[0];
            if (newTouch.phase == TouchPhase.Moved)
            {
                Vector3 lastMove = newTouch.position - lastTouch.position;
                lastMove.z = 0;
                UpdateCameraFocus(lastMove);
            }
            if (newTouch.phase == TouchPhase.Ended)
            {
                StartMoveRoom();
            }
            if (startMoveRoomAction)
                UpdateCameraPosition(new Vector3(castleCamera.transform.localPosition.x, castleCamera.transform.localPosition.y, 0));
        }
    }

    /// <summary>
    /// UpdateTouchInfo compares against this snapshot, so taking it before that comparison in the
    /// same frame would make the delta zero.
    /// </summary>
    private void RecordLastTouches()
    {
        lastTouches.Clear();
        foreach (Touch t in Input.touches)
        {
            lastTouches.Add(t);
        }
    }

    /// <summary>
    /// The first move of a drag locks the axis: X when |x| &gt;= |y|, so a tie goes to X. Pixels
    /// are divided by 100 and negated, so the focus moves opposite to the finger. Example: a move
    /// of (30, -10) locks X and gives a delta of (-0.3, 0.1, 0), and after clamping y is replaced
    /// by lastRoomFocus.y.
    /// </summary>
    private void UpdateCameraFocus(Vector3 lastMove)
    {
        if (!startMoveXDir && !startMoveYDir)
        {
            startMoveXDir = Mathf.Abs(lastMove.x) >= Mathf.Abs(lastMove.y);
            startMoveYDir = !startMoveXDir;
        }
        Vector3 delta = new Vector3(-lastMove.x / 100, -lastMove.y / 100, 0);
        Vector3 newFocus = CheckCameraPosition(lastFocus + delta);
        if (startMoveXDir)
            newFocus = new Vector3(newFocus.x, lastRoomFocus.y, 0);
        else
            newFocus = new Vector3(lastRoomFocus.x, newFocus.y, 0);

        UpdateCameraPosition(newFocus);
    }

    /// <summary>
    /// Uses the configured rotation and distance, and records the focus so the next delta and
    /// StartMoveRoom start from it.
    /// </summary>
    private void UpdateCameraPosition(Vector3 newFocus)
    {
        castleCamHelper.SetFocus(newFocus, cameraConfig.rotation, cameraConfig.distance);
        lastFocus = newFocus;
    }

    /// <summary>
    /// In train or stage1002, x is fixed to that room's x; otherwise it is clamped between one.x
    /// and aisleRight.x. In one or aisleRight, y is fixed to that room's y; otherwise it is clamped
    /// between stage1002.y and train.y.
    /// </summary>
    private Vector3 CheckCameraPosition(Vector3 newFocus)
    {
        // 特殊区域
        Vector3 newFocusVector = newFocus;

        if (sceneModel.CastleRoomIndex == (int)CastleCamType.train || sceneModel.CastleRoomIndex == (int)CastleCamType.stage1002)
        {
            newFocusVector.x = RoomCameraFocusArray[sceneModel.CastleRoomIndex].x;
        }
        else
        {
            if (newFocusVector.x < RoomCameraFocusArray[(int)CastleCamType.one].x)
            {
                newFocusVector.x = RoomCameraFocusArray[(int)CastleCamType.one].x;
            }
            else if (newFocusVector.x > RoomCameraFocusArray[(int)CastleCamType.aisleRight].x)
            {
                newFocusVector.x = RoomCameraFocusArray[(int)CastleCamType.aisleRight].x;
            }
        }
        if (sceneModel.CastleRoomIndex == (int)CastleCamType.one || sceneModel.CastleRoomIndex == (int)CastleCamType.aisleRight)
        {
            newFocusVector.y = RoomCameraFocusArray[sceneModel.CastleRoomIndex].y;
        }
        else
        {
            if (newFocusVector.y < RoomCameraFocusArray[(int)CastleCamType.stage1002].y)
            {
                newFocusVector.y = RoomCameraFocusArray[(int)CastleCamType.stage1002].y;
            }
            else if (newFocusVector.y > RoomCameraFocusArray[(int)CastleCamType.train].y)
            {
                newFocusVector.y = RoomCameraFocusArray[(int)CastleCamType.train].y;
            }
        }
        return newFocusVector;
    }

    /// <summary>
    /// Measures how far the drag moved the focus from lastRoomFocus on the locked axis. An offset
    /// strictly between 0.05 and cameraConfig.sensitivity tweens back to the current room; any
    /// other offset goes to the switch branch. There, negative x leads from two to one or from
    /// aisleRight to two, positive x from two to aisleRight or from one to two, negative y from
    /// train to two or from two to stage1002, and positive y from two to train or from stage1002 to
    /// two; other cases start no tween.
    /// </summary>
    private void StartMoveRoom()
    {
        Vector3 vectorSub = lastFocus - lastRoomFocus;
        if (startMoveXDir)
        {
            if (Mathf.Abs(vectorSub.x) < cameraConfig.sensitivity && Mathf.Abs(vectorSub.x) > 0.05f)//不足cameraConfig.sensitivity,回到之前的位置
            {
                StartMoveRoomAction(lastFocus, RoomCameraFocusArray[sceneModel.CastleRoomIndex]);
            }
            else
            {
                //交替房间
                if (vectorSub.x < 0)
                {
                    if (sceneModel.CastleRoomIndex == (int)CastleCamType.two)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.one]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.one;
                    }else if (sceneModel.CastleRoomIndex == (int)CastleCamType.aisleRight)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.two]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.two;
                    }
                    
                }
                else if (vectorSub.x > 0)
                {
                    if (sceneModel.CastleRoomIndex == (int)CastleCamType.two)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.aisleRight]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.aisleRight;
                    }
                    else if (sceneModel.CastleRoomIndex == (int)CastleCamType.one)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.two]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.two;
                    }
                }
            }
            // Cleared so the next drag picks its axis anew.
            startMoveXDir = false;
        }
        else if (startMoveYDir)
        {
            if (Mathf.Abs(vectorSub.y) < cameraConfig.sensitivity && Mathf.Abs(vectorSub.y) > 0.05f)//不足cameraConfig.sensitivity,回到之前的位置
            {
                StartMoveRoomAction(lastFocus, RoomCameraFocusArray[sceneModel.CastleRoomIndex]);
            }
            else
            {
                //交替房间
                if (vectorSub.y < 0)
                {
                    if (sceneModel.CastleRoomIndex == (int)CastleCamType.train)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.two]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.two;
                    }
                    else if (sceneModel.CastleRoomIndex == (int)CastleCamType.two)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.stage1002]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.stage1002;
                    }
                }
                else if (vectorSub.y > 0)
                {
                    if (sceneModel.CastleRoomIndex == (int)CastleCamType.two)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.train]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.train;
                    }
                    else if (sceneModel.CastleRoomIndex == (int)CastleCamType.stage1002)
                    {
                        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[(int)CastleCamType.two]);
                        sceneModel.CastleRoomIndex = (int)CastleCamType.two;
                    }
                }
            }
            startMoveYDir = false;
        }
    }

    /// <summary>
    /// Tweens from the current focus to the target over 0.65 s; on finish the target becomes
    /// lastRoomFocus with z set to 0, the focus is applied, and the tween flag is cleared.
    /// </summary>
    private void StartMoveRoomAction(Vector3 newPosition,Vector3 toPosition)
    { 
        startMoveRoomAction = true;
        Vector3 preToPos = toPosition;
        mCastalSceneHelper.MoveCastalCamera(newPosition, toPosition, 0.65f, () =>
        {
            lastRoomFocus = toPosition;
            UpdateCameraPosition(preToPos);
            lastRoomFocus.z = 0;
            startMoveRoomAction = false;
        });
    }

    /// <summary>
    /// ListenModel dereferences sceneModel, so InjectModel must have run first; after this the
    /// controller receives render ticks.
    /// </summary>
    protected virtual void OnInjected()
    {
        ListenModel();
        RegistSocket();
        // add tick
        manager.tickManager.AddRenderTick(this);
    }

    #region IModelInjection Members

    public void InjectModel(IModel modelI)
    {
        this.sceneModel = modelI as SceneModel;
    }

    /// <summary>
    /// Positional: the list must hold the six models in exactly this order. The avatar handler is
    /// attached here, once the main role model is known.
    /// </summary>
    public void InjectOtherModels(List<IModel> modelsI)
    {
        loginModel = modelsI[0] as LoginModel;
        battleModel = modelsI[1] as BattleModel;
        mainViewModel = modelsI[2] as MainViewModel;
        mainRoleModel = modelsI[3] as MainRoleModel;
        guideModel = modelsI[4] as GuideModel;
        cupContestModel = modelsI[5] as CupContestModel;

        mainRoleModel.AddEventListener("EVENT_UPDATE_ANIMATION_AVATAR", UpdateAvatarHandler);
    }

    #endregion

    #region IManagerInjection Members

    public void InjectManager(IManager imanager)
    {
        // Starts listening and ticking through OnInjected as soon as the manager is set.
        manager = imanager as Manager;
        OnInjected();
    }

    #endregion

    #region IController Members

    public int ModelId
    {
        get { return 14; }
    }

    public int[] OtherModelId
    {
        get 
        { 
            return new int[] 
            { 
                5, 
                20,
                15,
                16,
                2,
                24
            }; 
        }
    }

    #endregion

    #region IDisposable Members
    
    /// <summary>
    /// Undoes OnInjected; resetting currentSceneId makes the next map change load its scene again.
    /// </summary>
    public virtual void Dispose()
    {
		UnListenModel();
        UnRegistSocket();
        manager.tickManager.RemoveRenderTick(this);
		sceneModel = null;
		currentSceneId = 0;
	}
    #endregion
    #region '切换到场景'
    /// <summary>
    /// The event data must be a boxed int room index. The camera tweens to that room and the index
    /// is set at once, so CastleRoomIndex changes before the tween ends.
    /// </summary>
    private void changeToScene(IEvent e)
    {
        int sceneId = (int)e.eventData;
        UnityEngine.Debug.Log(sceneId);
        StartMoveRoomAction(lastFocus, RoomCameraFocusArray[sceneId]);
        sceneModel.CastleRoomIndex = sceneId;
        UpdateCameraPosition(new Vector3(castleCamera.transform.localPosition.x, castleCamera.transform.localPosition.y, 0));
    }

    #endregion
}
