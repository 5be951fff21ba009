/*
 * Shows 3D models above the UI by giving each ISceneRole its own camera on a pooled GameObject and
 * a view built by SceneRoleCreator. Display creates the camera and view and records both under the
 * role, and Destroy disposes them and returns the GameObject to the pool. Setup must run before
 * Display, which reads the resource manager from the Manager given there.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI模型叠加系统
/// 负责在Overlay之上显示3d模型，并可控制模型动画
/// 一个模型显示对应一个SceneRole,一个专属相机
/// </summary>
public class UIModelOverlay : Singleton<UIModelOverlay>
{
    private const string CameraName = "UIModelOverlayCamera";

    private const float CameraDepth = 100f;

    /// <summary>
    /// 角色在场景内的男位置
    /// </summary>
    private Vector3 bornLocation = new Vector3(0f, 0f, -100f);
    /// <summary>
    /// 场景模型
    /// </summary>
    private SceneModel sceneModel;
    /// <summary>
    /// 管理类
    /// </summary>
    private Manager manager;
    /// <summary>
    /// 相机
    /// </summary>
    private Camera camera;
    private Dictionary<ISceneRole, ISceneRoleView> sceneRoles;
    private Dictionary<ISceneRole, Camera> sceneFrames;

    public UIModelOverlay()
    {
        this.sceneRoles = new Dictionary<ISceneRole, ISceneRoleView>();
        this.sceneFrames = new Dictionary<ISceneRole, Camera>();
    }

    /// <summary>
    /// Returns the camera from the most recent Display call, not the camera of any particular role.
    /// </summary>
    public Camera CurCamera
    {
        get { return camera; }
    }

    public void Setup(SceneModel sceneModel, Manager manager)
    {
        this.sceneModel = sceneModel;
        this.manager = manager;
    }

    /// <summary>
    /// 失效相机
    /// </summary>
    public void DeactiveCamera()
    {
        if (camera == null)
            return;
        camera.gameObject.SetActive(false);
    }

    /// <summary>
    /// 激活相机
    /// </summary>
    public void ActiveCamere()
    {
        if (camera == null)
            return;
        camera.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// 显示一个sceneRole
    /// </summary>
    public Camera Display(ISceneRole sceneRole)
    {
        // A role already on display is refused: an error is logged and null returned.
        if (!this.sceneRoles.ContainsKey(sceneRole))
        {
            var name = CameraName + "_" + SceneIdGen.NewId;
            var go = Singleton<EmptyGameObjectPool>.inst.Get(name);
            camera = go.AddComponent<Camera>();
            this.ActiveCamere();
            camera.nearClipPlane = 0.1f;
            // The far plane of CameraDepth (100) and the near plane of 0.1 bound what this camera
            // draws.
            camera.farClipPlane = CameraDepth;
            // 1 << 10 is 1024, so the camera renders only layer 10, the layer the role is put on
            // below.
            camera.cullingMask = 1 << 10;
            camera.fieldOfView = 20;
            camera.transform.localPosition = bornLocation;
            // Clearing only depth keeps what was drawn beneath, so the model renders over it.
            camera.clearFlags = CameraClearFlags.Depth;
            camera.depth = 5;
            this.sceneFrames.Add(sceneRole, camera);

            // The role takes the camera object's generated name as its path and is set without
            // gravity or pinning, acting as a trigger.
            sceneRole.path = name;
            sceneRole.selfCulling = false;
            sceneRole.layer = 10;
            sceneRole.shadowId = -1;
            sceneRole.phyxUnit.gravity = false;
            sceneRole.phyxUnit.pin = false;
            sceneRole.phyxUnit.trigger = true;
            var sceneRoleView = SceneRoleCreator.CreateSceneRoleView(sceneRole, this.manager.resourceManager);
            this.sceneRoles.Add(sceneRole, sceneRoleView);

            return camera;
        }
        else
        {
            DebugUtil.LogError("请勿创建重复的sceneRole展示模型");
            return null;
        }
    }

    /// <summary>
    /// 销毁一个sceneRole的显示对象
    /// </summary>
    public void Destroy(ISceneRole sceneRole)
    {
        if (this.sceneRoles.ContainsKey(sceneRole))
        {
            var sceneRoleView = sceneRoles[sceneRole];
            this.sceneRoles.Remove(sceneRole);
            sceneRoleView.Dispose();
            
            // The Camera component, not its GameObject, goes to DestroyUtil.Destroy; the
            // GameObject returns to the pool and the role is disposed last. A role never displayed
            // is ignored.
            var cameraT = sceneFrames[sceneRole];
            var go = cameraT.gameObject;
            this.sceneFrames.Remove(sceneRole);
            DestroyUtil.Destroy(cameraT);
            Singleton<EmptyGameObjectPool>.inst.Return(go);
            sceneRole.Dispose();
        }
    }
}
