/*
 * Shows one skill or equippable prop and lets the player upgrade it or equip and unequip it.
 * InjectOtherModelsSelf must supply the skill and bag models before ActItem runs. ActItem stores
 * the chosen SkillPropInfo, fills the labels and recomputes the cached flags: open, obtained,
 * grids full, enough material and enough gold. The click handlers wired in Awake read only those
 * cached flags, so they act on the state as of the last ActItem call. Upgrade sends request 12301
 * and equip or unequip sends 12302, each followed by a short timer-based cooldown; equipItem
 * repeats the equip path for outside callers.
 */
using pb;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能：技能强化页面
/// </summary>
public class SkillStrengthView : UIContainer
{
    /// <summary>
    /// Set by InjectOtherModelsSelf; supplies grid counts and the free equip slot index for a skill
    /// type.
    /// </summary>
    SkillModel mModel;
    /// <summary>
    /// Set by InjectOtherModelsSelf; used to count how many of the upgrade item the player holds.
    /// </summary>
    BagModel mBagModel;

    SkillIcon mSkillIcon;//技能ICON
    GameObject mIconHoder;//技能ICON挂载根节点

    UILabel mSkillNameLabel;//技能名称标签
    UILabel mSkillEnergyLabel;//技能怒气消耗标签
    UILabel mSkillColdLabel;//技能冷却回合标签
    UILabel mSkillCostLabel;//技能描述标签
    UISprite mProcessIcon;
    UIProgressBar mProcessBar;//升级道具进度条
    UILabel mProcessLabel;//升级道具进度标签
    UISprite mGoldBg;//升级需求背景
    UILabel mGoldCostLabel;//升级需求金币标签
    UIButton mGetButton;//道具获取途径按钮
    UIButton mUseButton;//装备技能按钮
    UISprite mUseSprite;//装备技能按钮Sprite
    UIButton mUpgradeButton;//升级按钮
    UILabel mUseButtonLabel;//装备技能按钮标签
    UISprite goldIcon;//金币

    /// <summary>
    /// ActItem leaves this at 0 when there is no requirement row, and both the get button and the
    /// upgrade button read 0 as max level.
    /// </summary>
    int mUpgradeNeedTemplate = 0;//升级所需道具模板id
    bool mHasEnoughCostItem = false;//是否消耗足够的道具
    bool mHasEnoughGold = false;//是否拥有足够的金币
    /// <summary>
    /// Copied from netData.is_open in ActUseButton; blocks both upgrade and equip.
    /// </summary>
    bool mSkillNotOpen = false;
    /// <summary>
    /// Copied from netData.is_active in ActUseButton; blocks equip only.
    /// </summary>
    bool mSkillNotActive = false;
    /// <summary>
    /// True when no free grid of this item's type remains; only blocks equipping, never
    /// unequipping.
    /// </summary>
    bool mSkillGridsFull = false;

    UIEffectDisplay texUseEffect;
    UIEffectDisplay texProcessEffect;
    UIEffectDisplay texUpgradeEffect;


    /// <summary>
    /// Both values are written right after each 12302 request is sent, using the id and slot index
    /// carried by that request.
    /// </summary>
    public int LastEquipSkillId { set; get; }//上次装备过的技能的ID数据
    public int LastEquipSkillIndex { set; get; }//上次装备的技能的位置索引
    public System.Action GetOffCallback { set; get; }//卸下的时候施法的回调，为了在技能施法界面卸下动态刷新技能装备格子，不对外公开的接口，仅skillheadplayer用
  
    //CD
    bool mUseButtonCd = false;//使用按钮是否进入冷却

