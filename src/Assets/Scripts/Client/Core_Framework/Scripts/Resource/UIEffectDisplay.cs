/*
 * Renders a 3D effect into an NGUI UITexture: the effect object is placed under a newly created
 * camera that sees only layer 8 and draws into a render texture shown by the widget. The
 * PlayEffect overloads all lead to the main overload, which tears down the previous effect and
 * does all setup inside the resource manager's load callback. PlayGoEffect does the same for an
 * object the caller already owns. Update compares EffectPlayInfo.currTime with overTime or the
 * effect's duration to fire the play-over handler once, and can reactivate the hierarchy to hold
 * the last frame. The static resource manager must be assigned before any PlayEffect call.
 */
using UnityEngine;
using System;
using System.Linq;

public class UIEffectDisplay : MonoBehaviour
{
    public delegate void UIEffectDelegate();

    public UITexture targetTexture;         // 最终需要渲染的贴图
    public Camera cameraEffect;             // 特效Camera
    /// <summary>
    /// Also the step by which the static zPos advances for each new camera.
    /// </summary>
    public float cameraFarDis = 10f;
    public float cameraNearDis = 0.01f;
    public float cameraEffectFieldView = 60;

    /// <summary>
    /// NO_EFFECT makes isPlaying false; GO_EFFECT is the id PlayGoEffect records for a
    /// caller-supplied object.
    /// </summary>
    public const int NO_EFFECT = -1;
    public const int GO_EFFECT = 0;
    private int effectId = NO_EFFECT;
    private EffectPlayInfo effectPlayInfo;
    private UIEffectDelegate onPlayOver;

    /// <summary>
    /// Zero means the camera keeps its default aspect, because PlayEffect applies the aspect only
    /// when it is nonzero.
    /// </summary>
    public float _aspect = 0;
    /// <summary>
    /// Shared by every instance and write-only, so it must be set before GetEffect or ReturnEffect
    /// is reached.
    /// </summary>
    private static Utils.ResourceManager _resourceManager;

    public Vector3 localPosition;

    /// <summary>
    /// When above zero, Update ends play at this currTime instead of the effect's own duration.
    /// </summary>
    public float overTime = 0;

    public bool isToKeepLastFrame = false;
    /// <summary>
    /// Makes the last-frame reactivation run once per play; PlayEffect resets it.
    /// </summary>
    private bool mHasDoKeepLastFrame = false;

    public static Utils.ResourceManager resourceManager
    {
        set
        {
            _resourceManager = value;
        }
    }

    public UITexture uiTexture
    {
        get
        {
            if (targetTexture == null)
                targetTexture = NGUITools.AddMissingComponent<UITexture>(gameObject);
            return targetTexture;
        }
    }

    public int EffectId
    {
        get
        {
            return effectId;
        }
    }

    /// <summary>
    /// Read from effectPlayInfo, so this is only usable while an effect is loaded.
    /// </summary>
    public float effectDuration
    {
        get
        {
            return effectPlayInfo.duration;
        }
    }

    public bool isPlaying
    {
        get
        {
            return effectId != NO_EFFECT;
        }
    }

    public float aspect
    {
        get
        {
            return _aspect;
        }
        set
        {
            // The tolerance skips tiny float differences; a real change, for example 1.0 to 1.5,
            // updates the live camera and renders it once straight away.
            if (Math.Abs(_aspect - value) > 0.00001)
            {
                _aspect = value;
                if (cameraEffect != null)
                {
                    cameraEffect.aspect = value;
                    cameraEffect.Render();
                }
            }
        }
    }

    private void Awake()
    {
        targetTexture = gameObject.GetComponent<UITexture>();
        targetTexture.shader = Shader.Find("Unlit/Model Premultiplied Colored");
    }

    public void RePlayEffect()
    {
        if (effectPlayInfo != null)
        {
            // Clearing isOver lets Update fire the play-over handler again. The state is written
            // as Stop before Play, so it passes through a stop even when it was already Play.
            isOver = false;
            effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
            effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
        }
    }

