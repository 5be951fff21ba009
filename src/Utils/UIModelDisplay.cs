/*
 * Renders 3D character models into UI textures. Show loads a character and builds a camera for it
 * that renders only layer 10. It parents the model under that camera and points the texture at a
 * 512x512 render texture. Each display is stored in a map keyed by its UITexture; PlayAction,
 * SetSpeed, PlayEffect and the shader methods look the entry up by that texture and do nothing
 * when it is absent. Setup must run before Show, because every load goes through the manager and
 * Update only ticks once Setup has registered it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// UI模型显示系统
/// 负责在界面中显示3d模型，并可控制模型动画
/// 一个模型显示对应一个RenderTexture，一个专属相机
/// </summary>
public class UIModelDisplay : Singleton<UIModelDisplay>, Interface.Base.ITick
{
    /// <summary>
    /// Lets Destroy's caller see the model just before it is reset and handed back to the resource
    /// manager.
    /// </summary>
    public delegate void BeforeDelete(GameObject go);

    /// <summary>
    /// Holds the state for one displayed texture. gameObject is the camera holder and model is its
    /// first child, which PlayAction, SetSpeed and Update reach through GetChild(0).
    /// </summary>
    private class ModelDisplayInfo
    {
        public GameObject gameObject;
        public GameObject model;
        /// <summary>
        /// Set to -1 when an effect is returned, but starts at 0 before any effect has been
        /// attached.
        /// </summary>
        public int effectId;
        public GameObject effect;
        public bool isKeepingAction;
        public int modelId;
        public ShaderWork shaderWork;

        /// <summary>
        /// Invoked by Update each time a non-looping action finishes and the model is sent back to
        /// idle.
        /// </summary>
        public Action actionFinishCallBack;
        public string clickActionNameRecord;
    }

    private Manager manager;

    /// <summary>
    /// The key is the UITexture passed to Show. Every public method uses that same texture to find
    /// the entry.
    /// </summary>
    private Dictionary<object, ModelDisplayInfo> map = new Dictionary<object, ModelDisplayInfo>();

    /// <summary>
    /// Grows by 50 for every Show and is never reset, so each new camera holder sits further along
    /// z than the last.
    /// </summary>
    float zPos;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="manager"></param>
    public void Setup(Manager manager)
    {
        // Only the first manager is kept, so the instance is added to the tick list exactly once;
        // later calls are ignored.
        if (this.manager == null)
        {
            this.manager = manager;
            this.manager.tickManager.AddTick(this);
        }
    }

    /// <summary>
    /// 显示一个米君
    /// </summary>
    /// <param name="targetTexture">展示模型目标图片载体</param>
    /// <param name="modelId">模型id</param>
    /// <param name="position">模型位置（不用传模型高度）</param>
    /// <param name="rotation">模型朝向</param>
    /// <param name="actionName">默认动作名</param>
    /// <param name="callback">展示出来之后的回调</param>
    /// <param name="isKeepingAction">动作是否一直播放</param>
    /// <param name="orthographic">是否正交相机</param>
    /// <param name="tActionFinishCallback">动作结束回调</param>
    /// <param name="isToRotateWhenDrag">是否可以拖拽旋转</param>
    public void Show(UITexture targetTexture, int modelId, Vector3 position, Vector3 rotation, string actionName = "CommonState.idle", Action<GameObject> callback = null, bool isKeepingAction = false, bool orthographic = false, int fieldOfView = 60, Action tActionFinishCallback = null, bool isToRotateWhenDrag = false)
    {
        // The old display on this texture is cleared inside the load callback, so it stays visible
        // until the new character has arrived.
        manager.resourceManager.GetCharactor(modelId, obj =>
        {
            //清理当前图片及关联模型
            this.Destroy(targetTexture);

            GameObject cameraPlaceholder = new GameObject();
            UnityEngine.Object.DontDestroyOnLoad(cameraPlaceholder);
            cameraPlaceholder.name = "UIModelCamera";
            // With cameras 50 units apart and a far clip of 40, one camera's view range ends
            // before the next camera's origin.
            cameraPlaceholder.transform.position = new Vector3(0, 0, zPos);
            zPos += 50f;
            cameraPlaceholder.layer = 10;

            Camera cameraInstance = cameraPlaceholder.AddComponent<Camera>();
            cameraInstance.depth = 5;
            cameraInstance.clearFlags = CameraClearFlags.SolidColor;
            cameraInstance.backgroundColor = Color.clear;
            cameraInstance.nearClipPlane = 0.3f;
            cameraInstance.farClipPlane = 40f;
            cameraInstance.fieldOfView = fieldOfView;
            cameraInstance.aspect = 1.0f;
            if (orthographic)
            {
                cameraInstance.orthographic = true;
                cameraInstance.orthographicSize = 1f;
            }
            // The mask matches the layer given to the model and its children, so this camera draws
            // only objects on layer 10.
            int clipMask = (1 << 10);
            cameraInstance.cullingMask = clipMask;

            obj.SetActive(true);
            if (obj.rigidbody != null) obj.rigidbody.useGravity = false;
            obj.transform.parent = cameraPlaceholder.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.localPosition = position;
            obj.transform.localRotation = Quaternion.Euler(rotation);
            // Starts the given state with zero blend time, so the model appears already in that
            // pose.
            obj.GetComponent<Animator>().CrossFade(actionName, 0f);
            obj.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            obj.GetComponent<Animator>().speed = 1f;
            obj.name = modelId.ToString();
            // Freezing the rigidbody keeps the model still under the camera; Destroy loosens this
            // to FreezeRotation before the model is returned.
            if (obj.rigidbody != null) obj.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            SetModelLayerRecursively(obj, 10);
            RenderTexture renderTextureInstance = RenderTextureUtil.GetLimitedRenderTexture(512, 512);
            cameraInstance.targetTexture = renderTextureInstance;
            targetTexture.shader = Shader.Find("Unlit/Model Premultiplied Colored");
            targetTexture.mainTexture = renderTextureInstance;
            // Writing the entry last means PlayAction, SetSpeed and effects only find the display
            // once the camera, model and texture are fully wired.
            map[targetTexture] = new ModelDisplayInfo { gameObject = cameraPlaceholder, isKeepingAction = isKeepingAction, model = obj, modelId = modelId, effect = null, actionFinishCallBack = tActionFinishCallback };

            if (targetTexture != null && targetTexture.gameObject != null)
            {
                if (isToRotateWhenDrag)
                {
                    BoxCollider bc = NGUITools.AddMissingComponent<BoxCollider>(targetTexture.gameObject);
                    bc.size = new Vector2(targetTexture.width, targetTexture.height);
                    UIButtonScaleCustom but = NGUITools.AddMissingComponent<UIButtonScaleCustom>(targetTexture.gameObject);
                    but.enabled = false;
                    // Each Show replaces the handler. A drag of delta.x = 10 turns the model 10
                    // degrees the other way about its y axis.
                    UIEventListener.Get(targetTexture.gameObject).onDrag = (ob, delta) =>
                    {
                        if (obj != null) obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y - delta.x, obj.transform.localEulerAngles.z);
                    };
                }
            }
            if (callback != null) callback(obj);
        });
    }

    /// <summary>
    /// Includes inactive children, so parts that are switched on later also render on the camera's
    /// layer.
    /// </summary>
    public static void SetModelLayerRecursively(GameObject go, int layer)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// 播放某个动作
    /// </summary>
    /// <param name="target"></param>
    /// <param name="actionName"></param>
    public void PlayAction(UITexture target, string actionName)
    {
        if (map.ContainsKey(target))
        {
            // The model is child 0 because effects are parented to the model, not to the camera
            // holder.
            GameObject go = map[target].gameObject.transform.GetChild(0).gameObject;
            go.GetComponent<Animator>().CrossFade(actionName, 0f);
        }
    }

    /// <summary>
    /// 设置UI特效(目前如果目标角色没有播放动作就先不显示特效，即SetSpeed必须大于0才能显示)
    /// </summary>
    /// <param name="effectId"></param>
    /// <param name="target"></param>
    /// <param name="callback"></param>
    public void PlayEffect(int effectId, UITexture target, Action<GameObject> callback = null)
    {
        if (map.ContainsKey(target))
        {
            //清理当前图片及关联特效
            if (null != map[target].effect)
            {
                // The previous effect goes back to the pool before the new one is requested, so
                // only one effect is attached per texture.
                manager.resourceManager.ReturnEffect(map[target].effectId, map[target].effect);
                map[target].effect = null;
                map[target].effectId = -1;
            }
            manager.resourceManager.GetEffect(effectId, go =>
            {
                // The texture may have been destroyed while the effect was loading; in that case
                // the effect is returned at once and never attached.
                if (!map.ContainsKey(target))
                {
                    manager.resourceManager.ReturnEffect(effectId, go);
                    return;
                }
                go.transform.parent = map[target].model.transform;
                go.SetActive(true);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                SetModelLayerRecursively(go, 10);
                // AddMissingComponent puts back the EffectPlayInfo that Destroy removes before
                // returning an effect.
                EffectPlayInfo playInfo = NGUITools.AddMissingComponent<EffectPlayInfo>(go);
                Animator[] animators = go.GetComponentsInChildren<Animator>(true);
                animators.ToList().ForEach(a => { a.applyRootMotion = false; });//防止模型下的策划按角色添加的root也有rootmotion
                map[target].effect = go;
                map[target].effectId = effectId;
                playInfo.state = EffectPlayInfo.EffectPlayState.Play;

                if (callback != null) callback(go);
            });
        }
    }

    /// <summary>
    /// 设置动作速度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="speed"></param>
    public void SetSpeed(UITexture target, float speed)
    {
        if (map.ContainsKey(target))
        {
            // Setting 0 freezes the animation. Per this method's summary, effects are meant to
            // show only when the speed is above 0.
            GameObject go = map[target].gameObject.transform.GetChild(0).gameObject;
            go.GetComponent<Animator>().speed = speed;
        }
    }

	/// <summary>
	/// 销毁一个Model
	/// </summary>
	/// <param name="target"></param>
	public void Destroy(UITexture target, BeforeDelete beforeDelete = null)
    {
        // Returns quietly for a null texture or one with no display, which lets Show call it on
        // every load.
        if (target == null) return;
        ModelDisplayInfo data;
        if (!map.TryGetValue(target, out data)) return;

        //释放回调
        if (beforeDelete != null) beforeDelete(data.model);

        //针对渲染纹理的释放
        RenderTextureUtil.ReleaseRenderTexture(data.gameObject.GetComponent<Camera>().targetTexture);
        
        //sceneRole待清理模型设置默认属性（model数据跨场景操作）
        data.model.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;

        // The model goes back with culling and rigidbody settings reset, because the pool may hand
        // it to a scene.
        if (data.model.rigidbody != null) data.model.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        //未加入场景的模型直接释放
        manager.resourceManager.ReturnCharactor(data.modelId, data.model);

        //销毁粒子特效
        if (null != data.effect)
        {
            EffectPlayInfo playInfo = data.effect.GetComponent<EffectPlayInfo>();
            // Removed at once so the pooled effect no longer carries playback state from this
            // display.
            UnityEngine.Object.DestroyImmediate(playInfo);
            manager.resourceManager.ReturnEffect(data.effectId, data.effect);
            data.effect = null;
            data.effectId = -1;
        }

        //关闭这个纹理对象显示
        target.mainTexture = null;

        //销毁这个镜头
        DestroyUtil.Destroy(map[target].gameObject);
        // The entry is removed last, after every step that reads it.
        map.Remove(target);
    }

    /// <summary>
    /// Keys are copied first because Destroy removes entries, and changing a dictionary while
    /// enumerating it throws.
    /// </summary>
    public void DestroyAll()
    {
        foreach (UITexture target in map.Keys.ToList())
        {
            Destroy(target);
        }
    }

    public void Update(int count, float deltaTime)
    {
        // Copied because a finish callback may call Show or Destroy and change the map during the
        // loop.
        foreach (ModelDisplayInfo info in map.Values.ToList())
        {
            if (info == null || info.gameObject == null || info.gameObject.transform.childCount == 0)
            {
                continue;
            }
            if (info.gameObject.transform.childCount == 0)
            {
                continue;
            }

            var gameObjectChild = info.gameObject.transform.GetChild(0).gameObject;

            if (gameObjectChild == null)
            {
                continue;
            }

            var animatorComponent = gameObjectChild.GetComponent<Animator>();
            var animatorStateInfo = animatorComponent.GetCurrentAnimatorStateInfo(0);

            // Fires when a non-idle state has reached normalizedTime 1 and no blend is running.
            // While the 0.06 blend to idle runs, IsInTransition is true, so the callback fires
            // once per finished action. Displays shown with isKeepingAction stay in their action
            // and never call back.
            if (!animatorStateInfo.IsName("CommonState.idle") && animatorStateInfo.normalizedTime >= 1.0f && !info.isKeepingAction && !animatorComponent.IsInTransition(0))
            {
                //动作播放完毕后强制播放idle动作。并进入锁定时间，避免设置过速后动作切换速度过快影响显示观感。
                animatorComponent.CrossFade("CommonState.idle", 0.06f);
                if (info.actionFinishCallBack != null)
                {
                    info.actionFinishCallBack.Invoke();
                }
            }
        }
    }

    public void SetModelShaderInfo(UITexture target, ShaderInfo shaderInfo)
    {
        // The ShaderWork is created on first use for the camera holder and then reused for every
        // later update on the same texture.
        if (map.ContainsKey(target) && map[target].gameObject != null)
        {
            if (map[target].shaderWork == null)
                map[target].shaderWork = new ShaderWork(map[target].gameObject);
            map[target].shaderWork.UpdateShader(shaderInfo);
        }
    }
    public void SetModelDark(UITexture target)
    {
        // Logs an error and changes nothing.
        DebugUtil.LogError("暂停支持此功能");
    }
    public void setModelDefaultShader(UITexture target)
    {
        // Sends a ShaderInfo of type Original through SetModelShaderInfo, so a ShaderWork is
        // created here if none exists yet.
        if (map.ContainsKey(target) && map[target].gameObject != null)
        {
            ShaderInfo info = new ShaderInfo();
            info.type = ShaderType.Original;
            this.SetModelShaderInfo(target, info);
        }
    }
}