    /// <summary>
    /// Hidden once the progress bar reaches 1.
    /// </summary>
    UISprite mThumb;
    /// <summary>
    /// Cleared by a one-shot timer 0.5 s after an upgrade request; mUseButtonCd is cleared the same
    /// way after 1 s.
    /// </summary>
    bool mUpgradeBtnCd = false;//升级按钮是否进入冷却
    /// <summary>
    /// Caches child widgets by path, starts loading the gold icon, then attaches the three click
    /// handlers, which all depend on mSkillData being set by ActItem before the first click.
    /// </summary>
    private void Awake()
    {
        mIconHoder = Find("iconHoder");

        mSkillNameLabel = this.Find<UILabel>("desHoder/name");
        mSkillEnergyLabel = this.Find<UILabel>("desHoder/energy/value");
        mSkillColdLabel = this.Find<UILabel>("desHoder/cold/value");
        mSkillCostLabel = this.Find<UILabel>("opperateHoder/costLabel");
        mProcessIcon = this.Find<UISprite>("opperateHoder/icon");
        mProcessBar = this.Find<UIProgressBar>("opperateHoder/process");
        mProcessLabel = this.Find<UILabel>("opperateHoder/process/num");
        mGoldBg = this.Find<UISprite>("goldBg");
        mGoldCostLabel = this.Find<UILabel>("goldBg/costGoldLabel");
        mGetButton = this.Find<UIButton>("opperateHoder/getBtn");
        mUseButton = this.Find<UIButton>("useBtn");
        mUseSprite = this.Find<UISprite>("useBtn/sp");
        mUpgradeButton = this.Find<UIButton>("upgradeBtn");
        mUseButtonLabel = this.Find<UILabel>("useBtn/lb");
        texUseEffect = this.FindChild<UIEffectDisplay>("useBtn/texture");
        texProcessEffect = this.FindChild<UIEffectDisplay>("opperateHoder/process/effect");
        texUpgradeEffect = this.FindChild<UIEffectDisplay>("upgradeBtn/texture");

        goldIcon = Find<UISprite>("goldBg/costGoldIcon");
        // Kept hidden until the LoadIcon callback shows it, so no blank sprite appears while the
        // icon loads.
        goldIcon.gameObject.SetActive(false);

        mThumb = Find<UISprite>("opperateHoder/process/thumb"); 

        int goldId = 3;
        ItemTemplate itemTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(goldId);
        IconUtils.LoadIcon(goldIcon, "Icon_Goods", itemTemplate.icon, () =>
        {
            goldIcon.gameObject.SetActive(true);
        });

        /*****************************************************************************
                                      UI事件
        *****************************************************************************/
        //获取道具按钮点击事件
        UIEventListener.Get(mGetButton.gameObject).onClick = (GameObject go) =>
        {
            // A zero template id stands for max level, so there is no item to look up.
            if (mUpgradeNeedTemplate != 0)
            {
                ItemObtainPanel.instance.ShowItem(mUpgradeNeedTemplate, 0, 0);
            }
            else
            {
                GameUITools.ShowMsg("已经升到最高等级了", false);
            }
        };

        //升级按钮点击事件
        UIEventListener.Get(mUpgradeButton.gameObject).onClick = (GameObject go) =>
        {
            // Checks run in a fixed order and the first failure shows its message and stops:
            // cooldown, unlocked, max level, gold, then material.
            if (mUpgradeBtnCd)
            {
                GameUITools.ShowMsg("CD中", false);
                return;
            }
            
            //是否开启
            if (mSkillData.skillTemplate.type == 1)
            {
                // The type 1 branch uses skill wording and the other branch uses prop wording; the
                // check itself is the same.
                if (mSkillNotOpen)
                {
                    GameUITools.ShowMsg("尚未解锁该技能", false);
                    return;
                }
            }
            else
            {
                if (mSkillNotOpen)
                {
                    GameUITools.ShowMsg("尚未解锁该道具", false);
                    return;
                }
            }

            //判断是否满级
            if (mUpgradeNeedTemplate == 0)
            {
                GameUITools.ShowMsg("已经升到最高等级了", false);
                return;
            }

            //判断是否足够金钱
            if (!mHasEnoughGold)
            {
                GameUITools.ShowMsg("金币不足", false);
                return;
            }

            //道具不足
            if (!mHasEnoughCostItem)
            {
                GameUITools.ShowMsg("升级材料不足", false);
                return;
            }

            //容错
            if (mSkillData != null && mModel != null && mSkillData.netData != null)
            {
                // The cooldown starts before sending, so repeated clicks within 0.5 s are rejected
                // with a message.
                mUpgradeBtnCd = true;

                TimerUtils.ins.AddTask(0.5F, () =>
                {
                    mUpgradeBtnCd = false;
                }, 1);

                //技能升级协议
                cs_12301 send = new cs_12301();
                send.skill_id = mSkillData.netData.skill_id;
                // Only the skill id is sent; nothing on this view changes until ActItem runs
                // again.
                Manager.Instance.socketManager.Send(12301, send);
            }
            else
            {
                GameUITools.ShowMsg("请先选择需要升级的装备", false);
            }
        };

        //装备/卸下按钮点击事件
        UIEventListener.Get(mUseButton.gameObject).onClick = (GameObject go) =>
        {
            //是否开启
            if (mSkillData.skillTemplate.type == 1)
            {
                // Order matters: not unlocked, then not obtained, then no free grid; an equipped
                // item skips the grid check because unequipping frees a slot.
                if (mSkillNotOpen)
                {
                    GameUITools.ShowMsg("该技能尚未解锁", false);
                    return;
                }

                if (mSkillNotActive)
                {
                    GameUITools.ShowMsg("尚未获得该技能", false);
                    return;
                }

                if (!mSkillData.netData.is_equip && mSkillGridsFull)
                {
                    GameUITools.ShowMsg("技能格子已满", false);
                    return;
                }
            }
            else
            {
                if (mSkillNotOpen)
                {
                    GameUITools.ShowMsg("该道具尚未解锁", false);
                    return;
                }

                if (mSkillNotActive)
                {
                    GameUITools.ShowMsg("尚未获得该道具", false);
                    return;
                }

                if (!mSkillData.netData.is_equip && mSkillGridsFull)
                {
                    GameUITools.ShowMsg("道具格子已满", false);
                    return;
                }
            }

            if (mSkillData != null && mModel != null && mSkillData.netData != null)
            {
                // During the 1 s cooldown a click is dropped silently, unlike the upgrade button,
                // which shows a message.
                if (mUseButtonCd)
                {
                    return;
                }

                cs_12302 send = new cs_12302();
                send.skill_id = mSkillData.netData.skill_id;
                // Toggles the current state: an equipped item is sent with is_equip false, and an
                // unequipped one with true.
                send.is_equip = !mSkillData.netData.is_equip;

                //新增一个函数在装备的时候获取空格子的位置并返回
                if(send.is_equip)
                {
                    // Equipping takes an empty slot of the same type from the model; unequipping
                    // sends the slot the item occupies now.
                    send.skill_index = mModel.GetEquipEmptyIndex(mSkillData.skillTemplate.type);
                }
                else
                {
                    send.skill_index = mSkillData.netData.skill_index;
                }

                Manager.Instance.socketManager.Send(12302, send);
                
                //进入使用冷却
                mUseButtonCd = true;

                // One-shot timer that ends the use cooldown after 1 s.
                TimerUtils.ins.AddTask(1.0F, () =>
                {
                    mUseButtonCd = false;
                }, 1);

                //记录下上一次操作的技能的ID
                LastEquipSkillId = mSkillData.netData.skill_id;
                //记录下上一次操作的技能的index
                LastEquipSkillIndex = send.skill_index;

                //卸下技能之后的回调
                if(!send.is_equip && GetOffCallback != null)
                {
                    // Runs only on unequip, right after the request is sent rather than after any
                    // reply.
                    GetOffCallback();
                }
            }
            else
            {
                GameUITools.ShowMsg("请先选择需要升级的装备", false);
            }
        };
        
    }

