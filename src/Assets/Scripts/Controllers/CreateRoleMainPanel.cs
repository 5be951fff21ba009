/*
 * Builds and shows the character-creation panel, which holds a role showroom and its own camera.
 * The showroom and camera are created lazily, at the latest in Awake, and then follow the panel's
 * visibility in ToShow. Scene state changes and showing the panel both run OnSceneReady, which
 * reveals the showroom only on a loaded map 1002 and closes the chat view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Interface.Base;
using pb;

public class CreateRoleMainPanel : PopContainer
{
    override public int ModelId { get { return 9; } }
    override public void InjectModel(IModel modelI)
    {
        model = modelI as CreateRoleModel;
    }
    /// <summary>
    /// InjectOtherModels casts by index, so 5, 14 and 7 must map to LoginModel, SceneModel and
    /// ChatModel.
    /// </summary>
    override public int[] OtherModelId { get { return new int[] { 5, 14, 7 }; } }
    override public void InjectOtherModels(List<IModel> modelsI)
    {
        loginModel = modelsI[0] as LoginModel;
        sceneModel = modelsI[1] as SceneModel;
        chatMode = modelsI[2] as ChatModel;
        sceneModel.AddEventListener("SceneStateChange", OnSceneReady);
    }
    override public void Dispose()
    {
        base.Dispose();
        if (sceneModel != null) sceneModel.RemoveEventListener("SceneStateChange", OnSceneReady);
    }

    public RolesShowroom ShowroomPanel
    {
        get
        {
            // The first read builds the camera and the showroom.
            if (showroomPanel == null) InitShowroom();
            return showroomPanel;
        }
    }

    private void InitShowroom()
    {
        if (showroomPanel != null) return;
        // The camera comes first; its active state copies isShowing at creation time.
        InitCastleCam();
        GameObject go = Find("ShowroomPanel");
        showroomPanel = NGUITools.AddMissingComponent<RolesShowroom>(go);
        showroomPanel.InitModel();
    }

    void InitCastleCam()
    {
        CameraConfigType type = CameraConfigType.CreateRole;
        var config = CameraHelper.inst.ParseConfig(type);
        GameObject go = new GameObject("CreateRoleCamera");
        UnityEngine.Object.DontDestroyOnLoad(go);
        mCastleCamera = NGUITools.AddMissingComponent<Camera>(go);
        mCastleCamera.depth = 3;
        // Clearing nothing lets this perspective camera draw over what lower-depth cameras
        // rendered.
        mCastleCamera.clearFlags = CameraClearFlags.Nothing;
        mCastleCamera.orthographic = false;
        mCastleCamera.transform.localPosition = new Vector3(10.89f, 1.4f, -6.76f);
        mCastleCamera.fieldOfView = 38;
        if (mCastleCamera != null) mCastleCamera.gameObject.SetActive(isShowing);
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing) {
            OnSceneReady(null);
        } else {
            // Uses the field directly; Awake has already built the showroom.
            showroomPanel.Show(false);
            TitleView.SetVisible(true);
        }
        
        if (mCastleCamera != null) mCastleCamera.gameObject.SetActive(isShowing);
    }

    void Awake()
    {
        InitShowroom();
    }

    void OnSceneReady(IEvent obj = null)
    {
        // Both checks must hold before the showroom appears; the chat close event is sent in every
        // case.
        if (sceneModel != null && sceneModel.state == SceneState.Loaded && sceneModel.mapId == 1002) {
            ShowroomPanel.Show(true);
        }
        if (chatMode != null) chatMode.DispatchEvent(new CustomEvent("eventCloseView", null));
    }

    private CreateRoleModel model;
    private SceneModel sceneModel;
    private LoginModel loginModel;
    private ChatModel chatMode;
    private RolesShowroom showroomPanel;
    private Camera mCastleCamera;
}
