/*
 * Front end to the camera system: a singleton created on demand on the main camera that owns a
 * FocusCamera and a CameraEngine and turns calls into engine processes and actions. The engine
 * keeps a global process, installed by SetupGlobal or SetupCastle from a camera config, and a
 * current process with a keep time, set by SetFocusRole, SetFocusPos, SetRotate, SetProcess and
 * the DoMove methods. Zoom, Distance, Type and ResetTarget act only on the global process.
 * FixedUpdate advances the engine every physics step. The camera's culling mask is driven by a
 * keyed stack whose newest entry wins, falling back to the mask read in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraHelper : MonoBehaviour
{
    private static CameraHelper _inst;

    /// <summary>
    /// 剔出mask
    /// </summary>
    public int cullingMask
    {
        // The mask the camera had in Awake; ResetCullingMask restores it once the stack is empty.
        get;
        private set;
    }

    /// <summary>
    /// 相机剔除mask信息
    /// </summary>
    private class MCCullingMaskInfo
    {
        public string key;
        public int mask;
    }

    /// <summary>
    /// 存储的剔除mask的信息栈
    /// </summary>
    private LinkedList<MCCullingMaskInfo> cullingMaskInfos = new LinkedList<MCCullingMaskInfo>();

    /// <summary>
    /// Requires a main camera. Adding the component to an active object runs Awake immediately, so
    /// engine and focusCamera are ready when the getter returns.
    /// </summary>
    public static CameraHelper inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = Camera.main.gameObject.AddComponent<CameraHelper>();
            }

            return _inst;
        }
    }
    public FocusCamera focusCamera;
    public CameraEngine engine;

    void Awake()
    {
        cullingMask = camera.cullingMask;
        focusCamera = NGUITools.AddMissingComponent<FocusCamera>(camera.gameObject);
        engine = new CameraEngine(focusCamera);

    }
    /// <summary>
    /// Looks up the camera template by name and parses it; the enum overload passes the member name
    /// as that name.
    /// </summary>
    public CameraConfig ParseConfig(string type)
    {
        var template = TemplateManager.inst.GetTemplate<CameraTemplate>(type);
        CameraConfig cameraConfig = CameraConfig.Parse(template);
        return cameraConfig;
    }
    public CameraConfig ParseConfig(CameraConfigType type)
    {
        return ParseConfig(type.ToString());
    }

    /// <summary>
    /// Clears only the current process and the engine's actions; the global process stays
    /// installed.
    /// </summary>
    public void ResetCamera()
    {
        engine.SetCurrentCamera(null, -1f);
        engine.ClearAction();
    }
    /// <summary>
    /// Only has an effect when the global process follows a role, as SetupGlobal(ISceneRole)
    /// installs; a position-based global process is left unchanged.
    /// </summary>
    public void ResetTarget(ISceneRole target)
    {
        CameraConfigRoleProcess setupCamera = engine.globalProcess as CameraConfigRoleProcess;
        if (setupCamera != null)
        {
            setupCamera.SetRoleImmediate(target);
        }
    }
    public void SetupGlobal(Vector3 target, CameraConfig config = null)
    {
        // A null config falls back to the Castle template. The focus camera is set directly before
        // the process is installed.
        config = config ?? ParseConfig(CameraConfigType.Castle);    // 兼容以前的调用方式

        focusCamera.distance = config.distance;
        focusCamera.rotation = Quaternion.Euler(config.rotation);
        focusCamera.FieldOfView = config.FOV;
        focusCamera.Focus = target;
        CameraConfigPosProcess setupCamera = new CameraConfigPosProcess(config, target);
        engine.SetGlobalCamera(setupCamera);
    }
    public void SetupCastle(Vector3 target, CameraConfig config = null)
    {
        SetupGlobal(target, config);
    }
    public void SetupCastle(ISceneRole target, CameraConfig config = null)
    {
        SetupGlobal(target, config);
    }
    public void SetupGlobal(ISceneRole target, CameraConfig config = null)
    {
        config = config ?? ParseConfig(CameraConfigType.Castle);    // 兼容以前的调用方式

        focusCamera.distance = config.distance;
        focusCamera.rotation = Quaternion.Euler(config.rotation);
        focusCamera.FieldOfView = config.FOV;
        // Aims at the role raised by half its physical height, so a role 2 units tall is focused 1
        // unit above its position.
        focusCamera.Focus = target.localPosition + new Vector3(0, target.phyxUnit.height / 2, 0);
        CameraConfigRoleProcess setupCamera = new CameraConfigRoleProcess(config, target);
        engine.SetGlobalCamera(setupCamera);
    }
    public void SetFocusRole(ISceneRole role, UnityEngine.Vector3 offset, float distance, float keepTime = -1)
    {

        var process = new CameraProcessTargetRole();
        engine.SetCurrentCamera(process, keepTime);

        process.SetTargetRole(role);
        process.offset = offset;
        process.SetDistance(distance);
    }
    public void SetFocusPos(UnityEngine.Vector3 pos, UnityEngine.Vector3 offset, float distance, float keepTime = -1)
    {

        var process = new CameraProcessBase();
        engine.SetCurrentCamera(process, keepTime);

        process.SetTargetPosition(pos + offset);
        process.SetDistance(distance);
    }
    public void SetRotate(UnityEngine.Vector3 position, UnityEngine.Vector3 rotation)
    {
        var process = new CameraAutoRotateProcess(rotation);
        engine.SetCurrentCamera(process);
        process.SetTargetPosition(position);
    }
    public void SetProcess(CameraProcessBase process, float keepTime = -1f)
    {
        engine.SetCurrentCamera(process, keepTime);
    }
    internal void KillProcess(CameraProcessBase process)
    {
        engine.KillProcess(process);
    }

    /// <summary>
    /// Writes the focus camera directly without creating an engine process.
    /// </summary>
    public void SetFocus(Vector3 pos, Vector3 rot, float distance)
    {
        focusCamera.rotation = Quaternion.Euler(rot);
        focusCamera.Focus = pos;
        focusCamera.distance = distance;
    }

    public void SetZoom(float value)
    {
        this.focusCamera.distance = value;
    }

    /// <summary>
    /// Shifts the global config's distance by value and clamps it to [closest, farthest]; with
    /// distance 10, value 5 and farthest 12 the result is 12. Does nothing unless the global
    /// process is a CameraConfigProcess.
    /// </summary>
    public void Zoom(float value)
    {
        CameraConfigProcess process = engine.globalProcess as CameraConfigProcess;
        if (process != null)
        {
            var distance = process.config.distance;
            distance += value;
            distance = Mathf.Min(distance, process.config.farthest);
            distance = Mathf.Max(distance, process.config.closest);
            process.config.distance = distance;
        }
    }

    public float Distance
    {
        get
        {
            CameraConfigProcess process = engine.globalProcess as CameraConfigProcess;
            // Returns the process's own distance, not the config value that Zoom changes, and 0
            // when there is no config process.
            return (process == null) ? 0 : process.distance;
        }
    }

    public CameraConfigType Type
    {
        get
        {
            CameraConfigProcess process = engine.globalProcess as CameraConfigProcess;
            // Enum.Parse throws if the config's type string names no CameraConfigType member; with
            // no config process it returns Castle.
            return (process != null) ? (CameraConfigType)Enum.Parse(typeof(CameraConfigType), process.config.type) : CameraConfigType.Castle;  // 兼容以前的返回值
        }
    }

    public void FixedUpdate()
    {
        if (engine == null) return;
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep.
        engine.Update(1, Time.deltaTime);
    }

    /// <summary>
    ///  move to target then rotate
    /// </summary>
    /// <param name="role"></param>
    /// <param name="speed"></param>
    /// <param name="distance"></param>
    /// <param name="rotateX"></param>
    /// <param name="rotateY"></param>
    /// <param name="keepingTime"></param>
    public void DoMoveTargetAction(ISceneRole role, float speed, float distance, float rotateX, float rotateY, float keepingTime, Action callBack = null, float acceleration = 0.0f, float speedLimit = 0.0f, float angleSpeed = 0.0f, float angleAcceleration = 0.0f, float angleLimit = 0.0f)
    {
        var roleAngle = role.localEulerAngles.y;
        // The yaw is measured from the role's heading plus a half turn; a role at yaw 30 with
        // rotateY 10 gives 220.
        var rotation = new Vector3(rotateX, roleAngle + 180 + rotateY, 0);
        var process = new CameraProcessTargetRole();
        engine.SetCurrentCamera(process, keepingTime);
        process.SetTargetRole(role);
        process.SetDistance(distance);
        process.SetRotate(rotation);
        process.onFocus = callBack;
        process.moveSpeed = speed;
        // Distance changes at the same rate as the move.
        process.distanceSpeed = speed;


        // The speed-up is added only when acceleration is positive and the limit exceeds the start
        // speed, and is given the difference: speed 2 with limit 5 gives 3. onExit removes it so
        // it ends with this process.
        if (acceleration > 0 && speedLimit > speed)
        {
            var actionSpeedUp = new CameraActionMoveSpeedUp(acceleration, speedLimit - speed);
            engine.AddAction(actionSpeedUp);
            process.onExit += () =>
            {
                engine.DelAction(actionSpeedUp);
            };
        }


        process.rotateSpeedAngle = angleSpeed;

        // Same pattern for turning speed: the boost is the gap between angleLimit and angleSpeed,
        // and it is removed when the process exits.
        if (angleAcceleration > 0 && angleLimit > angleSpeed)
        {
            var action = new CameraActionRotateSpeedUp(angleAcceleration, angleLimit - angleSpeed);
            engine.AddAction(action);
            process.onExit += () =>
            {
                engine.DelAction(action);
            };
        }
    }


    /// <summary>
    /// 匀速移动
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="speed">速度</param>
    /// <param name="distance"></param>
    /// <param name="rotateX"></param>
    /// <param name="rotateY"></param>
    /// <param name="keepingTime"></param>
    public void DoMovePositionAction(Vector3 targetPos, float speed, float distance, float keepingTime, float? rotateX = null, float? rotateY = null, float? rotateSpeed = null, Action callBack = null, Action updateCallBack = null, Func<Vector3?, Vector3> updateBeforeCallBack = null)
    {
        // Missing angles default to 0, and the turn speed is set only when one is given.
        var rotation = new Vector3(rotateX ?? 0f, rotateY ?? 0f, 0);
        var process = new CameraMoveConstSpeedProcess(targetPos, speed);
        engine.SetCurrentCamera(process, keepingTime);
        process.SetRotate(rotation);
        if (rotateSpeed != null)
            process.SetRotateSpeed((float)rotateSpeed);
        process.SetDistance(distance);
        process.onFocus = callBack;
        process.onUpdateFocusAfter = updateCallBack;
        process.onUpdateFocusBefore = updateBeforeCallBack;
    }

    public void CullingMask(string key, int mask = 0)
    {
        // A key already on the stack is ignored: its mask is not updated and it is not moved to
        // the top.
        if (cullingMaskInfos.Any(info => info.key == key))
        {
        }
        else
        {
            cullingMaskInfos.AddLast(new MCCullingMaskInfo() { key = key, mask = mask });
            ResetCullingMask();
        }
    }

    public void RemoveCullingMask(string key)
    {
        // Iterates over a copy so entries can be removed during the loop; every entry with the key
        // is removed.
        foreach (var info in cullingMaskInfos.ToArray())
        {
            if (info.key == key)
            {
                cullingMaskInfos.Remove(info);
            }
        }

        ResetCullingMask();
    }

    /// <summary>
    /// 清除所有的剔除mask
    /// </summary>
    public void ClearAllCullingMask()
    {
        cullingMaskInfos.Clear();

        ResetCullingMask();
    }

    /// <summary>
    /// 重置剔除mask
    /// </summary>
    private void ResetCullingMask()
    {
        if (cullingMaskInfos.Count > 0)
        {
            // The newest entry wins: push A then B and B's mask applies; removing B brings back
            // A's.
            camera.cullingMask = cullingMaskInfos.Last.Value.mask;
        }
        else
        {
            camera.cullingMask = cullingMask;
        }
    }

    public void AddAction(CameraActionBase cameraActionBase)
    {
        engine.AddAction(cameraActionBase);
    }

    public void DelAction(CameraActionBase cameraActionBase)
    {
        engine.DelAction(cameraActionBase);
    }
}