    /// <summary>
    /// Depends on list order: index 0 must be the SkillModel and index 1 the BagModel; a wrong type
    /// leaves the field null through the as cast.
    /// </summary>
    public void InjectOtherModelsSelf(List<Interface.Base.IModel> modelsI)
    {
        mModel = modelsI[0] as SkillModel;
        mBagModel = modelsI[1] as BagModel;
    }

    /// <summary>
    /// 刷新使用按钮状态
    /// </summary>
    void ActUseButton()
    {
        // Refreshes the obtained and open flags from server data; both the equip path and the
        // upgrade path read them.
        if (!mSkillData.netData.is_active)
        {
            mSkillNotActive = true;
        }
        else
        {
            mSkillNotActive = false;
        }

        if (!mSkillData.netData.is_open)
        {
            mSkillNotOpen = true;
        }
        else
        {
            mSkillNotOpen = false;
        }

        // Label and sprite name the action the button will perform: unequip when equipped, carry
        // otherwise.
        if (mSkillData.netData.is_equip)
        {
            mUseButtonLabel.text = "卸下";
            mUseSprite.spriteName = "panel_xiexia";
            // Resizes the sprite to the native size of the newly set sprite.
            mUseSprite.MakePixelPerfect();
        }
        else
        {
            mUseButtonLabel.text = "携带";
            mUseSprite.spriteName = "panel_xiedai";
            mUseSprite.MakePixelPerfect();
        }

        //技能格子数量(同类型)
        mModel.CaclulateEquipGrids(mSkillData.skillTemplate.type);
        // s is the number of free slots; for example, 4 grids with 4 equipped gives 0, so the
        // grids count as full.
        int s = mModel.GetGrids(mSkillData.skillTemplate.type) - mModel.GetEquipGrids(mSkillData.skillTemplate.type);
        if (s > 0) mSkillGridsFull = false;
        else mSkillGridsFull = true;

        // Grayed when equipping is impossible; full grids do not gray an equipped item, because it
        // can still be unequipped.
        if (mSkillNotActive || mSkillNotOpen || (mSkillGridsFull && !mSkillData.netData.is_equip))
        {
            GameUITools.SetGray(mUseButton.gameObject, true);
            texUseEffect.DestroyEffect();
        }
        else
        {
            GameUITools.SetGray(mUseButton.gameObject, false);
            // The highlight effect plays only when the button would equip.
            if (!mSkillData.netData.is_equip)
                texUseEffect.PlayEffect(11027, new UnityEngine.Vector3(0f, 0f, 0.71f));
            else
                texUseEffect.DestroyEffect();
        }
    }
	
