/*
 * Camera actions form a singly linked chain that acts on a CameraBaseController. Each Update call
 * either advances the current action or, once IsEnd reports true, replaces the controller's
 * cameraAction with nextAction. This means the next action starts on the call after the one in
 * which the previous action finished. The subclasses run a callback once, wait a number of
 * seconds, move at constant speed toward a point, or ease toward a role or point with optional
 * acceleration and speed caps. time accumulates across calls and is never reset, so each instance
 * is meant to run once.
 */
using System;
using UnityEngine;

public abstract class CameraAction
{
    /// <summary>
    /// The action that replaces this one on the controller after it ends; null ends the chain and
    /// leaves the controller with no action.
    /// </summary>
    public CameraAction nextAction = null;
    /// <summary>
    /// Seconds counted by the subclasses: total waiting time for the delay action, and time held
    /// after arrival for the move and target actions.
    /// </summary>
    public float time = 0;
    protected bool isEnd = false;

    /// <summary>
    /// Every subclass shown returns the isEnd flag.
    /// </summary>
    public abstract bool IsEnd { get; }

    public virtual void Update(CameraBaseController controller, int count, float deltaTime)
    {
        // The handover only swaps the reference; nextAction gets its first UpdateAction call on
        // the following Update.
        if (IsEnd) controller.cameraAction = nextAction;
        else UpdateAction(controller, count, deltaTime);
    }

    /// <summary>
    /// Walks to the tail and attaches last there. For example, with A→B, AddActionToLast(C) gives
    /// A→B→C; each call walks the whole chain.
    /// </summary>
    public void AddActionToLast(CameraAction last)
    {
        CameraAction action = this;
        while (action.nextAction != null) action = action.nextAction;
        action.nextAction = last;
    }

    /// <summary>
    /// Forces the action to finish, so the next Update hands over to nextAction without further
    /// movement.
    /// </summary>
    public virtual void ActionEnd()
    {
        isEnd = true;
    }

    public abstract void UpdateAction(CameraBaseController controller, int count, float deltaTime);
}

/// <summary>
/// 执行方法
/// </summary>
public class CameraActionCall : CameraAction
{
    private Action call;
    public CameraActionCall(Action call)
    {
        this.call = call;
    }

    public override bool IsEnd
    {
        get { return isEnd; }
    }

    /// <summary>
    /// The call runs on the first Update, and the chain moves on during the next one.
    /// </summary>
    public override void UpdateAction(CameraBaseController controller, int count, float deltaTime)
    {
        call();
        isEnd = true;
    }
}

/// <summary>
/// 等待多少秒操作
/// </summary>
public class CameraActionDelayTime : CameraAction
{
    private float delay = 0;
    public CameraActionDelayTime(float delay)
    {
        this.delay = delay;
    }

    public override bool IsEnd
    {
        get { return isEnd; }
    }

    /// <summary>
    /// With delay 0.5 and deltaTime 0.2, time goes 0.2, 0.4, 0.6, so the action ends on the third
    /// call; a delay of 0 or less ends on the first call.
    /// </summary>
    public override void UpdateAction(CameraBaseController controller, int count, float deltaTime)
    {
        time += deltaTime;
        if (time >= delay)
        {
            isEnd = true;
        }
    }
}

/// <summary>
/// 摄像机移动到某个物体身上
/// </summary>
public class CameraActionMove : CameraAction
{
    /// <summary>
    /// When target is set, its current position is read on every frame, so a moving transform is
    /// followed; otherwise targetPos is used.
    /// </summary>
    private Transform target = null;
    private Vector3 targetPos = Vector3.zero;
    private bool isCallBack = false;
    private Action callBack;
    private float speed = 0;
    private float keepingTime = 0;

    public CameraActionMove(Transform target, float speed, float keepingTime = 0, Action callBack = null)
    {
        this.target = target;
        this.speed = speed;
        this.keepingTime = keepingTime;
        this.callBack = callBack;
    }

    public CameraActionMove(Vector3 targetPos, float speed, float keepingTime = 0, Action callBack = null)
    {
        this.targetPos = targetPos;
        this.speed = speed;
        this.keepingTime = keepingTime;
        this.callBack = callBack;
    }

    public override bool IsEnd
    {
        get { return isEnd; }
    }

    /// <summary>
    /// Moves at most speed × deltaTime per call (speed 6 at deltaTime 0.02 gives 0.12 units).
    /// Within 0.05 of the goal, the callback fires once and time counts up until keepingTime. A
    /// keepingTime of 0 ends on the arrival frame, and a negative one never ends unless ActionEnd
    /// is called.
    /// </summary>
    public override void UpdateAction(CameraBaseController controller, int count, float deltaTime)
    {
        Transform trans = controller.transform;
        Vector3 targetPos = this.target != null ? this.target.position : this.targetPos;
        // The goal is the camera position that frames targetPos at the controller's current
        // distance, not targetPos itself.
        Vector3 targetPosition = controller.GetConfigPosition(targetPos);
        trans.position = Vector3.MoveTowards(trans.position, targetPosition, speed * deltaTime);
        if (Vector3.Distance(trans.position, targetPosition) < 0.05f)
        {
            // 此处回调不能删除，因为volume插画展示需要使用
            if (!isCallBack) {
                isCallBack = true;
                if (callBack != null) callBack();
            }
            if (keepingTime >= 0 && time >= keepingTime) {
                isEnd = true;
            }
            else {
                time += deltaTime;
            }
        }
    }

