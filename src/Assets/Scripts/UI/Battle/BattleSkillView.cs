/*
 * Drives one skill button in the battle UI: Setup stores the battle and guide models, clears the
 * slot and hooks the click handler. UpdateSkillInfo resets every visual, then fills, greys or
 * highlights the slot from a fight_skill and the player's current action points. It shows a small
 * placeholder icon when there is no usable skill. A click is forwarded to the model's SelectSkill,
 * but in guide battles it is first checked against the current guide step.
 */
using Interface.Base;
using UnityEngine;
using pb;

/// <summary>
/// 技能显示
/// </summary>
public class BattleSkillView : PopContainer
{
    private UISprite bg;
    private string bgNormalSpriteName;
    private UISprite content;
    private UISprite count;
    private UILabel value;
    private UILabel cdTxt;
    private UILabel cdValue;

    private fight_skill skill;

    private BattleModel model;

    private GuideModel guideModel;
    

    protected void Awake()
    {
        this.content = this.Find<UISprite>("content");
        this.count = this.Find<UISprite>("content/count");
        this.value = this.Find<UILabel>("content/count/value");

        this.bg = this.GetComponent<UISprite>();
        // The sprite name is remembered so every UpdateSkillInfo can restore the unselected
        // background.
        this.bgNormalSpriteName = this.bg.spriteName;
        
        this.cdTxt = this.Find<UILabel>("cdTxt");
        this.cdTxt.text = "";
        this.cdValue = this.Find<UILabel>("cdValue");
        this.cdValue.text = "";
    }

    public void Setup(BattleModel bm, GuideModel gm)
    {
        this.model = bm;
        this.guideModel = gm;
        // Passing null leaves the slot in its empty placeholder state until real skill data
        // arrives.
        this.UpdateSkillInfo(null);
        this.InitTouchEvents();
    }

    public void UpdateSkillInfo(fight_skill fs)
    {
        // Everything is reset first, so greying or highlighting from an earlier call never carries
        // over.
        this.bg.spriteName = this.bgNormalSpriteName;
        this.content.spriteName = "";
        this.value.text = "";
        this.cdTxt.text = "";
        this.cdValue.text = "";
        GameUITools.SetGray(this.content.gameObject, false);
        GameUITools.SetGray(this.count.gameObject, false);

        // A skill with match_max 0 is shown the same as no skill at all.
        if (fs != null && fs.match_max == 0)
            fs = null; // 技能使用次数为0

        this.skill = fs;

        if (this.skill != null)
        {
            this.count.gameObject.SetActive(true);

            SkillTemplate st = TemplateManager.inst.GetTemplate<SkillTemplate>(this.skill.skill_id);
            if (st != null)
            {
                this.content.height = 80;
                this.content.width = 80;
                IconUtils.LoadIcon(this.content, "Icon_Skill", st.icon);
            }

            SkillDataTemplate sdt = TemplateManager.inst.GetTemplate<SkillDataTemplate>(this.skill.skill_id);
            if (sdt != null)
            {
                this.value.text = sdt.act.ToString();
                fight_object fo = this.model.GetFightObj(this.model.GetMyFightObjId());
                if (fo != null)
                {
                    // cur_act is divided by 1000 before the comparison: cur_act 2500 gives 2.5, so
                    // a skill costing 3 is greyed.
                    if (fo.cur_act / 1000f < sdt.act)
                    {
                        GameUITools.SetGray(this.content.gameObject, true);
                        GameUITools.SetGray(this.count.gameObject, true);
                    }
                }
            }

            // The larger of the two cooldowns is shown: pre_cd 2 and round_cd 0 show 2. Any
            // positive value greys the slot.
            int cd = Mathf.Max(this.skill.pre_cd, this.skill.round_cd);
            if (cd > 0)
            {
                this.cdTxt.text = "冷却中";
                // NGUI colour markup tints the number.
                this.cdValue.text = "[ff4657]" + cd + "[-]";
                GameUITools.SetGray(this.content.gameObject, true);
                GameUITools.SetGray(this.count.gameObject, true);
            }

            // When currentMySelectNormalSkillId is non-zero, the non-normal skill with that id
            // gets the selection frame and other non-normal skills are greyed; skills of normal
            // type are left as they are.
            if (this.skill.type != (int)BattleConst.BattleSkillType.normal)
            {
                if (this.model.currentMySelectNormalSkillId != 0)
                {
                    if (this.skill.skill_id == this.model.currentMySelectNormalSkillId)
                    {
                        this.bg.spriteName = "panle_daojuxuanzhongkuang";
                    }
                    else
                    {
                        GameUITools.SetGray(this.content.gameObject, true);
                        GameUITools.SetGray(this.count.gameObject, true);
                    }
                }
            }
        }
        else
        {
            this.count.gameObject.SetActive(false);
            // The placeholder is drawn at 30x30, smaller than the 80x80 skill icon.
            this.content.height = 30;
            this.content.width = 30;
            IconUtils.LoadIcon(this.content, "BattleViewAtlas", "word_wu");
        }
    }

    private void InitTouchEvents()
    {
        UIEventListener.Get(this.gameObject).onClick = this.OnClickSelf;
    }
    /// <summary>
    /// 点击技能
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSelf(GameObject go)
    {
        // In guide battles the click is refused with a hint message in three cases: while any
        // guide lock flag is set, while a guide id other than -1 is not yet stable, or when the
        // current step targets neither a playerHUD nor this object's name.
        if (this.model.battleSystem == (int)BattleConst.BattleSystem.guide)
        {           
            if (guideModel.GuidingUsingSkillBlockVisible || guideModel.GuidingGetSkill || guideModel.GuideRoundBeginLimit)
            {
                GameUITools.ShowMsg("要按指引进行操作哦！");
                return;
            }

            if (this.guideModel.GetGuideId() != -1  && !this.guideModel.GuideStable)
            {
                GameUITools.ShowMsg("要按指引进行操作哦！");
                return; // 仍然有指引，必须等到对话框全部展示完成
            }

            GuideSystemTemplate gst = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(this.guideModel.GetGuideId());
            // A missing template for the guide id means no target restriction.
            if (gst != null && !gst.target_name.Contains("playerHUD") && !gst.target_name.Contains(go.name))
            {
                GameUITools.ShowMsg("要按指引进行操作哦！");
                return;
            }
        }


        // The grey state is not checked here; any skill that is set is passed to SelectSkill.
        if (this.skill != null)
        {
            this.model.SelectSkill(this.skill.skill_id);
        }
    }
}