    SkillPropInfo mSkillData;
    /// <summary>
    /// Refreshes labels, the use button, the material progress, the gold cost and the upgrade
    /// button from info, in that order.
    /// </summary>
    public void ActItem(SkillPropInfo info)
    {
        mSkillData = info;

        //有无网络数据
        bool isEmpty = (info == null || info.netData == null);
		
        // The icon is created on the first call; later calls only swap its IconID.
        if (mSkillIcon == null)
        {
            mSkillIcon = SkillIcon.CreateSkillIcon(info.netData.skill_id, info.skillTemplate.icon, 0,
                SkillIcon.StyleType.Normal, mIconHoder, 100, 101);
            mSkillIcon.name = "SkillIcon";
            mSkillIcon.SetLvVisible(false);
        }
        else
        {
            mSkillIcon.IconID = info.skillTemplate.icon;
        }

        mSkillNameLabel.text = mSkillData.skillDataTemplate.name;
        mSkillEnergyLabel.text = mSkillData.skillDataTemplate.act.ToString();
        mSkillColdLabel.text = mSkillData.skillDataTemplate.round_cd.ToString() + "回合";
        mSkillCostLabel.text = mSkillData.skillTemplate.desc;

        // Runs before the upgrade checks because the upgrade button's gray state below reads
        // mSkillNotOpen.
        ActUseButton();

        //容错
        if (mSkillData.skillUpgradeTemplate == null)
        {
            // Returning here leaves the upgrade requirement, the gold and material flags and the
            // upgrade button as they were set for the previous item.
            return;
        }

        //进度条更新
        string[,] getN = TemplateUtil.ParseFieldTo2DArray(mSkillData.skillUpgradeTemplate.need_item);
        // need_item is parsed into a 2D array whose first row holds the template id and the count;
        // Length counts every cell, so one row of two cells passes.
        if (getN != null && getN.Length> 1)
	    {
            mUpgradeNeedTemplate = int.Parse(getN[0, 0]);//升级所需道具模板id
            int needNums = int.Parse(getN[0, 1]);//升级所需道具个数
            int hasNums = mBagModel.GetNumByTID(mUpgradeNeedTemplate);//已拥有道具个数
            // Example: holding 3 of 5 needed gives a value of 0.6 and the label 3/5.
            mProcessBar.value = (float)hasNums / (float)needNums;
            mProcessLabel.text = hasNums + "/" + needNums;

            if (hasNums < needNums)
            {
                mHasEnoughCostItem = false;
            }
            else
            {
                mHasEnoughCostItem = true;
            }

            ItemTemplate itemTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(mUpgradeNeedTemplate);
            if (itemTemplate != null)
                IconUtils.LoadIcon(mProcessIcon, "Icon_Goods", itemTemplate.icon);

	    }else
	    {
            // With no requirement row, the item is treated as max level and as lacking material.
            mUpgradeNeedTemplate = 0;
            mHasEnoughCostItem = false;
	    }

        // The thumb is hidden once the held items cover the requirement.
        if (mProcessBar.value >= 1)
        {
             mThumb.gameObject.SetActive(false);
        }
        else mThumb.gameObject.SetActive(true);
	    //下一等级共需多少金币

        int nextSkilltemplateId = mSkillData.skillUpgradeTemplate.next_skill_id;
	    // A next_skill_id of 0 marks max level: the gold cost is hidden and the progress label
	    // shows max level instead of counts.
	    if(nextSkilltemplateId == 0)//已满级
        {
            mGoldBg.gameObject.SetActive(false);
            mProcessLabel.text= "已满级";
        }else
        {
            mGoldBg.gameObject.SetActive(true);
            //拥有的金币数量
            long hasGoldNum = SelfPlayer.inst[PlayerInfoType.Gold];
            // The cost text is the same in both branches; only its color and the gold flag differ,
            // red when gold is short.
            if (hasGoldNum < mSkillData.skillUpgradeTemplate.cost)
            {
                mGoldCostLabel.text = mSkillData.skillUpgradeTemplate.cost.ToString();
                mGoldCostLabel.color = new Color32(255, (byte)0, (byte)0, 255);

                mHasEnoughGold = false;
            }
            else
            {
                mGoldCostLabel.text = mSkillData.skillUpgradeTemplate.cost.ToString();
                mGoldCostLabel.color = new Color32(89, 109, 153, 255);

                mHasEnoughGold = true;
            }

            // Widens the background to fit the cost label plus margins of 30 and 20; for example,
            // a label width of 50 gives 100.
            mGoldBg.width = 30 + mGoldCostLabel.width + 20;
        }
        

        //更新升级按钮状态
        if (!mHasEnoughCostItem || !mHasEnoughGold || mSkillNotOpen || nextSkilltemplateId == 0)
        {
            // Upgrade is highlighted only with enough material and gold, the item unlocked and
            // below max level; whether the item is obtained is not checked here.
            GameUITools.SetGray(mUpgradeButton.gameObject, true);
            texUpgradeEffect.DestroyEffect();
            texProcessEffect.DestroyEffect();
        }
        else
        {
            GameUITools.SetGray(mUpgradeButton.gameObject, false);
            texUpgradeEffect.PlayEffect(11027, new UnityEngine.Vector3(0f, 0f, 0.71f));
            texProcessEffect.PlayEffect(11039, new UnityEngine.Vector3(0f, 0f, 0.12f));
        }
    }