    public void PlayEffect(int effectId, Vector3 pos, Vector3 rot, float cameraFar, Action<GameObject> callback = null, bool orthographic = false)
    {
        cameraFarDis = cameraFar;
        // The rotation is applied inside the wrapped callback, after the main overload has zeroed
        // localRotation, so it takes effect before the caller's callback runs.
        PlayEffect(effectId, pos, go => { go.transform.localRotation = Quaternion.Euler(rot);if (callback != null) callback.Invoke(go); }, orthographic);
    }

    public void PlayEffect(int effectId, Vector3 pos, float cameraFar, Action<GameObject> callback = null, bool orthographic = false)
    {
        cameraFarDis = cameraFar;
        PlayEffect(effectId, pos, callback, orthographic);
    }

    public void PlayEffect(int effectId_local, Vector3 pos, Action<GameObject> callback = null, bool orthographic = false, bool isChild = false, float ortSize = 1f)
    {
        // DestroyEffect sets isDestroy, which is cleared straight after, so only a DestroyEffect
        // that happens during the load marks this load as abandoned.
        DestroyEffect();
        isDestroy = false;
        mHasDoKeepLastFrame = false;
        effectId = effectId_local;
        _resourceManager.GetEffect(effectId, obj =>
        {
            // Without a target texture no camera is built. An abandoned load returns the object
            // and notifies; otherwise the raw object goes to the callback.
            if (targetTexture == null)
            {
                if (isDestroy)  //特效加载过程中物体被销毁了
                {
                    _resourceManager.ReturnEffect(effectId_local, obj);
                    if (onPlayOver != null) onPlayOver.Invoke();
                    return;
                }
                else
                {
                    if (callback != null) callback.Invoke(obj);
                    return;
                }
            }
            //不要自由发挥，不要优化，因为DestroyEffect功能不完整会在memory中残留物件
            if (effectPlayInfo != null)
            {
                // Another load may have completed first and set effectPlayInfo; its texture,
                // camera and object are released before the new setup replaces them.
                targetTexture.mainTexture = null;
                RenderTextureUtil.ReleaseRenderTexture(cameraEffect.targetTexture);
                cameraEffect.targetTexture = null;
                Destroy(cameraEffect.gameObject);
                cameraEffect = null;
                _resourceManager.ReturnEffect(effectId, effectPlayInfo.gameObject);
                effectPlayInfo = null;
            }
            GameObject cameraEffectGO = new GameObject();
            DontDestroyOnLoad(cameraEffectGO);
            cameraEffectGO.tag = "UICameraEffect";
            cameraEffectGO.name = "UIEffectCamera";
            // The camera sits far from the scene at x and y 10000. Its z comes from the shared
            // zPos, so with a far distance of 10 the first camera is at z 0 and the next at z 10.
            cameraEffectGO.transform.position = new Vector3(10000, 10000, zPos);
            zPos += cameraFarDis;

            if (isChild)
            {
                cameraEffectGO.gameObject.transform.parent = gameObject.transform;
            }

            // Layer 8 together with the mask 1 << 8 (256) makes this camera see only the effect,
            // which SetModelLayerRecursively moves onto that layer.
            cameraEffectGO.layer = 8;
            cameraEffect = cameraEffectGO.AddComponent<Camera>();
            cameraEffect.depth = 4;
            cameraEffect.clearFlags = CameraClearFlags.SolidColor;
            cameraEffect.backgroundColor = Color.clear;
            if (Math.Abs(aspect) > 0.00001)
            {
                cameraEffect.aspect = aspect;
            }
            cameraEffect.nearClipPlane = cameraNearDis;
            cameraEffect.farClipPlane = cameraFarDis;
            cameraEffect.fieldOfView = cameraEffectFieldView;
            if (orthographic)
            {
                cameraEffect.orthographic = true;
                // In orthographic mode ortSize sets the view size and the field of view has no
                // effect.
                cameraEffect.orthographicSize = ortSize;
            }
            int cullingMask = (1 << 8);
            cameraEffect.cullingMask = cullingMask;
            obj.SetActive(true);
            obj.transform.parent = cameraEffectGO.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = pos;
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            SetModelLayerRecursively(obj, 8);
            // The texture is sized from the widget, so the widget's width and height must be set
            // before playing; NewEffect sets them first.
            RenderTexture renderTexture = RenderTextureUtil.GetLimitedRenderTexture(targetTexture.width, targetTexture.height);
            cameraEffect.targetTexture = renderTexture;
            targetTexture.mainTexture = renderTexture;
            this.effectId = effectId_local;
            // Adds EffectPlayInfo if it is missing, because Update and RePlayEffect rely on it to
            // time the effect.
            effectPlayInfo = NGUITools.AddMissingComponent<EffectPlayInfo>(obj);

            //当Animator的applyRootMotion为true时, 出现位移异常问题.
            Animator[] _allAnimators = obj.GetComponentsInChildren<Animator>(true);
            _allAnimators.ToList().ForEach(_ =>
            {
                _.applyRootMotion = false;
            });

            // Restarting and then rendering once makes the texture show the first frame at once.
            RePlayEffect();
            cameraEffect.Render();

            if (callback != null) callback.Invoke(obj);
            // Handles a DestroyEffect during the load or inside the caller's callback by tearing
            // down the new setup and notifying the handler.
            if (isDestroy)   //特效加载过程中物体被销毁了
            {
                DestroyEffect();
                if (onPlayOver != null) onPlayOver.Invoke();
            }
        });
    }

