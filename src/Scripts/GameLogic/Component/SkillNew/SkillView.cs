/*
 * Drives a full-screen panel for browsing, selecting, equipping and unequipping either skills or
 * props, with mPanelType choosing which model list is shown. A circular list draws that list four
 * icons per row, the strength view on the right shows the selected entry, and a bottom strip shows
 * four equipment slots whose icons are kept in a dictionary keyed by zero-based slot.
 * InjectOtherModels receives the models, builds the view and subscribes to model events; each
 * later ToShow rebuilds and re-subscribes, while DoClose and Dispose unsubscribe. The selection
 * state (m_selectedItemIndex, m_curSkillIcon, m_curSkillPropInfo) is shared: list clicks, slot
 * clicks, panel switches and upgrade results write it, and row redraws read it back. One reused
 * sprite copy, driven by a position tween and an alpha tween, animates an icon flying into or out
 * of a slot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using pb;
using SystemOpenModule;
using Interface.Base;

public class SkillView : PopContainer
{

    /// <summary>
	/// skill lv up panel
    /// - strengthe skill
    /// </summary>	


    public enum SkillPanelType
    {
        /// <summary>
        /// The numeric values matter: skill is 1 and prop is 2, the same ints passed to
        /// UpdateSkillRp and cast from event data in OnPanelTypeUpdate and OnUpdateSkillRp.
        /// </summary>
        skill = 1,
        prop,

    }

    private SkillPanelType mPanelType = SkillPanelType.skill;

    #region attribute and initcs
    private SkillModel mModel;
    private BagModel mBagModel;
    private SystemOpenModel systemOpenModel;

    private UIButton mButtonClose;

    private CurrencyItemView mCurrencyDiamond;
    private CurrencyItemView mCurrencyGoldCoin;

    private SkillViewButtons mButtonPart;
    private SkillStrengthView mStrengthView;
    private SkillUpgradeSucessPanel mSkillUpgradeSucessPanel;

    private GameObject m_Bg1;
    private GameObject m_listItem;
    private CircleListView m_listView;
    /// <summary>
    /// Icons per list row; GetItemCount divides by it and OnUpdateItem multiplies by it to map a
    /// row index to list entries.
    /// </summary>
    private int COUNT_PER_LINE = 4;
    /// <summary>
    /// Flat index into SkillInfoList or PropInfoList, whichever mPanelType selects, not a row
    /// index; it is reset to 0 on a panel switch.
    /// </summary>
    private int m_selectedItemIndex = 0;
    private SkillIcon m_curSkillIcon = null;
    private SkillPropInfo m_curSkillPropInfo = null;
    /// <summary>
    /// Bottom-strip icons keyed by zero-based slot (0 to 3), while the server's skill_index is
    /// one-based, so lookups subtract 1. The skill and prop modes share these four icons and
    /// restyle them in place.
    /// </summary>
    private Dictionary<int, SkillIcon> m_equipedSkillIconDic = new Dictionary<int, SkillIcon>();
    private GameObject m_equipedIconHoder;
    private UILabel m_equiedFieldName;
    /// <summary>
    /// Floating copy of an icon used only for the fly-in and fly-out animations; it is created on
    /// first use and reused afterwards.
    /// </summary>
    private UISprite m_SpriteSkillIconCopy;
    private TweenPosition mTweenPosition;
    private TweenAlpha mTweenAlpah;

    private UIEffectDisplay texUseEffect;

    /// <summary>
    /// Event passed to Show, kept so ToShow can read the requested panel type from its data.
    /// </summary>
    private Interface.Base.IEvent mShowEvent = null;
    private void Awake()
    {

        IsToCloseWhenMapChange = true;

        // Currency display ,non local scale support
        mCurrencyDiamond = CurrencyItemView.Create(CurrencyType.Diamond, this.gameObject);
        // Positions are in this view's local space: diamonds at x 90 and gold at x 360, both at y
        // 278.
        mCurrencyDiamond.transform.localPosition = new Vector3(90, 278);

        mCurrencyGoldCoin = CurrencyItemView.Create(CurrencyType.GoldCoin, this.gameObject);
        mCurrencyGoldCoin.transform.localPosition = new Vector3(360, 278);

        mButtonClose = this.Find<UIButton>("buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;

        mStrengthView = NGUITools.AddMissingComponent<SkillStrengthView>(Find("ContentBg2"));
        mStrengthView.GetOffCallback = GetOffCurveWithStrengthButton;

        mButtonPart = NGUITools.AddMissingComponent<SkillViewButtons>(Find("tabButton"));
        mSkillUpgradeSucessPanel = Find<SkillUpgradeSucessPanel>("UpgradeSucessPanel");
        // Activating the success panel once and then deactivating it leaves it hidden until
        // OpenUpgradeSuccessPanel shows it.
        mSkillUpgradeSucessPanel.SetActive(true);
        mSkillUpgradeSucessPanel.SetActive(false);

        m_Bg1 = Find("ContentBg1");
        m_listItem = Find("ListItem");
        m_equipedIconHoder = Find("ContentBg3/iconHoder");
        m_equiedFieldName = Find<UILabel>("ContentBg3/name");
        texUseEffect = Find<UIEffectDisplay>("useSuccessEffect");

    }

    #endregion

    #region release skill advance succcess panel show

    /// <summary>
    /// Shows the success panel and passes it the skill id from before the upgrade.
    /// </summary>
    public void OpenUpgradeSuccessPanel(int oldSkill)
    {
        mSkillUpgradeSucessPanel.Show();
        mSkillUpgradeSucessPanel.ActItem(oldSkill);
    }
	#endregion
	
	#region curve icon

    /// <summary>
    /// Flies a copy of the selected list icon (m_curSkillIcon) to the slot the strength view
    /// reports in LastEquipSkillIndex (one-based, hence the -1). If that slot has no icon yet,
    /// nothing happens. m_curSkillIcon must be set, which OnUpdateItem or a click ensures.
    /// </summary>
    public void StartCurveEquipeIcon()
    {
        if (m_equipedSkillIconDic.ContainsKey(mStrengthView.LastEquipSkillIndex - 1))
        {
            if (m_equipedSkillIconDic[mStrengthView.LastEquipSkillIndex - 1] != null)
            {
                SkillIcon targetIcon = m_equipedSkillIconDic[mStrengthView.LastEquipSkillIndex - 1];

                if (m_SpriteSkillIconCopy == null)
                {
                    // The copy gets its own UIPanel two depths above this view so it draws over
                    // the list and the slot strip; later calls only swap the sprite and atlas.
                    m_SpriteSkillIconCopy = GameUITools.AddNewChild<UISprite>(gameObject, m_curSkillIcon.SkillIconGO);
                    UIPanel panel = NGUITools.AddMissingComponent<UIPanel>(m_SpriteSkillIconCopy.gameObject);
                    panel.depth = gameObject.GetComponent<UIPanel>().depth + 2;
                    mTweenPosition = NGUITools.AddMissingComponent<TweenPosition>(m_SpriteSkillIconCopy.gameObject);
                    mTweenAlpah = NGUITools.AddMissingComponent<TweenAlpha>(m_SpriteSkillIconCopy.gameObject);
                }
                else
                {
                    UISprite srcSprite = m_curSkillIcon.SkillIconGO.GetComponent<UISprite>();
                    m_SpriteSkillIconCopy.spriteName = srcSprite.spriteName;
                    m_SpriteSkillIconCopy.atlas = srcSprite.atlas;
                }

                m_SpriteSkillIconCopy.gameObject.SetActive(true);
                // Both ends are converted into this view's local space, so the copy can travel
                // between icons that sit under different parents.
                mTweenPosition.from = GameUITools.GetMoveToParentPosition(m_curSkillIcon.SkillIconGO, this.gameObject);
                m_SpriteSkillIconCopy.transform.localPosition = mTweenPosition.from;
                mTweenPosition.to = GameUITools.GetMoveToParentPosition(targetIcon.SkillIconGO, this.gameObject);

                mTweenPosition.duration = 0.65f;
                mTweenPosition.SetStartToCurrentValue();
                mTweenPosition.ResetToBeginning();
                mTweenPosition.method = UITweener.Method.EaseInOut;
                // The tweens are shared between every flight, so finish callbacks from an earlier
                // flight are cleared before a new one is added.
                mTweenPosition.onFinished.Clear();

                // Partway through the 0.65 second move, the effect is placed at the target slot on
                // a panel three depths above the view, which puts it above the flying copy.
                TimerUtils.ins.AddTask(0.4f, () =>
                {
                    if (texUseEffect == null)
                        return;

                    UIPanel uip = NGUITools.AddMissingComponent<UIPanel>(texUseEffect.gameObject);
                    uip.depth = gameObject.GetComponent<UIPanel>().depth + 3;
                    texUseEffect.transform.localPosition = mTweenPosition.to;
                    texUseEffect.PlayEffect(11037, new Vector3(0f,0f,0.4f));
                }, 1);

                mTweenPosition.AddOnFinished(() =>
                {
                    m_SpriteSkillIconCopy.gameObject.SetActive(false);
                });

                mTweenPosition.PlayForward();
                // Starts the fade together with the move; the copy is hidden when the position
                // tween finishes.
                PlayAlpahEaseOutEffect();
            }
        }
    }

    /// <summary>
    /// Fades the copy from fully opaque to invisible over the alpha tween's duration. It also
    /// switches the position tween's curve to EaseOut, replacing the EaseInOut set by both callers
    /// just before.
    /// </summary>
    void PlayAlpahEaseOutEffect()
    {
        m_SpriteSkillIconCopy.alpha = 1;
        mTweenAlpah.from = 1;
        mTweenAlpah.to = 0;
        mTweenAlpah.SetStartToCurrentValue();
        mTweenAlpah.ResetToBeginning();

        mTweenPosition.method = UITweener.Method.EaseOut;
        mTweenAlpah.PlayForward();
    }

    /// <summary>
    /// Callback given to the strength view in Awake: flies the icon in slot LastEquipSkillIndex out
    /// of the strip. Nothing happens if that slot has no icon.
    /// </summary>
    void GetOffCurveWithStrengthButton()
    {
        if (m_equipedSkillIconDic.ContainsKey(mStrengthView.LastEquipSkillIndex - 1))
        {
            if (m_equipedSkillIconDic[mStrengthView.LastEquipSkillIndex - 1] != null)
            {
                SkillIcon targetIcon = m_equipedSkillIconDic[mStrengthView.LastEquipSkillIndex - 1];
                StartGetOffCurve(targetIcon);
            }
        }
    }

    /// <summary>
    /// Same animation as StartCurveEquipeIcon, but it starts at the given slot icon and ends at the
    /// fixed point (-139, 42) in this view's space. It runs straight after the unequip request is
    /// sent, without waiting for a reply.
    /// </summary>
    public void StartGetOffCurve(SkillIcon sourceIcon)
    {
        if (m_SpriteSkillIconCopy == null)
        {
            m_SpriteSkillIconCopy = GameUITools.AddNewChild<UISprite>(gameObject, sourceIcon.SkillIconGO);
            UIPanel panel = NGUITools.AddMissingComponent<UIPanel>(m_SpriteSkillIconCopy.gameObject);
            panel.depth = gameObject.GetComponent<UIPanel>().depth + 2;
            mTweenPosition = NGUITools.AddMissingComponent<TweenPosition>(m_SpriteSkillIconCopy.gameObject);
            mTweenAlpah = NGUITools.AddMissingComponent<TweenAlpha>(m_SpriteSkillIconCopy.gameObject);
        }
        else
        {
            UISprite srcSprite = sourceIcon.SkillIconGO.GetComponent<UISprite>();
            m_SpriteSkillIconCopy.spriteName = srcSprite.spriteName;
            m_SpriteSkillIconCopy.atlas = srcSprite.atlas;
        }

        m_SpriteSkillIconCopy.gameObject.SetActive(true);
        mTweenPosition.from = GameUITools.GetMoveToParentPosition(sourceIcon.SkillIconGO, this.gameObject);
        m_SpriteSkillIconCopy.transform.localPosition = mTweenPosition.from;
        mTweenPosition.to = new Vector2(-139, 42);
        mTweenPosition.duration = 0.65f;
        mTweenPosition.SetStartToCurrentValue();
        mTweenPosition.ResetToBeginning();
        mTweenPosition.method = UITweener.Method.EaseInOut;
        mTweenPosition.onFinished.Clear();
        mTweenPosition.AddOnFinished(() =>
        {
            m_SpriteSkillIconCopy.gameObject.SetActive(false);
        });
        mTweenPosition.PlayForward();
        PlayAlpahEaseOutEffect();

    }
    #endregion

    /// <summary>
    /// On later calls it only clears and rebuilds, so rows are re-queried through GetItemCount and
    /// OnUpdateItem for the current mPanelType. The first call creates a vertical list of 480x115
    /// rows in a 480x365 viewport, one panel depth above the view.
    /// </summary>
    private void InitListView()
    {
        if (m_listView != null)
        {
            m_listView.Clear();
            m_listView.Rebuild();
            return;
        }

        CircleListViewDelegate listDelegate = new CircleListViewDelegate();
        listDelegate.cellWidth = 480;
        listDelegate.cellHeight = 115;
        listDelegate.width = 480;
        listDelegate.height = 365;
        listDelegate.movement = UIScrollView.Movement.Vertical;
        listDelegate.getItemCount = GetItemCount;
        listDelegate.getOriginalItem = () => { return m_listItem.gameObject; };
        listDelegate.onUpdateItem = OnUpdateItem;

        m_listView = CircleListView.Create(m_Bg1, listDelegate);
        m_listView.gameObject.transform.localPosition = new Vector3(0, -3);

        m_listView.SetScrollViewDepth(gameObject.GetComponent<UIPanel>().depth + 1);
    }

    /// <summary>
    /// Number of rows, rounding up: 10 skills give ceil(10 / 4) = 3 rows, and an empty list gives
    /// 0. A null list also counts as 0 rows.
    /// </summary>
    private int GetItemCount()
    {
        if (mPanelType == SkillPanelType.skill)
        {
            if (mModel.SkillInfoList == null)
                return 0;
            return (int)Math.Ceiling((double)mModel.SkillInfoList.Count / (double)COUNT_PER_LINE);
        }
        else
        {
            if (mModel.PropInfoList == null)
                return 0;
            return (int)Math.Ceiling((double)mModel.PropInfoList.Count / (double)COUNT_PER_LINE);
        }
    }

    /// <summary>
    /// Fills one row: row 2 covers entries 8 to 11, and with 10 entries the loop stops at 10 and
    /// leaves two positions untouched. Icons sit at x = -175 + 116 * column, giving -175, -59, 57
    /// and 173.
    /// </summary>
    private void OnUpdateItem(GameObject go, int index)
    {
        int startIndex = index * COUNT_PER_LINE;
        for (int i = startIndex; i < startIndex + 4; ++i)
        {
            int iconIndex = i - startIndex;
            SkillPropInfo info = null;
            if (mPanelType == SkillPanelType.skill)
            {
                if (i >= mModel.SkillInfoList.Count)
                {
                    break;
                }
                info = mModel.SkillInfoList[i];
            }
            else
            {
                if (i >= mModel.PropInfoList.Count)
                {
                    break;
                }
                info = mModel.PropInfoList[i];
            }


            SkillIcon.StyleType icontype = SkillIcon.StyleType.Normal;
            // Open but not active shows as Lock, not open shows as SkillNotOpen, and anything else
            // is Normal.
            if (info.netData.is_open && !info.netData.is_active)
                icontype = SkillIcon.StyleType.Lock;
            else if (!info.netData.is_open)
                icontype = SkillIcon.StyleType.SkillNotOpen;

            string iconName = "SkillIcon" + info.netData.skill_id;
            // Icons are found by name inside the row, so a redraw reuses them. Listeners, the drag
            // component and the level text are set only when an icon is first created.
            SkillIcon icon = GameUITools.FindChild<SkillIcon>(go, iconName);
            if (icon == null)
            {
                icon = SkillIcon.CreateSkillIcon(info.netData.skill_id, info.skillTemplate.icon, i, icontype, go);
                icon.name = iconName;
                NGUITools.AddMissingComponent<UIDragScrollView>(icon.gameObject);
                icon.AddClickEventListener(OnclickSkillIcon);
                icon.AddDoubleClickEventListener(OnDoubleClickSkillIcon);
                if (icontype == SkillIcon.StyleType.Normal)
                    icon.SetLvText(info.skillDataTemplate.level + "级");

                UIButtonScaleCustom buttonScale = NGUITools.AddMissingComponent<UIButtonScaleCustom>(icon.gameObject);
                buttonScale.enabled = true;
            }
            icon.transform.localPosition = new Vector3(-175 + 116 * iconIndex, 9);
            // Index holds the flat list position, which the click handlers turn back into
            // m_selectedItemIndex.
            icon.Index = i;
            // A template of type 1 takes its upgrade arrow from SkillUpgradeList; every other type
            // uses PropUpgradeList.
            if (info.skillTemplate.type == 1)
                icon.UpdateArrowState(mModel.SkillUpgradeList.Contains(info.netData.skill_id));
            else
                icon.UpdateArrowState(mModel.PropUpgradeList.Contains(info.netData.skill_id));

            if (icontype == SkillIcon.StyleType.SkillNotOpen)
            {
                // Locked entries show a red label instead of the level: "unlocks at level N" when
                // not open, "not yet obtained" when open but not active.
                icon.SetRedOpenLvText(info.skillTemplate.open_level + "级解锁");
            }
            else if (icontype == SkillIcon.StyleType.Lock)
            {
                icon.SetRedOpenLvText("尚未获得");
            }

            icon.SetEquiped(info.netData.is_equip);

            // The selected entry is re-resolved on every redraw, so m_curSkillIcon and
            // m_curSkillPropInfo follow the rebuilt icon objects.
            if (m_selectedItemIndex == i)
            {
                icon.SetSelected(true);
                m_curSkillIcon = icon;
                m_curSkillPropInfo = info;
            }
            else
                icon.SetSelected(false);
        }
        // The row object gets the scale component disabled, so only the icons inside it react to
        // presses.
        UIButtonScaleCustom buttonScale2 = NGUITools.AddMissingComponent<UIButtonScaleCustom>(go);
        buttonScale2.enabled = false;
    }

    /// <summary>
    /// Moves the selection highlight to the clicked list icon and sends its entry to the strength
    /// view. If the icon's Index is past the current list, the highlight still moves but the info
    /// and the strength view keep their old values.
    /// </summary>
    private void OnclickSkillIcon(GameObject go)
    {
        if (go == null)
        {
            //不会执行
            return;
        }
        SkillIcon iconScript = go.GetComponent<SkillIcon>();
        if (iconScript == null)
        {
            return;
        }
        if (m_curSkillIcon != null)
            m_curSkillIcon.SetSelected(false);
        iconScript.SetSelected(true);
        m_curSkillIcon = iconScript;

        m_selectedItemIndex = iconScript.Index;
        SkillPropInfo info = null;
        if (mPanelType == SkillPanelType.skill)
        {
            if (m_selectedItemIndex >= mModel.SkillInfoList.Count)
                return;
            info = mModel.SkillInfoList[m_selectedItemIndex];
        }
        else
        {
            if (m_selectedItemIndex >= mModel.PropInfoList.Count)
                return;
            info = mModel.PropInfoList[m_selectedItemIndex];
        }
        m_curSkillPropInfo = info;

        if (mStrengthView != null)
            mStrengthView.ActItem(info);
    }




    /// <summary>
    /// Sets a nearly transparent cover before the base show. While showing, it applies any panel
    /// type passed with Show, rebuilds the view and refreshes both red-point tabs (1 for skills, 2
    /// for props). When hidden, it only drops the listeners.
    /// </summary>
    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();


        if (isShowing)
        {
            if (mShowEvent != null)
            {
                object[] data = mShowEvent.eventData as object[];
                if (data != null && data.Length > 0)
                {
                    mPanelType = (SkillPanelType)data[0];
                }
            }
            
            DoShow();
            // Removing before adding keeps one registration per event, since InjectOtherModels has
            // already called ListenEvent.
            UnListenEvent();
            ListenEvent();
            mButtonPart.UpdateSkillRp(systemOpenModel, 1);
            mButtonPart.UpdateSkillRp(systemOpenModel, 2);
        }
        else
            DoClose();
    }

    public void Show(bool isShow = true,IEvent e = null)
    {
        // Stored before base.Show so the event is in place when ToShow reads it.
        mShowEvent = e;
        base.Show(isShow);
    }

    /// <summary>
    /// The order here fixes the order of modelsI in InjectOtherModels: skill, bag, then
    /// system-open.
    /// </summary>
    public override int[] OtherModelId { get { return new int[] { (int)ModelList.Skill, (int)ModelList.Bag, (int)ModelList.SystemOpen }; } }
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        // Indexes follow OtherModelId, so reordering that array means reordering these casts.
        mModel = modelsI[0] as SkillModel;
        mBagModel = modelsI[1] as BagModel;
        systemOpenModel = modelsI[2] as SystemOpenModel;

        if (mButtonPart != null)
            mButtonPart.InjectOtherModels(modelsI);

        if (mStrengthView != null)
            mStrengthView.InjectOtherModelsSelf(modelsI);

        // First build of the view; mModel has been null up to this point, so DoShow has returned
        // early on any earlier call.
        DoShow();

        ListenEvent();
        mButtonPart.UpdateSkillRp(systemOpenModel, 1);
        mButtonPart.UpdateSkillRp(systemOpenModel, 2);
    }


    /// <summary>
    /// Unsubscribes before the currency views are removed and before the base class tears the view
    /// down.
    /// </summary>
    public override void Dispose()
    {
        UnListenEvent();
        // Currency display ,non local scale support
        if (mCurrencyDiamond != null)
        {
            mCurrencyDiamond.Remove();
            mCurrencyDiamond = null;
        }
        if (mCurrencyGoldCoin != null)
        {
            mCurrencyGoldCoin.Remove();
            mCurrencyGoldCoin = null;
        }
        base.Dispose();
    }

    /// <summary>
    /// Both listeners are removed under the mModel check alone, which relies on systemOpenModel
    /// being injected together with it.
    /// </summary>
    private void UnListenEvent()
    {
        if (mModel != null)
        {
            mModel.RemoveEventListener("EVENT_SMITHY_SELECT_PANEL", OnPanelTypeUpdate);

            systemOpenModel.RemoveEventListener("EVENT_UPDATE_SKILL_STATE", OnUpdateSkillRp);
        }
    }


    public void ListenEvent()
    {
        if (mModel != null)
        {
            mModel.AddEventListener("EVENT_SMITHY_SELECT_PANEL", OnPanelTypeUpdate);

            systemOpenModel.AddEventListener("EVENT_UPDATE_SKILL_STATE", OnUpdateSkillRp);
        }
    }


    /// <summary>
    /// The event data is the panel type as an int (1 or 2), and only that tab's red point is
    /// refreshed.
    /// </summary>
    private void OnUpdateSkillRp(IEvent e)
    {
        if (mButtonPart != null)
        {
            int panelType = (int)e.eventData;
            mButtonPart.UpdateSkillRp(systemOpenModel, panelType);
        }
    }

    protected override bool fullScreen { get { return true; } }

    /// <summary>
    /// Does nothing until the models have been injected. Otherwise it rebuilds the list, the tab
    /// buttons, and the right panel with the slot strip, in that order.
    /// </summary>
    public void DoShow(bool isUpdateItemPanel = true)
    {
        if (mModel == null)
            return;
        InitListView();
        UpdateButtons();
        UpdateRightPanel();

    }
    private void OnclickIcon(ItemIcon itemIcon)
    {
        UpdateRightPanel();
    }


    private void DoClose()
    {
        UnListenEvent();
    }

    /// <summary>
    /// If BlankSkillEquipGrids and BlankPropEquipGrids are both 0, the user must first confirm "are
    /// you sure you want to equip no skills or props?". Otherwise the close event is dispatched at
    /// once. This view only raises EVENT_CLOSE_SKILL_VIEW and does not close itself.
    /// </summary>
    private void OnButtonClose(GameObject go = null)
    {
        if (mModel.BlankSkillEquipGrids == 0 && mModel.BlankPropEquipGrids == 0)
        {
            PopupConfirmView.instance.ShowMsg("你确定不装备任何技能和道具？", "", delegate()
            {
                if (mModel != null)
                {
                    mModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_SKILL_VIEW"));
                }
            },
            null,
            true, 9);
        }
        else if (mModel != null)
            mModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_SKILL_VIEW"));
    }


    /// <summary>
    /// Expects the event data to be a SkillPanelType. Switching to props is refused while the prop
    /// system is closed, which leaves the current panel unchanged. An accepted switch drops the
    /// selection back to the first entry before rebuilding.
    /// </summary>
    private void OnPanelTypeUpdate(IEvent e = null)
    {

        {
            SkillPanelType panelType = (SkillPanelType)e.eventData;
            if (panelType == SkillPanelType.prop && !SystemOpenModel.IsSystemOpenedWithTip(SystemOpenID.Prop))
            {
                return ;
            }
            mPanelType = panelType;
            m_selectedItemIndex = 0;
            if (m_curSkillIcon != null)
                m_curSkillIcon.SetSelected(false);
            m_curSkillIcon = null;
            DoShow();
        }
    }


    /// <summary>
    /// After a skill upgrade, the selection is moved to next_skill_id so the highlight follows the
    /// upgraded entry. Otherwise the current icon's own skill id is looked up again, since its
    /// position may have changed. Needs m_listView, so InitListView must have run first.
    /// </summary>
    public void UpdateUpgradeResult(bool isUpgradeSkill = true)
    {
        if (m_curSkillIcon != null)
        {
            m_curSkillIcon.SetSelected(false);
            if (isUpgradeSkill)
            {
                m_selectedItemIndex = mModel.GetIndexBySkill((int)mPanelType, m_curSkillPropInfo.skillUpgradeTemplate.next_skill_id);
            }
            else
                m_selectedItemIndex = mModel.GetIndexBySkill((int)mPanelType, m_curSkillIcon.ThisSkillID);
        }
        m_listView.Clear();
        m_listView.Rebuild();
        UpdateRightPanel();
    }

    private void UpdateButtons()
    {
        if (mButtonPart != null)
            mButtonPart.UpdatePanelType(mPanelType);
    }

    /// <summary>
    /// The strength view is toggled off and back on before it gets the selected entry. If the index
    /// is beyond the list or the list is null, it returns before the slot strip is refreshed.
    /// </summary>
    private void UpdateRightPanel(IEvent e = null)
    {

        if (mStrengthView != null )
            mStrengthView.SetActive(false);
        if (mStrengthView != null )
            mStrengthView.SetActive(true);
        SkillPropInfo info = null;

        if (mPanelType == SkillPanelType.skill)
        {
            if (mModel.SkillInfoList == null || m_selectedItemIndex >= mModel.SkillInfoList.Count)
                return;
            info = mModel.SkillInfoList[m_selectedItemIndex];
        }
        else
        {
            if (mModel.PropInfoList == null || m_selectedItemIndex >= mModel.PropInfoList.Count)
                return;
            info = mModel.PropInfoList[m_selectedItemIndex];
        }


        if (mStrengthView != null )
            mStrengthView.ActItem(info);
        UpdateEquipedSkills();
    }

    /// <summary>
    /// Lays out the four bottom slots in three passes: equipped entries go at their server slot,
    /// open empty slots show an Add icon, and slots from the open count up to 4 show their unlock
    /// level. Each pass reuses the icon already stored for that slot and restyles it, or creates
    /// one. Positions are x = 20 + slot * 105, so slot 0 sits at 20 and slot 3 at 335.
    /// </summary>
    private void UpdateEquipedSkills()
    {
        if (mPanelType == SkillPanelType.skill)
        {
            m_equiedFieldName.text = "已携带的技能";
            List<int> equipedSkillIndexList = new List<int>();
            for (int i = 0; i < mModel.SkillInfoList.Count; ++i)
            {
                SkillPropInfo info = mModel.SkillInfoList[i];
                if (info.netData.is_equip)
                {
                    SkillIcon icon = null;
                    if (m_equipedSkillIconDic.ContainsKey(info.netData.skill_index - 1) && m_equipedSkillIconDic[info.netData.skill_index - 1] != null)
                    {
                        icon = m_equipedSkillIconDic[info.netData.skill_index - 1];
                        icon.IconID = info.skillTemplate.icon;
                        icon.ThisSkillID = info.netData.skill_id;
                        icon.SetStyle(SkillIcon.StyleType.Normal);
                    }
                    else
                    {
                        // New equipped icons are created with index 0; the slot index is assigned
                        // a few lines below.
                        icon = SkillIcon.CreateSkillIcon(info.netData.skill_id, info.skillTemplate.icon, 0, SkillIcon.StyleType.Normal, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(info.netData.skill_index - 1, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                        icon.AddDoubleClickEventListener(OnDoubleClickBottomSkillIcon);
                    }

                    icon.SetLvVisible(true);
                    icon.SetLvText(info.skillDataTemplate.level + "级");
                    icon.Index = info.netData.skill_index - 1;
                    string iconName = "SkillIcon" + info.netData.skill_id;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + (info.netData.skill_index - 1) * 105, 21);
                    equipedSkillIndexList.Add(info.netData.skill_index);
                }

            }

            // 空位

            int notEquipedGridCount = mModel.BlankSkillGrids - equipedSkillIndexList.Count;

            if (notEquipedGridCount > 0)
            {
                // BlankSkillGrids is used here as the number of open slots. Example: 3 open with
                // slots 1 and 3 equipped gives one empty slot, zero-based 1, and slot 3 is left
                // for the not-opened pass.
                for (int i = 0; i < mModel.BlankSkillGrids; ++i)
                {
                    if (equipedSkillIndexList.Contains(i + 1))
                        continue;

                    SkillIcon icon = null;
                    if (m_equipedSkillIconDic.ContainsKey(i) && m_equipedSkillIconDic[i] != null)
                    {
                        icon = m_equipedSkillIconDic[i];
                        icon.SetStyle(SkillIcon.StyleType.Add);
                    }
                    else
                    {
                        icon = SkillIcon.CreateSkillIcon(SkillIcon.StyleType.Add, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(i, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                        icon.AddDoubleClickEventListener(OnDoubleClickBottomSkillIcon);
                    }

                    string iconName = "SkillIcon" + i;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + i * 105, 21);
                    icon.Index = i;

                    icon.SetEmptyGripRedPointShow(mModel.HasSkillEquipe);
                }
            }
            // 未开启的格子
            int notOpenedGridCount = 4 - mModel.BlankSkillGrids;
            if (notOpenedGridCount > 0)
            {
                // Unlock levels come from templates keyed "1_" plus the one-based slot; a missing
                // template stops the pass, and the remaining slots keep whatever icon they had.
                for (int i = mModel.BlankSkillGrids; i < 4; ++i)
                {
                    SkillSlotTemplate temp = TemplateManager.inst.GetTemplate<SkillSlotTemplate>("1_" + (i + 1).ToString());
                    if (temp == null)
                    {
                        break;
                    }

                    SkillIcon icon = null;
                    if (m_equipedSkillIconDic.ContainsKey(i) && m_equipedSkillIconDic[i] != null)
                    {
                        icon = m_equipedSkillIconDic[i];
                        icon.SetStyle(SkillIcon.StyleType.GridNotOpen);
                        icon.SetOpenLvText(temp.need_level + "级\n开启");
                    }
                    else
                    {
                        icon = SkillIcon.CreateSkillIconOpenlev(SkillIcon.StyleType.GridNotOpen, temp.need_level, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(i, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                        icon.AddDoubleClickEventListener(OnDoubleClickBottomSkillIcon);
                    }

                    string iconName = "SkillIcon" + i;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + i * 105, 21);
                    icon.Index = i;
                }
            }
        }
        else
        {
            // Same layout as the skill branch, using prop data and "2_" template keys. Slot icons
            // first created in this branch get only the click listener.
            m_equiedFieldName.text = "已携带的道具";
            List<int> equipedSkillIndexList = new List<int>();
            for (int i = 0; i < mModel.PropInfoList.Count; ++i)
            {
                SkillPropInfo info = mModel.PropInfoList[i];
                if (info.netData.is_equip)
                {
                    SkillIcon icon = null;
                    if (m_equipedSkillIconDic.ContainsKey(info.netData.skill_index - 1) && m_equipedSkillIconDic[info.netData.skill_index - 1] != null)
                    {
                        icon = m_equipedSkillIconDic[info.netData.skill_index - 1];
                        icon.IconID = info.skillTemplate.icon;
                        icon.ThisSkillID = info.netData.skill_id;
                        icon.SetStyle(SkillIcon.StyleType.Normal);
                    }
                    else
                    {
                        icon = SkillIcon.CreateSkillIcon(info.netData.skill_id, info.skillTemplate.icon, 0, SkillIcon.StyleType.Normal, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(info.netData.skill_index - 1, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                    }

                    icon.SetLvVisible(true);
                    icon.SetLvText(info.skillDataTemplate.level + "级");
                    string iconName = "SkillIcon" + info.netData.skill_id;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + (info.netData.skill_index - 1) * 105, 21);
                    equipedSkillIndexList.Add(info.netData.skill_index);
                    icon.Index = info.netData.skill_index - 1;
                }

            }

            // 空位

            int notEquipedGridCount = mModel.BlankPropGrids - equipedSkillIndexList.Count;

            if (notEquipedGridCount > 0)
            {
                for (int i = 0; i < mModel.BlankPropGrids; ++i)
                {
                    if (equipedSkillIndexList.Contains(i + 1))
                        continue;

                    SkillIcon icon = null;

                    if (m_equipedSkillIconDic.ContainsKey(i) && m_equipedSkillIconDic[i] != null)
                    {
                        icon = m_equipedSkillIconDic[i];
                        icon.SetStyle(SkillIcon.StyleType.Add);
                    }
                    else
                    {
                        icon = SkillIcon.CreateSkillIcon(SkillIcon.StyleType.Add, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(i, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                    }

                    string iconName = "SkillIcon" + i;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + i * 105, 21);
                    icon.Index = i;
                    icon.SetEmptyGripRedPointShow(mModel.HasPropEquipe);
                }
            }
            // 未开启的格子
            int notOpenedGridCount = 4 - mModel.BlankPropGrids;
            if (notOpenedGridCount > 0)
            {
                for (int i = mModel.BlankPropGrids; i < 4; ++i)
                {
                    SkillSlotTemplate temp = TemplateManager.inst.GetTemplate<SkillSlotTemplate>("2_" + (i + 1).ToString());
                    if (temp == null)
                    {
                        break;
                    }

                    SkillIcon icon = null;
                    if (m_equipedSkillIconDic.ContainsKey(i) && m_equipedSkillIconDic[i] != null)
                    {
                        icon = m_equipedSkillIconDic[i];
                        icon.SetStyle(SkillIcon.StyleType.GridNotOpen);
                        icon.SetOpenLvText(temp.need_level + "级\n开启");
                    }
                    else
                    {
                        icon = SkillIcon.CreateSkillIconOpenlev(SkillIcon.StyleType.GridNotOpen, temp.need_level, m_equipedIconHoder);
                        m_equipedSkillIconDic.Add(i, icon);
                        icon.AddClickEventListener(OnclickBottomSkillIcon);
                    }

                    string iconName = "SkillIcon" + i;
                    icon.name = iconName;
                    icon.transform.localPosition = new Vector2(20 + i * 105, 21);
                    icon.Index = i;
                }
            }
        }
    }

    /// <summary>
    /// A click on an equipped slot selects that entry in the upper list; a click on an empty Add
    /// slot tells the user to pick a skill or prop above to carry. Clicks on unopened slots do
    /// nothing.
    /// </summary>
    private void OnclickBottomSkillIcon(GameObject go)
    {
        if (go == null)
        {
            //不会执行
            return;
        }
        SkillIcon iconScript = go.GetComponent<SkillIcon>();
        if (iconScript == null)
        {
            return;
        }
        if (iconScript.Style == SkillIcon.StyleType.Normal)
        {
            focusSkill(iconScript.Index);
        }
        if (iconScript.Style == SkillIcon.StyleType.Add)
        {
            GameUITools.ShowMsg("选择上面的技能、道具进行携带",false);
        }
    }


    /// <summary>
    /// A double-click on an equipped slot sends an unequip request with the one-based slot number
    /// and starts the fly-out animation at once.
    /// </summary>
    private void OnDoubleClickBottomSkillIcon(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        SkillIcon iconScript = go.GetComponent<SkillIcon>();
        if (iconScript == null)
        {
            return;
        }
        if (iconScript.Style == SkillIcon.StyleType.Normal)
        {
            cs_12302 msgBody = new cs_12302();
            msgBody.skill_id = iconScript.ThisSkillID;
            msgBody.skill_index = iconScript.Index + 1;
            msgBody.is_equip = false;
            Manager.Instance.socketManager.Send((int)ProtoID.CS_12302_UNEQUIP_SKILL, msgBody);
            StartGetOffCurve(iconScript);
        }
    }

    /// <summary>
    /// skillIndex is a zero-based slot key. The slot's skill id is matched to an icon in the upper
    /// list, and that icon's flat Index becomes the selection. If no list icon carries that id, the
    /// selection is left as it was.
    /// </summary>
    private void focusSkill(int skillIndex)
    {
        if (!m_equipedSkillIconDic.ContainsKey(skillIndex))
            return;

        SkillIcon equipIcon = m_equipedSkillIconDic[skillIndex];
        SkillIcon iconScript = getSkillIconInGrid(equipIcon.ThisSkillID);
        if (iconScript == null)
        {
            //不会执行
            return;
        }
        if (m_curSkillIcon != null)
            m_curSkillIcon.SetSelected(false);
        iconScript.SetSelected(true);
        m_curSkillIcon = iconScript;

        m_selectedItemIndex = iconScript.Index;
        SkillPropInfo info = null;
        if (mPanelType == SkillPanelType.skill)
        {
            if (m_selectedItemIndex >= mModel.SkillInfoList.Count)
                return;
            info = mModel.SkillInfoList[m_selectedItemIndex];
        }
        else
        {
            if (m_selectedItemIndex >= mModel.PropInfoList.Count)
                return;
            info = mModel.PropInfoList[m_selectedItemIndex];
        }
        m_curSkillPropInfo = info;

        if (mStrengthView != null )
            mStrengthView.ActItem(info);
    }

    private GameObject grid = null;
    /// <summary>
    /// Searches each row object under the list grid, then each child of those rows, for an icon
    /// whose ThisSkillID matches. Only rows currently built under the grid are searched, and the
    /// method returns null if nothing matches. AddMissingComponent adds a SkillIcon to any child
    /// that lacks one before comparing.
    /// </summary>
    private SkillIcon getSkillIconInGrid(int skill_Id)
    {
        if (grid == null)
            grid = Find("ContentBg1/scrollView/Scroll View/Grid");
        int allcount = grid.transform.childCount;
        for (int i = 0; i < allcount; ++i)
        {
            GameObject go = grid.transform.GetChild(i).gameObject;

            int icoucount = go.transform.childCount;

            for (int j = 0; j < icoucount; ++j)
            {
                SkillIcon iconScript = NGUITools.AddMissingComponent<SkillIcon>(go.transform.GetChild(j).gameObject);
                if (iconScript.ThisSkillID == skill_Id)
                    return iconScript;
            }


        }

        return null;
    }

    #region 双击装备

    /// <summary>
    /// Shows an "already equipped" message for an equipped icon. Otherwise it calls the strength
    /// view's equipItem with null and does not pass this icon.
    /// </summary>
    private void OnDoubleClickSkillIcon(GameObject go)
    {
        SkillIcon curicon = NGUITools.AddMissingComponent<SkillIcon>(go);
        if (curicon.isEquip())
        {
            GameUITools.ShowMsg("已装备该技能",false);
            return;
        }
        else
        {
            mStrengthView.equipItem(null);
        }
    }
    #endregion
}