    //装备/卸下 技能给SkillHeadPlayer用
    public void equipItem(GameObject go = null)
    {
        //是否开启
        if (mSkillData.skillTemplate.type == 1)
        {
            // Mirrors the use button's click handler step for step, so a change to one has to be
            // copied to the other.
            if (mSkillNotOpen)
            {
                GameUITools.ShowMsg("该技能尚未解锁", false);
                return;
            }

            if (mSkillNotActive)
            {
                GameUITools.ShowMsg("尚未获得该技能", false);
                return;
            }

            if (!mSkillData.netData.is_equip && mSkillGridsFull)
            {
                GameUITools.ShowMsg("技能格子已满", false);
                return;
            }
        }
        else
        {
            if (mSkillNotOpen)
            {
                GameUITools.ShowMsg("该道具尚未解锁", false);
                return;
            }

            if (mSkillNotActive)
            {
                GameUITools.ShowMsg("尚未获得该道具", false);
                return;
            }

            if (!mSkillData.netData.is_equip && mSkillGridsFull)
            {
                GameUITools.ShowMsg("道具格子已满", false);
                return;
            }
        }

        if (mSkillData != null && mModel != null && mSkillData.netData != null)
        {
            // The shared mUseButtonCd means this method and the button are throttled together.
            if (mUseButtonCd)
            {
                return;
            }

            cs_12302 send = new cs_12302();
            send.skill_id = mSkillData.netData.skill_id;
            send.is_equip = !mSkillData.netData.is_equip;

            //新增一个函数在装备的时候获取空格子的位置并返回
            if (send.is_equip)
            {
                // Equipping takes an empty slot of this type from the model; unequipping reuses
                // the current slot.
                send.skill_index = mModel.GetEquipEmptyIndex(mSkillData.skillTemplate.type);
            }
            else
            {
                send.skill_index = mSkillData.netData.skill_index;
            }

            Manager.Instance.socketManager.Send(12302, send);

            //进入使用冷却
            mUseButtonCd = true;

            TimerUtils.ins.AddTask(1.0F, () =>
            {
                mUseButtonCd = false;
            }, 1);

            //记录下上一次操作的技能的ID
            LastEquipSkillId = mSkillData.netData.skill_id;
            //记录下上一次操作的技能的index
            LastEquipSkillIndex = send.skill_index;

            //卸下技能之后的回调
            if (!send.is_equip && GetOffCallback != null)
            {
                // Runs only on unequip, right after the request is sent.
                GetOffCallback();
            }
        }
        else
        {
            GameUITools.ShowMsg("请先选择需要升级的装备", false);
        }
    }

}