    public static UIEffectDisplay NewEffect(int width, int height, Vector3 localPos, int effectId, Vector3 pos, float cameraFar, Action<GameObject> callback = null, bool orthographic = false, GameObject uiLayer = null)
    {
        // Defaults to the root object of GameUITools.ui; Awake on the added component finds the
        // new UITexture.
        if (uiLayer == null) uiLayer = GameUITools.ui.gameObject;
        UITexture ut = NGUITools.AddWidget<UITexture>(uiLayer);
        ut.width = width;
        ut.height = height;
        ut.transform.localPosition = localPos;
        UIEffectDisplay ud = NGUITools.AddMissingComponent<UIEffectDisplay>(ut.gameObject);
        ud.PlayEffect(effectId, pos, cameraFar, callback, orthographic);
        return ud;
    }

    /// <summary>
    /// Shared by all instances and never reset here, so it keeps growing with each camera created.
    /// </summary>
    private static float zPos = 0;


    /// <summary>
    /// Uses the caller's object as is: it does not load, does not tear down a previous effect, and
    /// applies a fixed aspect of 1, near plane 0.3 and FOV 60. EffectPlayInfo comes from
    /// GetComponent, so without one Update never times the object.
    /// </summary>
    public void PlayGoEffect(GameObject obj, Vector3 localPosition, Vector3 localScale, Vector3 localRotation, Action<GameObject> callback = null)
    {
        isDestroy = false;
        GameObject cameraEffectGO = new GameObject();
        DontDestroyOnLoad(cameraEffectGO);
        cameraEffectGO.name = "UIEffectCamera";
        cameraEffectGO.transform.position = new Vector3(0, 0, zPos);
        zPos += cameraFarDis;
        cameraEffectGO.layer = 8;
        cameraEffect = cameraEffectGO.AddComponent<Camera>();
        cameraEffect.depth = 4;
        cameraEffect.clearFlags = CameraClearFlags.SolidColor;
        cameraEffect.backgroundColor = Color.clear;
        cameraEffect.aspect = 1;
        cameraEffect.nearClipPlane = 0.3f;
        cameraEffect.farClipPlane = cameraFarDis;
        cameraEffect.fieldOfView = 60;
        int cullingMask = (1 << 8);
        cameraEffect.cullingMask = cullingMask;
        obj.SetActive(true);
        obj.transform.parent = cameraEffectGO.transform;
        obj.transform.localScale = localScale;
        obj.transform.localPosition = localPosition;
        obj.transform.localEulerAngles = localRotation;
        SetModelLayerRecursively(obj, 8);

        RenderTexture renderTexture = RenderTextureUtil.GetLimitedRenderTexture(targetTexture.width, targetTexture.height);
        cameraEffect.targetTexture = renderTexture;
        targetTexture.mainTexture = renderTexture;

        // A nonzero-id marker, so isPlaying reports true.
        effectId = GO_EFFECT;
        effectPlayInfo = obj.GetComponent<EffectPlayInfo>();

        if (isDestroy)
        {
            DestroyEffect();
        }
        RePlayEffect();
        if (callback != null) callback.Invoke(obj);
    }

