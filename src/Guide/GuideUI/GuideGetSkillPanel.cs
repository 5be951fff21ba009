/*
 * Shows a guide popup with up to three reward items, read from a localized string, and plays three
 * layered effects above them. Both InjectOtherModels and ToShow fill the slots through
 * InitAwardInfo, and Update watches the play time of the main effect. Closing starts a chain:
 * OnClose loads trail effects, the third load starts DoFlyAction, each flight schedules
 * LoadExplodEffect, and the third finished burst calls FinishBoxGuide. That call notifies the
 * server, closes the panel, and after a short delay returns the effects and completes the guide
 * step.
 */
using Interface.Base;
using pb;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuideGetSkillPanel : PopContainer
{
    /// <summary>
    /// Filled by InjectModel. It stays null if the injected model is not a GuideModel, and ToShow
    /// skips the refill in that case.
    /// </summary>
    private GuideModel model;
    private BattleModel battleModel;

    /// <summary>
    /// Three reward slots, found in Awake in the order awardPre1..3. mAwardIcons and mAwardNum
    /// share the same index.
    /// </summary>
    private List<GameObject> mAwards;
    private List<UISprite> mAwardIcons;
    private List<UILabel> mAwardNum;

    /// <summary>
    /// Pooled effects 11077, 11029 and 11030. They are kept so DestroyEffect can return each one
    /// under the id it was fetched with.
    /// </summary>
    private GameObject m_AddEffectObj;
    private GameObject m_AddEffectObj1;
    private GameObject m_AddEffectObj2;

    /// <summary>
    /// Play info of effect 11077 only. Update polls it to find when that effect has played through.
    /// </summary>
    private EffectPlayInfo m_EffectPlayInfo;
    /// <summary>
    /// Set once the main effect reaches its duration, so Update acts only once per load.
    /// InitAwardInfo resets it.
    /// </summary>
    private bool mIsOver = false;

    /// <summary>
    /// Trail effects 11040, one attached to each award slot. Each is returned when its slot's fly
    /// tween finishes.
    /// </summary>
    private GameObject flyDragTailEffect1;
    private GameObject flyDragTailEffect2;
    private GameObject flyDragTailEffect3;

    /// <summary>
    /// Blocks a second OnClose while the close sequence runs. ToShow clears it.
    /// </summary>
    private bool clickedClose = false;

    /// <summary>
    /// Counts finished burst effects. The third one finishes the guide.
    /// </summary>
    private int explodeEffectNum = 0;
    private GuideSystemTemplate mGuideData;
    public GuideSystemTemplate guideData
    {
        get
        {
            return mGuideData;
        }
        set
        {
            mGuideData = value;
        }
    }
    public override int ModelId { get { return 2; } }
    public override void InjectModel(IModel modelI)
    {
        model = modelI as GuideModel;
    }

    public override int[] OtherModelId { get { return new int[] { 20 }; } }
    /// <summary>
    /// Takes the first extra model as the BattleModel. It then fills the slots right away, so they
    /// are set before the panel is shown.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        battleModel = modelsI[0] as BattleModel;
        InitAwardInfo();
    }

    /// <summary>
    /// Builds the three slot lists. The loop expects all three award objects and their icon and
    /// name children to exist.
    /// </summary>
    private void Awake()
    {
        mAwards = new List<GameObject>();
        mAwardIcons = new List<UISprite>();
        mAwardNum = new List<UILabel>();

        mAwards.Add(Find("awardPre1"));
        mAwards.Add(Find("awardPre2"));
        mAwards.Add(Find("awardPre3"));
        for (int i = 0; i < 3; i++)
        {
            GameObject award = mAwards[i];
            mAwardIcons.Add(GameUITools.FindChild<UISprite>(award, "icon"));
            mAwardNum.Add(GameUITools.FindChild<UILabel>(award, "name"));
        }
    }

	/// <summary>
	/// The cover and tween flags are set before base.ToShow, so they are in place when the base
	/// show runs.
	/// </summary>
	protected override void ToShow()
    {
        isShowCoverPanel = true;
        isClickCoverClose = true;
        isShowTweenScale = true;

        base.ToShow();
		if (isShowing) 
        {
            if (model != null)
            {
                InitAwardInfo();
                clickedClose = false;
            }
        }
	}

    /// <summary>
    /// Each row of the parsed string is one reward: column 0 is the item id and column 1 is the
    /// count. Length of a 2D array counts every cell, so two columns give the row count. For
    /// example, 3 rows give 6 cells, and 6 / 2 = 3 rewards. Since there are only three slots, the
    /// string must hold at most three rows. Slots past the last row keep their previous state.
    /// </summary>
    private void InitAwardInfo()
    {
        string awardDesc = Singleton<LanguageManager>.inst.GetStr("GUIDE_CHEST_AWARD");
        string[,] rewardMsg = TemplateUtil.ParseFieldTo2DArray(awardDesc);
        for (int i = 0; i < rewardMsg.Length / 2; i++)
        {
            mAwardIcons[i].gameObject.SetActive(true);
            mAwardNum[i].gameObject.SetActive(true);
            // int.Parse throws if a cell is not a plain integer.
            int itemId = int.Parse(rewardMsg[i, 0]);
            int itemNum = int.Parse(rewardMsg[i, 1]);
            IconUtils.LoadItemIcon(mAwardIcons[i], itemId);
            ItemData data = new ItemData(itemId);
            // Label reads name, then X, then the count. For example, an item named Gold with count
            // 5 shows GoldX5.
            mAwardNum[i].text = data.name + "X" + itemNum;
        }

        mIsOver = false;

        // All three effects share this height. Their z offsets (-40, -30, -20) set their depth
        // order.
        float effY = 170;

        // Only the first effect is checked because the three are loaded together and returned
        // together. Once DestroyEffect nulls them, the next call loads all three again.
        if (m_AddEffectObj == null)
        {
            Manager.Instance.resourceManager.GetEffect(11077, (GameObject obj) =>
             {
                 m_AddEffectObj = obj;
                 obj.transform.parent = gameObject.transform;
                 obj.transform.localScale = new Vector3(120f, 120f, 1f);
                 obj.transform.localPosition = new Vector3(0, effY, -30f);
                 obj.transform.localEulerAngles = Vector3.zero;

                 GameUITools.SetModelLayerRecursively(obj, 11);
                 // Root motion is turned off so the animators do not move the effect away from the
                 // local position set above.
                 var anims = obj.GetComponentsInChildren<Animator>(true);
                 anims.ToList().ForEach(a =>
                 {
                     a.applyRootMotion = false;
                 });
                 obj.SetActive(true);
                 // Only this effect's play info is kept, since Update tracks 11077 alone.
                 m_EffectPlayInfo = obj.AddMissingComponent<EffectPlayInfo>();
                 m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                 m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
             });

            Manager.Instance.resourceManager.GetEffect(11029, (GameObject obj) =>
            {
                m_AddEffectObj1 = obj;
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = new Vector3(120f, 120f, 1f);
                obj.transform.localPosition = new Vector3(0, effY, -40f);
                obj.transform.localEulerAngles = Vector3.zero;

                GameUITools.SetModelLayerRecursively(obj, 11);
                var anims = obj.GetComponentsInChildren<Animator>(true);
                anims.ToList().ForEach(a =>
                {
                    a.applyRootMotion = false;
                });
                obj.SetActive(true);
                EffectPlayInfo effectPlayInfo = obj.AddMissingComponent<EffectPlayInfo>();
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
            });

            Manager.Instance.resourceManager.GetEffect(11030, (GameObject obj) =>
            {
                m_AddEffectObj2 = obj;
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = new Vector3(120f, 120f, 1f);
                obj.transform.localPosition = new Vector3(0, effY, -20f);
                obj.transform.localEulerAngles = Vector3.zero;

                GameUITools.SetModelLayerRecursively(obj, 11);
                var anims = obj.GetComponentsInChildren<Animator>(true);
                anims.ToList().ForEach(a =>
                {
                    a.applyRootMotion = false;
                });
                obj.SetActive(true);
                EffectPlayInfo effectPlayInfo = obj.AddMissingComponent<EffectPlayInfo>();
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
            });

        }
    }


    /// <summary>
    /// When the main effect's current time reaches a positive duration, every descendant of that
    /// effect is activated, including inactive ones. A duration of 0 never triggers this.
    /// </summary>
    private void Update()
    {
        if (m_EffectPlayInfo != null && !mIsOver)
        {
            if (m_EffectPlayInfo.duration > 0 && m_EffectPlayInfo.currTime >= m_EffectPlayInfo.duration)
            {
                mIsOver = true;

                Transform[] transfs = m_AddEffectObj.GetComponentsInChildren<Transform>(true);
                foreach (var item in transfs)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Starts the exit chain instead of closing at once. Name labels are hidden, but icons stay
    /// visible so they can fly. base.OnClose runs later, in FinishBoxGuide.
    /// </summary>
    protected override void OnClose(GameObject go = null)
    {
        if (clickedClose)
            return;
        clickedClose = true;

        for (int i = 0; i < 3; i++)
        {
            mAwardNum[i].gameObject.SetActive(false);
        }
        
        // Three copies of effect 11040 are loaded, each parented to one award slot at its origin
        // with unit scale. The flight is started only from the third callback.
        Manager.Instance.resourceManager.GetEffect(11040, (GameObject obj) =>
        {
            flyDragTailEffect1 = obj;
            flyDragTailEffect1.transform.parent = mAwards[0].transform;
            GameUITools.SetModelLayerRecursively(flyDragTailEffect1, 11);
            flyDragTailEffect1.name = "flyEffect1";
            flyDragTailEffect1.SetActive(true);
            flyDragTailEffect1.transform.localPosition = Vector3.zero;
            flyDragTailEffect1.transform.localScale = Vector3.one;
            // The true argument includes inactive children, so every part of the trail is switched
            // on.
            var anims = flyDragTailEffect1.GetComponentsInChildren<Transform>(true);
            anims.ToList().ForEach(a =>
            {
                a.gameObject.SetActive(true);
            });
        });

        Manager.Instance.resourceManager.GetEffect(11040, (GameObject obj) =>
        {
            flyDragTailEffect2 = obj;
            flyDragTailEffect2.transform.parent = mAwards[1].transform;
            GameUITools.SetModelLayerRecursively(flyDragTailEffect2, 11);
            flyDragTailEffect2.name = "flyEffect1";
            flyDragTailEffect2.SetActive(true);
            flyDragTailEffect2.transform.localPosition = Vector3.zero;
            flyDragTailEffect2.transform.localScale = Vector3.one;
            var anims = flyDragTailEffect2.GetComponentsInChildren<Transform>(true);
            anims.ToList().ForEach(a =>
            {
                a.gameObject.SetActive(true);
            });
        });

        Manager.Instance.resourceManager.GetEffect(11040, (GameObject obj) =>
        {
            flyDragTailEffect3 = obj;
            flyDragTailEffect3.transform.parent = mAwards[2].transform;
            GameUITools.SetModelLayerRecursively(flyDragTailEffect3, 11);
            flyDragTailEffect3.name = "flyEffect1";
            flyDragTailEffect3.SetActive(true);
            flyDragTailEffect3.transform.localPosition = Vector3.zero;
            flyDragTailEffect3.transform.localScale = Vector3.one;
            var anims = flyDragTailEffect3.GetComponentsInChildren<Transform>(true);
            anims.ToList().ForEach(a =>
            {
                a.gameObject.SetActive(true);
            });

            // Starts the flight once the last trail effect is attached.
            DoFlyAction();
        });
    }

    /// <summary>
    /// Sends the empty cs_14015 request and closes the panel at once through the base class. After
    /// a one-shot 0.3 s delay it returns the layered effects, completes the current guide step and
    /// clears GuidingGetSkill.
    /// </summary>
    private void FinishBoxGuide()
    {
        Manager.Instance.socketManager.Send(Command.guide_receive_skill_cs_14015, new cs_14015());
        TimerUtils.ins.AddTask(0.3f, () =>
        {
            DestroyEffect();
            model.CurrentGuideComplete(false, false);
            model.GuidingGetSkill = false;
        }, 1);
        base.OnClose();
    }


    /// <summary>
    /// Plays burst effect 11037 on the slot's texture child. Once the effect has loaded, it waits
    /// for the effect's duration, destroys it and counts it. When the count passes 2, that is on
    /// the third burst, the guide is finished.
    /// </summary>
    private void LoadExplodEffect(GameObject parentObj)
    {
        UIEffectDisplay targetEffect = GameUITools.FindChild<UIEffectDisplay>(parentObj, "texture");

        targetEffect.PlayEffect(11037, new Vector3(0f, 0f, 0.53f), (GameObject go) =>
        {
            float animaTime = targetEffect.effectDuration;
            TimerUtils.ins.AddTask(animaTime, () =>
            {
                targetEffect.DestroyEffect();
                explodeEffectNum++;
                if (explodeEffectNum > 2)
                {
                    FinishBoxGuide();
                }
            }, 1);
        }, false, false, 1);        
        
    }

    /// <summary>
    /// Each effect goes back to the pool under the id it was fetched with. The field is then
    /// nulled, so repeated calls do nothing and the next InitAwardInfo loads fresh copies.
    /// </summary>
    private void DestroyEffect()
    {
        if(m_AddEffectObj != null)
        {
            Manager.Instance.resourceManager.ReturnEffect(11077, m_AddEffectObj);
            m_AddEffectObj = null;
        }

        if (m_AddEffectObj1 != null)
        {
            Manager.Instance.resourceManager.ReturnEffect(11029, m_AddEffectObj1);
            m_AddEffectObj1 = null;
        }

        if (m_AddEffectObj2 != null)
        {
            Manager.Instance.resourceManager.ReturnEffect(11030, m_AddEffectObj2);
            m_AddEffectObj2 = null;
        }
    }

    /// <summary>
    /// The award slots are moved to the panel's parent first, so they stay visible and keep flying
    /// after Show(false) hides the panel and its cover.
    /// </summary>
    private void CloseOtherView()
    {
        for (int i = 0; i < mAwards.Count; i++)
        {
            mAwards[i].transform.parent = gameObject.transform.parent.transform;
        }

        // 底下的界面和遮罩，立即关闭
        Show(false);
    }

    /// <summary>
    /// Each slot flies for 0.5 s along a Bezier curve from its current position, through a control
    /// point, to an end point, while scaling down to 0.6. Its burst is scheduled at 0.5 - 0.1 = 0.4
    /// s, just before it arrives. The counter is reset here so the three bursts count from zero.
    /// </summary>
    private void DoFlyAction()
    {
        explodeEffectNum = 0;
        // 立马关闭其他界面元素
        CloseOtherView();
        var ani_time = 0.5f;
        var scale = 0.6f;

        // The start point is read after the slots were reparented, so all points are in the space
        // of the panel's parent.
        var pos = new Vector3[]
        {
            mAwards[0].transform.localPosition,
            new Vector3(18.9f, -135.1f, 0),
            new Vector3(328.14f, -250.4f,0)
        };
        var tw = TweenBezier.Begin(mAwards[0], ani_time, pos, false);
        var toScaleTween = TweenScale.Begin(mAwards[0], ani_time, new Vector3(scale, scale, scale));
        // At landing the icon is hidden and the trail effect goes back to the pool.
        tw.SetOnFinished(() =>
        {
            mAwardIcons[0].gameObject.SetActive(false);
            if (flyDragTailEffect1 != null)
            {
                Manager.Instance.resourceManager.ReturnEffect(11040, flyDragTailEffect1);
                flyDragTailEffect1 = null;
            }
        });

        TimerUtils.ins.AddTask(ani_time - 0.1f, () =>
        {
            LoadExplodEffect(mAwards[0]);
        }, 1);

        pos = new Vector3[]
        {
            mAwards[1].transform.localPosition,
            new Vector3(196.96f,-135.1f, 0),
            new Vector3(417.4f,-250.4f, 0)
        };
        var tw1 = TweenBezier.Begin(mAwards[1], ani_time, pos, false);
        var toScaleTween1 = TweenScale.Begin(mAwards[1], ani_time, new Vector3(scale, scale, scale));
        tw1.SetOnFinished(() =>
        {
            mAwardIcons[1].gameObject.SetActive(false);
            if (flyDragTailEffect2 != null)
            {
                Manager.Instance.resourceManager.ReturnEffect(11040, flyDragTailEffect2);
                flyDragTailEffect2 = null;
            }
        });
        TimerUtils.ins.AddTask(ani_time - 0.1f, () =>
        {
            LoadExplodEffect(mAwards[1]);
        }, 1);

        pos = new Vector3[]
        {
            mAwards[2].transform.localPosition,
            new Vector3(338.4f,-68.7f, 0),
            new Vector3(517f, -162.8f, 0)
        };
        var tw2 = TweenBezier.Begin(mAwards[2], ani_time, pos, false);
        var toScaleTween2 = TweenScale.Begin(mAwards[2], ani_time, new Vector3(scale, scale, scale));
        // The third slot's landing also allows skill updates and tells the battle model to refresh
        // its skill info.
        tw2.SetOnFinished(() =>
        {
            mAwardIcons[2].gameObject.SetActive(false);
            if (flyDragTailEffect3 != null)
            {
                Manager.Instance.resourceManager.ReturnEffect(11040, flyDragTailEffect3);
                flyDragTailEffect3 = null;
            }

            model.AllowBattleUpdateSkills = true;
            battleModel.DispatchEvent(new CustomEvent("EVENT_BATTLE_UPDATE_SKILL_INFOS", null));
        });

        TimerUtils.ins.AddTask(ani_time - 0.1f, () =>
        {
            LoadExplodEffect(mAwards[2]);
        }, 1);

    }

    /// <summary>
    /// Returns the layered effects to the pool before the base dispose.
    /// </summary>
    public override void Dispose()
    {
        DestroyEffect();
        base.Dispose();
    }
}
