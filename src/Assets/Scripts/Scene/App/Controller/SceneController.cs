/*
 * Drives the main scene view. After injection it creates a persistent input hook, routes its
 * touch, cancel and click-up callbacks here, and sets up the scene UI, role texture and model
 * overlay against the scene model. Model events and self-player updates build a persistent castle
 * camera for map 1001 outside battle, and the UI and input then use that camera. Clicking an item
 * either runs the guided training-battle flow or opens a game system read from the item template.
 * Update ticks the UI only once loading is done.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;


public class SceneController : BaseSceneController
{
    private SceneInput sceneInput;
    private SceneUI sceneUI;

    public SceneController()
    {
        sceneUI = new SceneUI();
    }

    protected override void OnInjected()
    {
        base.OnInjected();

        // The hook survives scene loads, so Dispose has to destroy it explicitly.
        GameObject go = new GameObject("SceneInputHook");
        GameObject.DontDestroyOnLoad(go);

        sceneInput = go.AddComponent<SceneInput>();

        sceneInput.onTouchRole = OnTouchRole;
        sceneInput.onCancelRole = onCancelRole;
        sceneInput.onClickUpRole = onClickUpRole;
        sceneInput.Setup(sceneModel);

        SceneRoleTexture.inst.Setup(sceneModel, manager);
        sceneUI.Setup(sceneModel);
        UIModelOverlay.inst.Setup(sceneModel, manager);
    }

    protected override void ListenModel()
    {
        base.ListenModel();

        // Listener names must match the strings the model dispatches exactly, and UnListenModel
        // removes the same pairs.
        sceneModel.AddEventListener("CalstleCameraInit", InitCastleCamera);
        sceneModel.AddEventListener("SelfInit", SelfInitHandler);
    }

    protected override void UnListenModel()
    {
        base.UnListenModel();

        sceneModel.RemoveEventListener("CalstleCameraInit", InitCastleCamera);
        sceneModel.RemoveEventListener("SelfInit", SelfInitHandler);
    }

    protected override void RegistSocket()
    {
        base.RegistSocket();
    }

    protected override void UnRegistSocket()
    {
        base.UnRegistSocket();
    }

    public override void handleSocketMsg(int cmdCode, object proto)
    {
        base.handleSocketMsg(cmdCode, proto);
    }

    protected override void UpdateSelfScenePlayer()
    {
        base.UpdateSelfScenePlayer();
        UpdateCamera();
    }

    void UpdateCamera()
    {
        // Layer 15 is in the castle camera's culling mask, so the loaded scene is moved onto it on
        // every update while on map 1001 outside battle. This path builds the camera only while
        // none exists.
        var inBattle = battleModel != null && battleModel.isInBattle;
        if (!inBattle)
        {
            if (sceneModel.mapId == 1001)
            {
                if (castleCamera == null)
                {
                    InitCastleCam();
                    LayerHelper.SetLayer(sceneModel.LoadedSceneObj, 15);
                }
                else
                {
                    LayerHelper.SetLayer(sceneModel.LoadedSceneObj, 15);
                }
            }
        }
    }

    void InitCastleCamera(IEvent e)
    {
        InitCastleCam();
    }

    /// <summary>
    /// Hands the self player to the UI and input, which until now were set up only with the scene
    /// model.
    /// </summary>
    void SelfInitHandler(IEvent e)
    {
        SelfScenePlayer selfScenePlayer = sceneModel.GetSelfScenePlayer();
        sceneUI.Setup(selfScenePlayer);
        sceneInput.Setup(selfScenePlayer);
    }

    void InitCastleCam()
    {
        CameraConfigType cameraConfigType = CameraConfigType.Castle;
        cameraConfig = CameraHelper.inst.ParseConfig(cameraConfigType);
        RoomCameraFocusArray = cameraConfig.roomCameraFocusArray;

        GameObject cameraContainer = new GameObject("CastleCamera");
        GameObject.DontDestroyOnLoad(cameraContainer);
        castleCamera = cameraContainer.AddMissingComponent<Camera>();
        // Depth 2 with no clearing draws this view over lower-depth cameras without wiping their
        // output, and it renders only layers 15 and 12.
        castleCamera.depth = 2;
        castleCamera.clearFlags = CameraClearFlags.Nothing;
        castleCamera.orthographic = false;
        castleCamera.cullingMask = LayerConst.L(15) | LayerConst.L(12);
        castleCamera.fieldOfView = cameraConfig.FOV;

        sceneUI.useCamera = castleCamera;
        sceneInput.useCamera = castleCamera;

        castleCamHelper = cameraContainer.AddMissingComponent<CameraHelper>();
        mCastalSceneHelper = cameraContainer.AddMissingComponent<CastalCameraHelper>();

        // The config's focus array needs at least one entry, or this index throws.
        lastRoomFocus = RoomCameraFocusArray[0];

        // Yaws the configured rotation about world up by the scene's camera angle. For example, a
        // config rotation of (30, 0, 0) with an angle of 90 gives (30, 90, 0).
        cameraConfig.rotation = (Quaternion.AngleAxis(sceneModel.cameraAngle, Vector3.up) * Quaternion.Euler(cameraConfig.rotation)).eulerAngles;

        // Keeps the distance inside the configured zoom range. For example, a distance of 30 with
        // closest 10 and farthest 25 becomes 25.
        cameraConfig.distance = Mathf.Clamp(cameraConfig.distance, cameraConfig.closest, cameraConfig.farthest);

        lastFocus = cameraConfig.offset;

        castleCamHelper.SetFocus(lastFocus, cameraConfig.rotation, cameraConfig.distance);
    }

    void OnTouchRole(ISceneRole sceneRole)
    {
        var sp = sceneModel.GetSelfScenePlayer();
        if (sp != null)
        {
            ISceneRoleView roleView = sceneRoles[sceneRole];
            switch (sceneRole.role.type)
            {
                case RoleType.Player:
                    break;

                case RoleType.Item:
                    Animator animator = roleView.gameObject.GetComponentInChildren<Animator>();

                    // Items without an animator get no press feedback. Disabling the animator
                    // stops it driving the transform while the tween shrinks the item.
                    if (animator == null) return;

                    animator.enabled = false;

                    // AddMissingComponent reuses the tween left by an earlier press or release.
                    // From and to are set before ResetToBeginning, so the item restarts at full
                    // size and shrinks to 0.9 over 0.2 seconds.
                    TweenScale ts = roleView.gameObject.AddMissingComponent<TweenScale>();
                    ts.from = Vector3.one;
                    ts.to = new Vector3(0.9f, 0.9f, 0.9f);
                    ts.ResetToBeginning();
                    ts.duration = 0.2f;
                    ts.Play();
                    break;
            }
        }
    }


    void onCancelRole(ISceneRole sceneRole)
    {
        var sp = sceneModel.GetSelfScenePlayer();
        if (sp != null)
        {
            var roleView = sceneRoles[sceneRole];
            switch (sceneRole.role.type)
            {
                case RoleType.Player:
                    break;

                case RoleType.Item:
                    var animator = roleView.gameObject.GetComponentInChildren<Animator>();
                    // Mirrors OnTouchRole: the animator is re-enabled, and the same tween runs
                    // from 0.9 back to full size.
                    if (animator == null) return;
                    animator.enabled = true;

                    TweenScale ts = roleView.gameObject.AddMissingComponent<TweenScale>();
                    ts.to = Vector3.one;
                    ts.from = new Vector3(0.9f, 0.9f, 0.9f);
                    ts.ResetToBeginning();
                    ts.duration = 0.2f;
                    ts.Play();
                    break;
            }
        }
    }

    void onClickUpRole(ISceneRole sceneRole)
    {
        SelfScenePlayer sp = sceneModel.GetSelfScenePlayer();
        if (sp != null)
        {
            switch (sceneRole.role.type)
            {
                case RoleType.Player:

                    ScenePlayerView view = sceneRoles[sceneRole] as ScenePlayerView;

                    if (view.avartarView != null)
                    {
                        // Nothing is replayed while the current action name already contains
                        // enter, so repeated clicks do not restart it.
                        if (!view.avartarView.ActionName.Contains("enter"))
                        {
                            string actionType = "CommonState.enter";
                            view.avartarView.Play(actionType);

                            Action<float, float> OnActionStateEnd = null;
                            Animator[] anims = view.entityGameObject.GetComponentsInChildren<Animator>();
                            if (anims.Length > 0)
                            {
                                // An animator float parameter named after the action supplies the
                                // delay, and the timer fires once after it to return to idle.
                                // Without an animator the enter action still plays, but no return
                                // to idle is scheduled.
                                float duration = anims[0].GetFloat(actionType);
                                OnActionStateEnd = (t1, t2) =>
                                {
                                    view.avartarView.Play("CommonState.idle");
                                };
                                Timer.Add(duration, OnActionStateEnd, 1);
                            }
                        }
                    }
                    
                    break;

                case RoleType.Item:
                    
                    var item = sceneRole as SceneItem;
                    if (item.item.template.id == 1)// 如果是训练赛
                    {
                        // 如果是剧情引导中点开的训练赛，直接完成当前剧情引导
                        if (guideModel.GuidingEnterGuideBattle)
                        {
                            guideModel.CurrentGuideComplete(false, false);
                            guideModel.GuidingEnterGuideBattle = false;
                        }
                        // 通过所有的引导赛无法再进行训练赛
                        if (guideModel.GuideBattleTimes >= 5)
                        {
                            GameUITools.ShowMsg("你已通过所有的训练赛了，去打杯赛继续提升实力吧！", false);
                            break;
                        }
                        // 如果宝箱位满了，先高亮胜利宝箱
                        if (mainViewModel.areChestSlotFull())
                        {
                            GameUITools.ShowMsg("宝箱位已满！先打开一个宝箱再来对战吧", false);
                            mainViewModel.DispatchEvent(new CustomEvent("EVENT_HIGHLIGHT_FIRST_VICTORY_CHEST", null));
                            break;
                        }
                        // 符合条件时有对战
                        // 先进行引导对话看
                        int times = guideModel.GuideBattleTimes + 1;
                        // The battle request is sent only when the talk for the next battle ends,
                        // and the action clears itself so it fires once. With three battles done,
                        // the talk key dispatched is 4_0.
                        guideModel.GuideTalkEndAction = (ignore) =>
                        {
                            Manager.Instance.socketManager.Send(10017, new pb.cs_10017());
                            guideModel.GuideTalkEndAction = null;
                        };
                        guideModel.DispatchEvent(new CustomEvent("EVENT_CHECK_BATTLE_TALK", "" + times + "_0"));
                    }
                    else// 其他类型的活动
                    {
                        // Only the first row of the obtainment field is used. Its first value is
                        // the system ID and the rest become integer arguments, so a row of 5, 2, 7
                        // opens system 5 with arguments 2 and 7. int.Parse throws on any
                        // non-numeric value.
                        var activity = TemplateUtil.ParseFieldTo2DList(item.item.template.obtainment);
                        if (activity.Count > 0)
                        {
                            var values = activity[0];
                            var args = new List<object>();
                            for (int i = 1; i < values.Length; ++i)
                            {
                                args.Add(int.Parse(values[i]));
                            }

                            SystemOpenModule.SystemOpenModel.OpenSystemDirectly((SystemOpenModule.SystemOpenID)int.Parse(values[0]), args.ToArray());
                        }
                    }
                    break;
            }
        }

    }

    public override void Update(int count, float deltaTime)
    {
        base.Update(count, deltaTime);
        // The UI is ticked only after the scene has finished loading.
        if (sceneModel.state == SceneState.Loaded)
        {
            sceneUI.Update(count, deltaTime);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        // Input is disposed before its persistent hook object is destroyed.
        sceneInput.Dispose();
        DestroyUtil.Destroy(sceneInput.gameObject);
        sceneInput = null;
        sceneUI.Dispose();
        sceneUI = null;
    }
}
