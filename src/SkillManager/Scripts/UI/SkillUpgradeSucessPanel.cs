/*
 * Popup that shows a skill's old and new description after an upgrade and plays the upgrade
 * effects. ActItem takes the old skill template id, follows its next_skill_id, fills the name,
 * both descriptions and the icon, then stacks the labels and resizes the inner background collider
 * to their heights. Effects 11038, 11029 and 11030 are loaded asynchronously while m_AddEffectObj
 * is still null; after that, calls only restart the retained first effect. Update watches that
 * effect's play time and, once it passes its duration, activates every transform under it. ToShow
 * sets the cover and scale tween options, and OnClose is ignored while the show tween runs.
 */
using System.Linq;
using UnityEngine;

public class SkillUpgradeSucessPanel : PopContainer 
{
    /// <summary>
    /// 功能：技能升级成功展示页面
    /// </summary>

    SkillModel mModel;
    BagModel mBagModel;

    SkillIcon mSkillIcon;//技能ICON
    GameObject mIconHoder;//技能ICON挂载根节点

    UILabel mSkillNameLabel;//技能名称标签
    UILabel mPreTipLabel;//原技能标签
    UILabel mCurTipLabel;//新技能标签
    UILabel mSkillPreEffectLabel;//原技能描述标签
    UILabel mSkillCurEffectLabel;//新技能描述标签
    UIPanel mScrollPanel;//滚动面板

    /// <summary>
    /// Set in the load callback of the first effect; once non-null, ActItem restarts this effect
    /// instead of loading all three again.
    /// </summary>
    GameObject m_AddEffectObj = null;//添加特效对象
    UIWidget mInnerBgWidget;
    BoxCollider mInnerBgCol;

    /// <summary>
    /// Play info of the first effect, polled by Update.
    /// </summary>
    private EffectPlayInfo m_EffectPlayInfo;
    /// <summary>
    /// Set when the first effect finishes, so Update acts only once per ActItem call.
    /// </summary>
    private bool mIsOver = false;
    private void Awake()
    {
        mIconHoder = Find("iconHoder");

        mSkillNameLabel = this.Find<UILabel>("titlePart/name");
        mPreTipLabel = this.Find<UILabel>("preLabel");
        mCurTipLabel = this.Find<UILabel>("curLabel");
        mSkillPreEffectLabel = this.Find<UILabel>("preDes");
        mSkillCurEffectLabel = this.Find<UILabel>("curDes");
        mScrollPanel = this.Find<UIPanel>("scrollView/Scroll View");
        mInnerBgWidget = this.Find<UIWidget>("innerBg");
        BoxCollider tempCol = Find<BoxCollider>("Bg");
        // Both colliders keep their X and Y size and get a Z depth of 1.
        tempCol.size = new Vector3(tempCol.size.x, tempCol.size.y, 1);
        mInnerBgCol = this.Find<BoxCollider>("innerBg");
        mInnerBgCol.size = new Vector3(mInnerBgCol.size.x, mInnerBgCol.size.y, 1);
    }

    /// <summary>
    /// True while the show tween runs; set in ToShow and cleared in OnTweenFinish.
    /// </summary>
    private bool isUITweening = false;
    public override void OnTweenFinish()
    {
        isUITweening = false;
    }

    protected override void OnClose(GameObject go)
    {
        // Close requests during the show tween are ignored.
        if (isUITweening) return;
        base.OnClose(go);
    }

