/*
 * Shows a guide step as a finger character model and a looping effect drawn over a render-texture
 * view of the battle scene. When the panel is shown, it builds an orthographic camera posed like
 * the battle camera's "indestructible" child and renders it into the phoneBg texture. It then sets
 * up the finger from guideData: offsets, tween target, dialog text, the finger model and the
 * effect, each replayed on timers. Closing is ignored until a 4 or 5 second delay has passed.
 * After that it reports completion to the model, frees the camera, its render texture, the timers
 * and the effect, while Dispose hands the finger model back to the resource manager.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using Utils;
using UnityEngine;
using System.Linq;

/// <summary>
/// 引导指手显示在场景中
/// </summary>
public class GuideShowScenePanel : PopContainer
{
    /// <summary>
    /// The same id loads the model in LoadFingerModelObj and returns it in Dispose, so the two must
    /// stay in step.
    /// </summary>
    private int fingerCharactorId = 320073;
    private GuideModel model;
    private UITexture targetTexture;
    private Camera cameraEffect;
    /// <summary>
    /// Holds the handle of the finger replay task; -1 means none, and each DelTask call is guarded
    /// by a &gt; 0 check.
    /// </summary>
    private int fingerTimer = -1;

    private TweenPosition m_fingerTween;
    private UISprite m_spriteTip;
    private UILabel m_tip1;
    private UILabel m_tip2;

    private GameObject fingerModelObj;
    private Animator fingerAnimator;
    private GuideFingerSyncPosScript syncScript;

    private int finggerEffectId = 11083;
    private UIEffectDisplay btnEffectDisplay;
    private int fingerEffectTimer = -1;

    //引导手指效果目标挂载对象
    public GameObject effectGo
    {
        get;
        set;
    }

    //引导目标位置
    public Vector3 moveTargetPos
    {
        get;
        set;
    }

    //引导数据
    public GuideSystemTemplate guideData
    {
        get;
        set;
    }

    /// <summary>
    /// The delayed task in InitFingerInfo sets this to true, and OnClose returns early until then.
    /// </summary>
    private bool allowClosePanel = false;

    public override int ModelId
    {
        get
        {
            return 2;
        }
    }

    public override void InjectModel(IModel modelI)
    {
        model = modelI as GuideModel;
        // The finger setup runs as soon as the model is injected, so guideData and effectGo must
        // already be set by then.
        InitFingerInfo();
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { };
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
    }

    void Awake()
    {
        InitObjs();
    }

    /// <summary>
    /// Runs from Awake, so these widget references exist before InjectModel or ToShow use them.
    /// </summary>
    void InitObjs()
    {
        //加载引导背景图
        GameObject phongBg = Find("phoneBg");
        phongBg.SetActive(true);

        //引导背景贴图
        targetTexture = Find<UITexture>("phoneBg/texture");
        targetTexture.shader = Shader.Find("Unlit/Model Premultiplied Colored");

        //引导手指界面提示
        m_fingerTween = Find<TweenPosition>("handWidgetScene");
        m_fingerTween.gameObject.SetActive(true);

        m_spriteTip = Find<UISprite>("spriteTipScene");
        m_spriteTip.enabled = false;
        m_spriteTip.gameObject.SetActive(true);

        m_tip1 = Find<UILabel>("tip1");
        m_tip2 = Find<UILabel>("tip2");
    }

    protected override void ToShow()
    {
        // These flags are set before base.ToShow so the base call sees them, and the camera and
        // finger are only set up if the panel is then showing.
        isShowCoverPanel = true;
        isClickCoverClose = true;
        base.ToShow();
        if (isShowing)
        {
            InitSceneCamera();
            if (model != null)
            {
                InitFingerInfo();
            }
        }
    }

    private void InitFingerInfo()
    {
        m_tip1.gameObject.SetActive(false);
        allowClosePanel = false;
        // The close delay is 5 seconds when item_id contains "700001" and 4 otherwise. The same
        // test picks the replay interval and the animation speeds below, and tip1 appears when the
        // delay ends.
        float ss = guideData.item_id.Contains("700001") ? 5f : 4f;
        TimerUtils.ins.AddTask(ss, () =>
        {
            allowClosePanel = true;
            // This guard covers the label being gone by the time the delayed task runs.
            if (m_tip1 != null)
                m_tip1.gameObject.SetActive(true);
        }, 1);

        // This default is used unless finger_offset_1dList has at least two entries, which are
        // parsed as x and y; for example ["-1.2","3"] gives (-1.2, 3, 0).
        Vector3 fingerOffset = new Vector3(-1.55f, 2.96f);
        if(guideData.finger_offset_1dList.Count > 1)
        {
            fingerOffset = new Vector3(float.Parse(guideData.finger_offset_1dList[0]), float.Parse(guideData.finger_offset_1dList[1]), 0f);
        }
        //手指的资源是2D的,投射在屏幕上是跟随ngui所以需要把移动的ngui坐标转换成3D的
        syncScript = NGUITools.AddMissingComponent<GuideFingerSyncPosScript>(m_spriteTip.gameObject);
        syncScript.Setup(fingerOffset);
        syncScript.enabled = true;

        //NGUI2D坐标
        if(guideData.finger_tween_1dList.Count > 1)
        {
            // The tween target comes from the first two finger_tween_1dList entries; with fewer
            // than two entries the tween is disabled.
            m_fingerTween.to = new Vector3(float.Parse(guideData.finger_tween_1dList[0]), float.Parse(guideData.finger_tween_1dList[1]), 0);
            m_fingerTween.enabled = true;
        }
        else
            m_fingerTween.enabled = false;

        m_spriteTip.gameObject.SetActive(true);
        m_tip2.text = guideData.npc_dialog;

        LoadFingerModelObj(guideData);
        LoadFingerEffectObj(guideData);
    }

    void LoadFingerModelObj(GuideSystemTemplate guideData)
    {
        // The first load is asynchronous and happens only while fingerModelObj is null. Later
        // calls take the second branch, which only reapplies scale, speed and timers, and an empty
        // finger_sprite_name skips both branches.
        if (fingerModelObj == null && !string.IsNullOrEmpty(guideData.finger_sprite_name))
        {
            Manager.Instance.resourceManager.GetCharactor(fingerCharactorId, (obj) =>
            {
                fingerModelObj = obj;
                obj.transform.parent = m_spriteTip.transform;
                // The model gets a fixed local pose under the tip sprite, turned 180 degrees about
                // y. Its scale is 160 unless a third offset entry is given; for example "200"
                // gives a uniform scale of 200.
                obj.transform.localPosition = new Vector3(-40f, -141f, -100f);
                obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                int fingerSca = 160;
                if (guideData.finger_offset_1dList.Count > 2)
                    fingerSca = int.Parse(guideData.finger_offset_1dList[2]);
                obj.transform.localScale = new Vector3(fingerSca, fingerSca, fingerSca);

                // The animator state path comes from the sprite name; for example "Tap" becomes
                // "CommonState.Tap".
                string actionName = "CommonState." + guideData.finger_sprite_name;

                fingerAnimator = obj.GetComponent<Animator>();
                // With AlwaysAnimate, the animation keeps running even when the renderers are
                // culled.
                fingerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

                if(!guideData.item_id.Contains("700001"))
                    fingerAnimator.speed = 1.61f;
                else
                    fingerAnimator.speed = 1f;

                obj.name = "fingerCharactorShowScene";
                // Layer 9 is one of the layers in the guide camera's culling mask.
                GameUITools.SetModelLayerRecursively(obj, 9);

                float roundTime = 5f;
                if (!guideData.item_id.Contains("700001"))
                    roundTime = 4f;
                // The first play comes 1 second after the task is scheduled. roundAction then
                // starts a replay task with an interval of roundTime and stores its handle in
                // fingerTimer, so OnClose or a later call can delete it.
                Action roundAction = ()=> {                   
                    fingerTimer = TimerUtils.ins.AddTask(roundTime, () =>
                    {
                        fingerModelObj.SetActive(true);
                        fingerAnimator.CrossFade(actionName, 0f, 0, 0);
                    }, -1);
                };
                 TimerUtils.ins.AddTask(1f, () =>
                {
                    fingerModelObj.SetActive(true);
                    fingerAnimator.CrossFade(actionName, 0f, 0, 0);
                    roundAction();
                }, 1);
            });
        }
        else if(fingerAnimator != null && !string.IsNullOrEmpty(guideData.finger_sprite_name))
        {
            // On reuse the default scale is 320 rather than the 160 used on first load.
            int fingerSca = 320;
            if (guideData.finger_offset_1dList.Count > 2)
                fingerSca = int.Parse(guideData.finger_offset_1dList[2]);
            if (!guideData.item_id.Contains("700001"))
                fingerAnimator.speed = 1.61f;
            else
                fingerAnimator.speed = 1f;

            fingerModelObj.transform.localScale = new Vector3(fingerSca, fingerSca, fingerSca);
            string actionName = "CommonState." + guideData.finger_sprite_name;
            // The old replay task is removed before a new handle overwrites fingerTimer.
            if (fingerTimer > 0)
                TimerUtils.ins.DelTask(fingerTimer);
            float roundTime = 5f;
            if (!guideData.item_id.Contains("700001"))
                roundTime = 4f;
            Action roundAction = ()=> {
                fingerTimer = TimerUtils.ins.AddTask(roundTime , () =>
                {
                    fingerModelObj.SetActive(true);
                    fingerAnimator.CrossFade(actionName, 0f, 0, 0);
                }, -1);
            };           

            TimerUtils.ins.AddTask(1f, () =>
            {
                fingerModelObj.SetActive(true);
                fingerAnimator.CrossFade(actionName, 0f, 0, 0);
                roundAction();
            }, 1);
        }
    }

    void LoadFingerEffectObj(GuideSystemTemplate guideData)
    {
        //特效直接播放，直接跑是因为GuideAction中已经异步执行了，不需要回调

        GameObject effectObj = GameUITools.AddNewChild(m_spriteTip.gameObject, effectGo);
        btnEffectDisplay = NGUITools.AddMissingComponent<UIEffectDisplay>(effectObj);
        effectObj.transform.localPosition = new Vector3(-37f, -141f, 0);
        effectObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        UITexture tex = effectObj.GetComponent<UITexture>();
        tex.depth = 120;
        tex.width = 300;
        tex.height = 300;
        if (fingerEffectTimer > 0)
            TimerUtils.ins.DelTask(fingerEffectTimer);
        float roundTime = 5f;
        if (!guideData.item_id.Contains("700001"))
            roundTime = 4f;
        Action roundAction = () => {
            // The replay task only starts if the panel is still showing when the first play
            // happens.
            if (this.isShowing)
            {
                fingerEffectTimer = TimerUtils.ins.AddTask(roundTime, ()=> {
                    btnEffectDisplay.RePlayEffect();
                }, -1);
            }
        };
        TimerUtils.ins.AddTask(1.2f, () => {
            // OnClose sets btnEffectDisplay to null, so the effect is skipped if the panel was
            // closed by then.
            if (btnEffectDisplay == null)
                return;
            Vector3 effPos = new Vector3(0, -0.02f, 2.4f);
            // The effect arrives through a callback that may pass null. Its playback speed is 1.69
            // or 1, using the same item_id test as the finger animation.
            btnEffectDisplay.PlayEffect(finggerEffectId, effPos, (effObj)=> {
                if (effObj == null)
                    return;
                effObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                EffectPlayInfo info = effObj.GetComponent<EffectPlayInfo>();
                if (!guideData.item_id.Contains("700001"))
                {
                    if (info != null) info.speed = 1.69f;
                }
                else
                {
                    if (info != null) info.speed = 1f;
                }                   
            }, false, false);
            roundAction();
        }, 1);
    }

    void InitSceneCamera()
    {
        // Any earlier camera and render texture are released first, so showing the panel again
        // does not leak them.
        DestroyCamera();
        GameObject cameraObj = new GameObject();
        cameraObj.name = "sceneGuideCamera";
        cameraEffect = cameraObj.AddComponent<Camera>();
        cameraEffect.depth = 4;
        cameraEffect.clearFlags = CameraClearFlags.SolidColor;        
        cameraEffect.backgroundColor = Color.clear;
        cameraEffect.orthographic = true;
        // The guide camera renders only the listed layers, with a transparent clear color and at
        // depth 4.
        cameraEffect.cullingMask = LayerConst.L(0) | LayerConst.L(14) | LayerConst.L(9) | LayerConst.L(8) | LayerConst.L(31);
        //指引摄像头跟随战斗设定
        GameObject mainCManager = BattleCamera.inst.transform.FindChild("indestructible").gameObject;
        cameraObj.transform.position = mainCManager.transform.position;
        cameraObj.transform.localRotation = mainCManager.transform.localRotation;
        // The render texture matches the widget's pixel size, so the scene image fills the phoneBg
        // texture.
        RenderTexture texture = RenderTextureUtil.GetLimitedRenderTexture((int)targetTexture.width, (int)targetTexture.height);
        cameraEffect.targetTexture = texture;
        targetTexture.mainTexture = texture;
        // Render fills the texture at once instead of waiting for the next frame.
        cameraEffect.Render();
    }

    void DestroyCamera()
    {
        if (cameraEffect != null)
        {
            // The texture is detached from the widget and the camera before it is released, so
            // nothing keeps using it.
            targetTexture.mainTexture = null;
            RenderTextureUtil.ReleaseRenderTexture(cameraEffect.targetTexture);
            cameraEffect.targetTexture = null;
            UnityEngine.GameObject.Destroy(cameraEffect.gameObject);
        }
    }

    protected override void OnClose(GameObject go = null)
    {
        // Until the delay in InitFingerInfo ends, close requests are dropped and the guide is not
        // completed.
        if (!allowClosePanel)
            return;
        model.CurrentGuideComplete(false, false);
        DestroyCamera();
        if (fingerTimer > 0)
            TimerUtils.ins.DelTask(fingerTimer);
        if (fingerEffectTimer > 0)
            TimerUtils.ins.DelTask(fingerEffectTimer);

        // This relies on LoadFingerEffectObj having run, since btnEffectDisplay is used without a
        // check.
        btnEffectDisplay.DestroyEffect();
        UnityEngine.GameObject.Destroy(btnEffectDisplay.gameObject);
        btnEffectDisplay = null;

        if (fingerModelObj != null)
            fingerModelObj.SetActive(false);
        base.OnClose(go);
    }

    public override void Dispose()
    {
        if (fingerModelObj != null)
        {
            // Clearing the field afterwards makes a later load fetch a new model instead of
            // touching the returned one.
            Manager.Instance.resourceManager.ReturnCharactor(fingerCharactorId, fingerModelObj);
            fingerModelObj = null;
        }

        DestroyCamera();

        base.Dispose();
    }  
}