    /// <summary>
    /// Ending early still fires the callback, and the isCallBack flag keeps it to a single call
    /// whether arrival or ActionEnd comes first.
    /// </summary>
    public override void ActionEnd()
    {
        isEnd = true;
        if (!isCallBack)
        {
            isCallBack = true;
            if (callBack != null) callBack();
        }
    }
}

/// <summary>
/// Eases the camera toward a role or a fixed point using Lerp, with optional linear acceleration
/// and caps for both movement speed and the controller's rotateSpeedAngle.
/// </summary>
public class CameraActionTarget : CameraAction
{
    private Action callBack;
    private ISceneRole target = null;
    private Vector3 locate;
    private float keepTime = 0;
    
    private float speed = 0;
    private float acceleration = 0;
    private float speedLimit = 0;
    
    /// <summary>
    /// Default 180 matches CameraConfig.ROTATE_SPEED_ANGLE; the constructors replace it, along with
    /// the angle acceleration and limit, only when the angleSpeed argument is greater than 0.
    /// </summary>
    private float angleSpeed = 180;
    private float angleAcceleration = 0;
    private float angleSpeedLimit = 0;

    private bool isCallBack = false;
    private float height = 0;
    /// <summary>
    /// When set, it overwrites controller.distance on every update, so the camera distance changes
    /// for as long as this action runs.
    /// </summary>
    private float? distance = null;

    public CameraActionTarget(ISceneRole role, float speed, float keepTime = 0, Action callBack = null,
        float? distance = null, float acceleration = 0, float speedLimit = 0, float angleSpeed = 0, float angleAcceleration = 0, float angleSpeedLimit = 0)
    {
        // Aims above the role's position by its physics height; the point constructor uses a fixed
        // height of 1.
        height = role.phyxUnit.height;
        target = role;
        this.speed = speed;
        this.acceleration = acceleration;
        this.speedLimit = speedLimit;
        this.keepTime = keepTime;
        this.distance = distance;
        this.callBack = callBack;
        if (angleSpeed > 0)
        {
            this.angleSpeed = angleSpeed;
            this.angleAcceleration = angleAcceleration;
            this.angleSpeedLimit = angleSpeedLimit;
        }
    }

    public CameraActionTarget(Vector3 locate, float speed, float keepTime = 0, Action callBack = null, float? distance = null, 
        float acceleration = 0, float speedLimit = 0, float angleSpeed = 0, float angleAcceleration = 0, float angleSpeedLimit = 0)
    {
        height = 1;
        this.locate = locate;
        this.speed = speed;
        this.acceleration = acceleration;
        this.speedLimit = speedLimit;
        this.keepTime = keepTime;
        this.distance = distance;
        this.callBack = callBack;
        if (angleSpeed > 0)
        {
            this.angleSpeed = angleSpeed;
            this.angleAcceleration = angleAcceleration;
            this.angleSpeedLimit = angleSpeedLimit;
        }
    }

    public override bool IsEnd
    {
        get { return isEnd; }
    }

    public override void UpdateAction(CameraBaseController controller, int count, float deltaTime)
    {
        // A locate of exactly Vector3.zero counts as unset, so a point action aimed at the world
        // origin ends at once with a warning.
        if(target == null && locate.Equals(Vector3.zero))
        {
            isEnd = true;
            DebugUtil.LogWarning("CameraActionTarget not set target");
            return;
        }
        Transform trans = controller.transform;
        Vector3 targetPos = (target != null ? target.position : locate) + new Vector3(0, height, 0);
        if (distance != null) controller.distance = (float)distance;
        
        Vector3 targetPosition = controller.GetConfigPosition(targetPos);

        // speed grows by acceleration per second; a speedLimit of 0 or less means no cap. For
        // example, 2 + 10 × 0.1 = 3 per call, and a limit of 2.5 clamps it to 2.5.
        speed += acceleration * deltaTime;
        if (speedLimit > 0)
        {
            speed = speed < speedLimit ? speed : speedLimit;
        }

        angleSpeed += angleAcceleration * deltaTime;
        if (angleSpeedLimit > 0)
        {
            angleSpeed = angleSpeed < angleSpeedLimit ? angleSpeed : angleSpeedLimit;
        }
        // Written on every call; only the natural finish resets it to 180, and ActionEnd leaves
        // the last written value in place.
        controller.rotateSpeedAngle = angleSpeed;
        // Lerp clamps t to 0..1, so each call covers the fraction speed × deltaTime of the
        // remaining gap. For example, 6 × 0.02 moves 12% closer, and t ≥ 1 snaps straight to the
        // goal.
        trans.position = Vector3.Lerp(trans.position, targetPosition, speed * deltaTime);

        if (Vector3.Distance(trans.position, targetPosition) < 0.05f)
        {
            // 此处回调不能删除，因为volume插画展示需要使用
            if (!isCallBack)
            {
                isCallBack = true;
                if (callBack != null) callBack();
            }
            if (keepTime >= 0 && time >= keepTime)
            {
                controller.rotateSpeedAngle = 180;
                isEnd = true;
            }
            else
            {
                time += deltaTime;
            }
        }
    }

    public override void ActionEnd()
    {
        isEnd = true;
        if (!isCallBack)
        {
            isCallBack = true;
            if (callBack != null) callBack();
        }
    }
}