    public void ActItem(int oldSkill)
    {
        // Puts the scroll panel one depth above this popup's own panel.
        if (mScrollPanel != null)
            mScrollPanel.depth = base.gameObject.GetComponent<UIPanel>().depth + 1;

        //上一等级技能模板
        var mSkillUpgradeTemp = TemplateManager.inst.GetTemplate<SkillUpgradeTemplate>(oldSkill);
        // An unknown old template stops here before any label changes.
        if (mSkillUpgradeTemp == null)
        {
            return;
        }

        //下一等级技能模板ID
        int nextSkill = mSkillUpgradeTemp.next_skill_id;
        //下一等级技能数据模板
        var nextSkillDataTemp = TemplateManager.inst.GetTemplate<SkillDataTemplate>(nextSkill);
        if (nextSkillDataTemp != null)
            mSkillNameLabel.text = nextSkillDataTemp.name;
        //上一等级技能模板数据
        var preskillTemp = TemplateManager.inst.GetTemplate<SkillTemplate>(oldSkill);
        //下一等级技能模板数据
        var nextskillTemp = TemplateManager.inst.GetTemplate<SkillTemplate>(nextSkill);

        if (preskillTemp != null)
            mSkillPreEffectLabel.text = preskillTemp.desc;

        if (nextskillTemp != null)
        {
            mSkillCurEffectLabel.text = nextskillTemp.desc;
            if (mSkillIcon == null)
            {
                mSkillIcon = SkillIcon.CreateSkillIcon(nextSkill, nextskillTemp.icon, 0, SkillIcon.StyleType.Normal,
                    mIconHoder, 100, 101);

                mSkillIcon.name = "SkillIcon";
                mSkillIcon.SetLvVisible(false);
            }
            else
            {
                mSkillIcon.IconID = nextskillTemp.icon;
            }
        }

        //添加升级特效
        if (m_AddEffectObj == null)
        {
            Manager.Instance.resourceManager.GetEffect(11038, (GameObject obj) =>
            {
                m_AddEffectObj = obj;
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = new Vector3(120, 120, 1);
                obj.transform.localPosition = new Vector3(0, 183, -30);
                obj.transform.localEulerAngles = Vector3.zero;
                // Applies layer 11 to the whole hierarchy and turns off root motion on every
                // animator, including inactive ones, so animation does not move the effect away
                // from the position set above.
                GameUITools.SetModelLayerRecursively(obj, 11);
                var animators = obj.GetComponentsInChildren<Animator>(true);
                animators.ToList().ForEach(a => a.applyRootMotion = false);
                obj.SetActive(true);

                m_EffectPlayInfo = obj.AddMissingComponent<EffectPlayInfo>();
                m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;


            });

            Manager.Instance.resourceManager.GetEffect(11029, (GameObject obj) =>
            {
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = new Vector3(120, 120, 1);
                obj.transform.localPosition = new Vector3(0, 183, -40);
                obj.transform.localEulerAngles = Vector3.zero;
                GameUITools.SetModelLayerRecursively(obj, 11);
                var animators = obj.GetComponentsInChildren<Animator>(true);
                animators.ToList().ForEach(a => a.applyRootMotion = false);
                obj.SetActive(true);

                var playInfo = obj.AddMissingComponent<EffectPlayInfo>();
                playInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                playInfo.state = EffectPlayInfo.EffectPlayState.Play;

            });

            Manager.Instance.resourceManager.GetEffect(11030, (GameObject obj) =>
            {
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = new Vector3(120, 120, 1);
                obj.transform.localPosition = new Vector3(0, 183, -20);
                obj.transform.localEulerAngles = Vector3.zero;
                GameUITools.SetModelLayerRecursively(obj, 11);
                var animators = obj.GetComponentsInChildren<Animator>(true);
                animators.ToList().ForEach(a => a.applyRootMotion = false);
                obj.SetActive(true);

                var playInfo = obj.AddMissingComponent<EffectPlayInfo>();
                playInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                playInfo.state = EffectPlayInfo.EffectPlayState.Play;

            });

        }
        else
        {
            // Later calls restart only the first effect; the other two are not touched again.
            m_EffectPlayInfo = m_AddEffectObj.AddMissingComponent<EffectPlayInfo>();
            m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
            m_EffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
        }

        // Reset so Update can react to the end of this playback.
        mIsOver = false;
        #region//调节UI
        // Places the new tip 14 units below the bottom of the old description; for example, old
        // description at y -40 with height 60 puts the tip at -114.
        mCurTipLabel.transform.localPosition = new Vector2(mCurTipLabel.transform.localPosition.x, mSkillPreEffectLabel.transform.localPosition.y - mSkillPreEffectLabel.height - 14);

        // The new description sits 2 units below the new tip.
        mSkillCurEffectLabel.transform.localPosition = new Vector2(mSkillCurEffectLabel.transform.localPosition.x,
            mCurTipLabel.transform.localPosition.y - mCurTipLabel.height - 2);

        //自适应
        int height = 32 + mPreTipLabel.height + mCurTipLabel.height + mSkillPreEffectLabel.height + mSkillCurEffectLabel.height;
        mInnerBgCol.size = new Vector3(mInnerBgCol.size.x, height, 1);

        BoxCollider tempCol = Find<BoxCollider>("Bg");
        tempCol.size = new Vector3(tempCol.size.x, tempCol.size.y, 1);


        #endregion

    }

    private void Update()
    {
        if (m_EffectPlayInfo != null && mIsOver == false)
        {
            // A duration of 0 or less never counts as finished.
            if (m_EffectPlayInfo.duration > 0 && m_EffectPlayInfo.currTime >= m_EffectPlayInfo.duration)
            {
                mIsOver = true;

                // The search includes the root and inactive children, and every one is set active.
                var trans = m_AddEffectObj.GetComponentsInChildren<Transform>(true);
                for (var i = 0; i < trans.Length; i++)
                {
                    var t = trans[i];
                    t.gameObject.SetActive(true);
                }
            }
        }
    }

    protected override void ToShow()
    {
        // Cover and tween options are set before base.ToShow is called.
        isShowCoverPanel = true;
        isClickCoverClose = true;
        coverAlpha = 0.5F;
        isShowTweenScale = true;

        // Tweening is marked only when isShowing is already true as ToShow runs.
        if (isShowing)
            isUITweening = true;

        base.ToShow();
    }
}