    private void SetModelLayerRecursively(GameObject go, int layer)
    {
        // Passing true includes inactive children, so parts that activate later still render on
        // layer 8.
        Transform[] transforms = go.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; ++i)
        {
            Transform t = transforms[i];
            t.gameObject.layer = layer;
        }
    }

    public void SetOverTime(float overTime, UIEffectDelegate onPlayOver)
    {
        this.overTime = overTime;
        this.onPlayOver = onPlayOver;
    }

    public void SetPlayOverCallback(UIEffectDelegate onPlayOver)
    {
        this.onPlayOver = onPlayOver;
    }

    public void DestroyEffect()
    {
        // Also flags any load still in progress as abandoned. The effect object goes back to the
        // resource manager under the current id, and its EffectPlayInfo is removed at once, so the
        // next play adds a fresh one.
        isDestroy = true;
        if (effectPlayInfo != null)
        {
            targetTexture.mainTexture = null;
            RenderTextureUtil.ReleaseRenderTexture(cameraEffect.targetTexture);

            cameraEffect.targetTexture = null;
            Destroy(cameraEffect.gameObject);
            _resourceManager.ReturnEffect(effectId, effectPlayInfo.gameObject);
            DestroyImmediate(effectPlayInfo);
            effectPlayInfo = null;
        }
        effectId = NO_EFFECT;
    }

    /// <summary>
    /// Releases only the camera and render texture; effectId and effectPlayInfo are left as they
    /// are.
    /// </summary>
    public void DestroyGoEffect()
    {
        if (targetTexture != null)
        {
            targetTexture.mainTexture = null;
            if (cameraEffect != null)
            {
                RenderTextureUtil.ReleaseRenderTexture(cameraEffect.targetTexture);
                cameraEffect.targetTexture = null;
                Destroy(cameraEffect.gameObject);
                cameraEffect = null;
            }
        }
    }

    void Update()
    {
        // Timing runs only while a handler is set and the current play has not already ended.
        if (effectPlayInfo != null && onPlayOver != null && !isOver)
        {
            if (overTime > 0)
            {
                if (effectPlayInfo.currTime >= overTime)
                {
                    OnPlayOver();
                }
            }
            else
            {
                // A duration of zero or less means the effect never ends by its duration.
                if (effectPlayInfo.duration > 0 && effectPlayInfo.currTime >= effectPlayInfo.duration)
                {
                    OnPlayOver();
                }
            }
        }

        if (isToKeepLastFrame && effectPlayInfo != null && !mHasDoKeepLastFrame)
        {
            if (effectPlayInfo.duration > 0 && effectPlayInfo.currTime >= effectPlayInfo.duration)
            {
                mHasDoKeepLastFrame = true;

                //为了显示最后一帧
                Transform[] transforms = effectPlayInfo.gameObject.GetComponentsInChildren<Transform>(true);
                for (int i = 0; i < transforms.Length; ++i)
                {
                    Transform t = transforms[i];
                    t.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Set by DestroyEffect, cleared when each play starts, and read by the load callback.
    /// </summary>
    bool isDestroy;

    /// <summary>
    /// Latch that stops OnPlayOver from running more than once per play; RePlayEffect clears it.
    /// </summary>
    bool isOver;
    private void OnPlayOver()
    {
        // The effect is destroyed before the handler runs, and the handler is cleared afterwards,
        // so it fires once and must be set again for the next play.
        isOver = true;
        DestroyEffect();
        if (onPlayOver != null)
        {
            onPlayOver.Invoke();
            onPlayOver = null;
        }
    }
}
