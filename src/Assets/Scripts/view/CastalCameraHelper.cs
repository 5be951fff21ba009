/*
 * Turns the camera towards a UI focus and moves it with NGUI tweens. ChangeCasTalCameraUIFocus
 * records the requested focus and marks it dirty. The next Update picks a yaw for that focus, with
 * a narrower yaw on screens narrower than 1.6:1. DoRotationTween then starts a rotation tween, or
 * retargets the one already running. Awake must run first, because it creates the tween components
 * the other methods use.
 */
using UnityEngine;
using System;

public class CastalCameraHelper : MonoBehaviour
{
    protected TweenPosition cameraTweenPosition;
    protected TweenRotation cameraTweenRotation;
    
    public static CastalCameraHelper inst;
    private FocusCamera mFocusCamera;

    public enum UIFocusType
    {
        none = 0,
        main = 1,
        bag = 2,
        cloth = 3,
        createRole = 4
    }

    public UIFocusType focusType = UIFocusType.none;
    public bool isRotationDirty = false;
    
    public float screenJustRate = 10f;

    public bool IsChangingRotation = false;
    public float RotationDuration = 0.8f;
    private FocusCamera focusCamera
    {
        get
        {
            if (mFocusCamera == null)
                mFocusCamera = GetComponent<FocusCamera>();
            return mFocusCamera;
        }
    }
    /// <summary>
    /// Adds a Camera to this object if none exists, so callers always get one.
    /// </summary>
    private Camera camera
    {
        get
        {
            return NGUITools.AddMissingComponent<Camera>(gameObject);
        }
    }
    void Awake()
    {
        inst = this;
    
        cameraTweenPosition = NGUITools.AddMissingComponent<TweenPosition>(gameObject);
        cameraTweenRotation = NGUITools.AddMissingComponent<TweenRotation>(gameObject);
        cameraTweenRotation.method = UITweener.Method.EaseInOut;
    }

    public void MoveCastalCamera(Vector3 newPosition, Vector3 toPosition, float duration = 0.65f, Action callBack = null)
    { 
        Vector3 toXNewPos = toPosition;
        // Both endpoints take the camera's current local z, so only x and y are tweened.
        toPosition.z = newPosition.z = transform.localPosition.z;

        cameraTweenPosition.from = newPosition;
        cameraTweenPosition.to = toPosition;
        cameraTweenPosition.duration = duration;
        cameraTweenPosition.SetStartToCurrentValue();
        cameraTweenPosition.ResetToBeginning();
        cameraTweenPosition.method = UITweener.Method.EaseInOut;
        // Clearing earlier finish handlers keeps a previous call's callback from firing when this
        // tween ends.
        cameraTweenPosition.onFinished.Clear();
        cameraTweenPosition.AddOnFinished(() =>
        {
            if (callBack != null)
                callBack();
        });
        cameraTweenPosition.PlayForward();
    }

    public void ChangeCastalCameraTransform(Vector3 newPosition, Vector3 toPosition, float duration = 0.65f, Action callBack = null)
    { 
    
    }

    public void ChangeCasTalCameraUIFocus(UIFocusType type)
    {
        // Every focus except main turns off the FocusCamera's updateOption.
        if (type != UIFocusType.main)
        {
            if(focusCamera != null)
                focusCamera.updateOption = false;
        }
        // Re-selecting the current focus leaves the flag false, so Update does not restart the
        // rotation.
        isRotationDirty = type != focusType;
        focusType = type;     
    }
    
    void Update()
    {
        if (isRotationDirty)
        {
            float minus = 0;
            camera.enabled = true;
            switch (focusType)
            {
                case UIFocusType.main:
                    DoRotationTween(new Vector3(gameObject.transform.localEulerAngles.x, 0f, gameObject.transform.localEulerAngles.z));
                    break;
                case UIFocusType.bag:
                    // For a 4:3 screen, (1.6 - 1.333) * 10 gives a minus of about 2.67, so the bag
                    // yaw is about 13.3; at 16:9 the ratio exceeds 1.6 and minus stays 0.
                    minus = Mathf.Max(0, (1.6f - GameUITools.uiWidth / GameUITools.uiHeight) * screenJustRate);
                    DoRotationTween(new Vector3(gameObject.transform.localEulerAngles.x, 16f - minus, gameObject.transform.localEulerAngles.z));
                    break;
                case UIFocusType.cloth:
                    minus = Mathf.Max(0, (1.6f - GameUITools.uiWidth / GameUITools.uiHeight) * screenJustRate);
                    DoRotationTween(new Vector3(gameObject.transform.localEulerAngles.x, 20.5f - minus, gameObject.transform.localEulerAngles.z));
                    break;
                case UIFocusType.createRole:
                    DoRotationTween(new Vector3(gameObject.transform.localEulerAngles.x, 0f, gameObject.transform.localEulerAngles.z));
                    // The camera is disabled right after the zero-yaw rotation tween is started.
                    camera.enabled = false;
                    break;
            }

            isRotationDirty = false;
        }
    }

    private void DoRotationTween(Vector3 toRotation)
    {
        // While a tween is running, only its target changes, so the rotation eases towards the new
        // angle and no second tween starts.
        if (IsChangingRotation)
        {
            cameraTweenRotation.to = toRotation;
        }
        else
        {
            cameraTweenRotation.from = gameObject.transform.localEulerAngles;
            cameraTweenRotation.to = toRotation;
            IsChangingRotation = true;
            cameraTweenRotation.duration = RotationDuration;
            cameraTweenRotation.SetStartToCurrentValue();
            cameraTweenRotation.ResetToBeginning();
            // The flag is cleared only when the tween finishes, and that lets the next call start
            // a fresh tween.
            cameraTweenRotation.SetOnFinished(() =>
            {
                IsChangingRotation = false;
            });
            cameraTweenRotation.Play();
        }
    }
}
