/*
 * Builds and maintains an NGUI item slot: a prefab copy whose child sprites and labels are found
 * by name in Awake and hidden until used. Create makes a copy of the shared "ItemIcon" object
 * under a parent, then feeds it either a template id or an ItemData. The itemData and templateId
 * setters funnel into the two UpdateShowItemData overloads, which refresh the labels, the equipped
 * mark, the icon sprite and the upgrade arrow. showCompMask filters what that refresh may show,
 * and every child's depth is stacked from one origin so overlays draw above the icon. Clicks reach
 * the icon through a BoxCollider and go to a caller callback or the shared detail panel.
 */
using UnityEngine;
using Interface.Base;

/// <summary>
/// 物品图标
/// </summary>
public class ItemIcon : UIContainer
{
    /// <summary>
    /// Base depth for the root widget; ResetGoodsIconDepth stacks the children above it, up to
    /// DEFAULT_DEPTH + 9.
    /// </summary>
    public const int DEFAULT_DEPTH = 100;
    private const string frameCommonRes = "panel-touxiangkuang";    // 伙伴头像框
    private const string frameCommonBagRes = "panel-wupinkuang";    // 道具框（背包使用)
    /// <summary>
    /// 图标组件显示标记
    /// 可通过 showCompMask 设置
    /// </summary>
    public enum ShowCompMaskType
    {
        /// <summary>
        /// Bit flags tested by CheckShowMask against showCompMask; a bit set in showCompMask hides
        /// that component during an item data refresh.
        /// </summary>
        icon = 0x01,
        num = 0x02,
        stage = 0x04,
        strength = 0x08,
        selected = 0x10,
        equiped = 0x20
    }
    /// <summary>
    /// 图标库
    /// </summary>
    protected UISprite mSpriteBg = null;
    protected UISprite mSpriteBinding = null;
    protected UISprite mSpriteFrame = null;
    protected UISprite mSpriteSelected = null;
    protected UISprite mSpriteAvailable = null;
    protected UISprite mSpriteEquiped = null;
    protected UISprite mSpriteArrow = null;
    protected UIEffectDisplay mArrowEffect = null;
    protected UISprite mSpriteIcon;
    protected UILabel mLabelNum = null;
    protected UILabel mLabelStage = null;
    protected UILabel mLabelStrength = null;
    protected UIWidget mWidget = null;

    /// <summary>
    /// Origin passed to Create; ResetGoodsIconDepth derives each child's depth from it.
    /// </summary>
    protected int mDepthOrigin = DEFAULT_DEPTH;
    /// <summary>
    /// Kept alongside mItemData so the icon can be reloaded, for example after the scene loads,
    /// even when no item data is set.
    /// </summary>
    protected int mTemplateId = 0;

    protected ItemData mItemData = null;
    public ItemData itemData
    {
        get
        {
            return mItemData;
        }
        set
        {
            // Assigning null hides the whole icon object through UpdateShowItemData, while
            // mTemplateId keeps its previous value.
            mItemData = value;
            if (mItemData != null)
                mTemplateId = mItemData.itemTemplate.template_id;
            UpdateShowItemData(mItemData);
        }
    }
    protected bool mIsBingding = false;
    protected string mNum;

    /// <summary>
    /// Bits from ShowCompMaskType; the default 0 lets every masked component show. Set it before
    /// assigning item data, because it is only read during a refresh.
    /// </summary>
    public int showCompMask = 0;

    // 箭头类型
    public enum ArrowType
    {
        none,
        strength,   // 强化
        stageUp,    // 升阶
    }
    protected ArrowType mArrowType = ArrowType.none;
    public ArrowType arrowType
    {
        get
        {
            return mArrowType;
        }
        set
        {
            // Setting the type immediately re-evaluates the arrow against the current item data.
            mArrowType = value;
            UpdateArrowState();
        }
    }

    /// 物品模板ID
    public int templateId
    {
        get
        {
            return mTemplateId;
        }
        set
        {
            // Reloads only the icon sprite; labels and marks stay as the last item data refresh
            // left them.
            mTemplateId = value;
            UpdateShowItemData(mTemplateId);
        }
    }

    /// 图标大小设置
    public int width
    {
        get
        {
            // Returns 0 when the prefab has no UIWidget, a case Awake only logs.
            if (mWidget != null)
            {
                return mWidget.width;
            }
            return 0;
        }
    }
    public int height
    {
        get
        {
            if (mWidget != null)
            {
                return mWidget.height;
            }
            return 0;
        }
    }
    /// <summary>
    /// Resizes only the icon sprite; a collider that was already added keeps its old size, see
    /// SetBoxColliderSize.
    /// </summary>
    public void SetIconSize(int width, int height)
    {
        if (null != mSpriteIcon)
        {
            mSpriteIcon.width = width;
            mSpriteIcon.height = height;
        }
    }

    /// 按钮事件设置
    public delegate bool UseGoodsByGoodsInfoDelegate(ItemData itemData, bool useAll = false); // 血药
    public delegate void UseGoodsByTemplateIdDelegate(int templateId); // 书籍
    public delegate void IconDelegate(ItemIcon itemIcon);

    protected IconDelegate mIconCallback = null;
    protected UseGoodsByGoodsInfoDelegate mUseItemsByUIDCallback = null;
    protected UseGoodsByTemplateIdDelegate mUseItemsByTIDCallback = null;
    protected bool mIsShowToGetPanelDirectly = false;

    protected bool mIsClickToShowDefautDetailPanel = false;
    public bool isClickToShowDefautDetailPanel
    {
        get
        {
            return mIsClickToShowDefautDetailPanel;
        }
        set
        {
            // Turning the flag on wires up the icon click. Turning it off leaves the listener in
            // place, and OnClickIcon then ignores clicks unless an icon callback is set. Needs
            // Awake to have run so that mSpriteIcon exists.
            if (value)
            {
                AddIconCollider();
                UIEventListener.Get(mSpriteIcon.gameObject).onClick = OnClickIcon;
            }

            mIsClickToShowDefautDetailPanel = value;
        }
    }

    void Awake()
    {
        // Each child is looked up by name in the prefab and hidden, so the prefab must contain all
        // of them for the following SetActive calls to succeed.
        mSpriteBinding = Find<UISprite>("binding");
        mSpriteBinding.gameObject.SetActive(false);
        mSpriteFrame = Find<UISprite>("frame");
        mSpriteFrame.gameObject.SetActive(false);
        mSpriteSelected = Find<UISprite>("selected");
        mSpriteSelected.gameObject.SetActive(false);
        mSpriteArrow = Find<UISprite>("arraw");
        mSpriteArrow.gameObject.SetActive(false);
        mArrowEffect = Find<UIEffectDisplay>("arrawEffect");
        mArrowEffect.gameObject.SetActive(false);
        mSpriteAvailable = Find<UISprite>("available");
        mSpriteAvailable.gameObject.SetActive(false);
        mSpriteBg = Find<UISprite>("background");
        mSpriteBg.gameObject.SetActive(false);
        mSpriteEquiped = Find<UISprite>("equiped");
        mSpriteEquiped.gameObject.SetActive(false);
        mSpriteIcon = Find<UISprite>("icon");
        // The icon object stays active but shows no sprite until an update loads one.
        mSpriteIcon.spriteName = "";
        mLabelNum = Find<UILabel>("num");
        mLabelNum.gameObject.SetActive(false);
        mLabelStage = Find<UILabel>("stage");
        mLabelStage.gameObject.SetActive(false);
        mLabelStrength = Find<UILabel>("strength");
        mLabelStrength.gameObject.SetActive(false);

        // width, height and ResetGoodsIconDepth read this widget.
        mWidget = gameObject.GetComponent<UIWidget>();
        if (mWidget == null)
        {
            DebugUtil.LogError("物品图标需用UIWidget控件");
        }

        mIsShowToGetPanelDirectly = false;
        mUseItemsByUIDCallback = null;
        mUseItemsByTIDCallback = null;
    }

    public override int ModelId
    {
        get
        {
            // 未设置scenemodel会导致角色休闲状态下找不到scenemodel
            return 14;
        }
    }

    public override void InjectModel(IModel modelI)
    {
        // Subscribes so the icon can be reloaded once the scene finishes loading.
        mSceneModel = modelI as SceneModel;
        mSceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);
    }

    void OnSceneStateChange(IEvent evt)
    {
        if (mSceneModel != null && mSceneModel.state == SceneState.Loaded)
        {
            // Prefers the template of the current item data and falls back to the id set through
            // templateId.
            int templateId = mItemData != null ? mItemData.itemTemplate.template_id : mTemplateId;
            UpdateShowItemData(templateId);
        }
    }
    private SceneModel mSceneModel = null;

    public static ItemIcon Create(int templateId, GameObject parentGo, int depthOrigin = DEFAULT_DEPTH, bool isLoadDefautIcon = true)
    {
        // An unknown template id yields null instead of an icon, so callers must check the result.
        if (TemplateManager.inst.GetTemplate<ItemTemplate>(templateId) == null)
        {
            return null;
        }

        // Both overloads copy the "ItemIcon" instance held by the common view and create the new
        // child under parentGo from it.
        ItemIcon itemIcon = SystemController.commonView.Find<ItemIcon>("ItemIcon");
        ItemIcon child = GameUITools.AddNewChild<ItemIcon>(parentGo, itemIcon.gameObject);
        if (!isLoadDefautIcon)
            child.SetIconNull();
        child.initByTemplateId(templateId, depthOrigin);
        return child;
    }

    public static ItemIcon Create(ItemData itemData, GameObject parentGo, int depthOrigin = DEFAULT_DEPTH, int compMask = 0)
    {
        if (null == parentGo)
        {
            return null; ;
        }

        ItemIcon itemIcon = SystemController.commonView.Find<ItemIcon>("ItemIcon");
        ItemIcon child = GameUITools.AddNewChild<ItemIcon>(parentGo, itemIcon.gameObject);
        // The mask is applied before SetItemData so that the first refresh already honours it.
        child.showCompMask = compMask;
        child.SetItemData(itemData, depthOrigin);
        return child;
    }

    public void Remove()
    {
        GameUITools.Destroy(gameObject);
    }

    protected void initByTemplateId(int templateId, int depthOrigin = DEFAULT_DEPTH)
    {
        // Two refreshes happen here: the itemData setter updates the labels, arrow and icon, and
        // then the templateId setter reloads the icon for the same id.
        itemData = new ItemData(templateId);
        //物品创建只依赖模板ID
        this.templateId = templateId;
        mDepthOrigin = depthOrigin;

        // The depth reset runs last, after the refreshes, using the origin that was passed in.
        ResetGoodsIconDepth();
    }

    protected void SetItemData(ItemData goodsInfo, int depthOrigin = DEFAULT_DEPTH)
    {
        // goodsInfo may be null, in which case the setter hides the icon's game object.
        itemData = goodsInfo;
        mDepthOrigin = depthOrigin;

        ResetGoodsIconDepth();
    }

    /******物品图标被点击后操作*******/
    //加BoxCollider,加图标点击触发事件
    public void AddClickEvent(IconDelegate iconCallback = null)
    {
        if (mSpriteIcon != null)
        {
            // The collider lets NGUI deliver clicks to the icon. onClick is replaced, so any
            // earlier handler on the icon is dropped, and a null callback falls through to the
            // detail panel path in OnClickIcon.
            AddIconCollider();
            UIEventListener.Get(mSpriteIcon.gameObject).onClick = OnClickIcon;
            mIconCallback = iconCallback;
        }
    }

    private void AddIconCollider()
    {
        // A collider that is already present, even one resized by SetBoxColliderSize, is left
        // untouched. A new one takes the icon sprite's current size, for example 80 by 80 for an
        // 80-pixel icon, and comes with a UIButtonScaleCustom.
        BoxCollider bc = mSpriteIcon.gameObject.GetComponent<BoxCollider>();
        if (bc == null)
        {
            NGUITools.AddMissingComponent<BoxCollider>(mSpriteIcon.gameObject).size
                = new Vector2(mSpriteIcon.width, mSpriteIcon.height);
            NGUITools.AddMissingComponent<UIButtonScaleCustom>(mSpriteIcon.gameObject);
        }
    }

    //移除BoxCollider
    public void RemoveClickEvent()
    {
        if (mSpriteIcon != null)
        {
            // Only the collider is removed; the onClick handler and UIButtonScaleCustom stay.
            // Unity destroys it at the end of the frame, so an AddClickEvent call in the same
            // frame still finds it and adds no new one.
            BoxCollider bc = mSpriteIcon.gameObject.GetComponent<BoxCollider>();
            if (bc != null)
            {
                Destroy(bc);
            }
        }
    }

    /// 设置图标被点击时物品显示详细面板的回调
    public void SetGoodsUseCallback(UseGoodsByGoodsInfoDelegate useGoodsCallback)
    {
        mUseItemsByUIDCallback = useGoodsCallback;
    }
    public void SetGoodsUseCallback(UseGoodsByTemplateIdDelegate useGoodsCallback)
    {
        mUseItemsByTIDCallback = useGoodsCallback;
    }

    public void AddDragScroll(UIScrollView scrollView = null)
    {
        if (mSpriteIcon != null)
        {
            // Adds the component only if it is missing; with a null scrollView its existing target
            // is kept.
            UIDragScrollView dsv = NGUITools.AddMissingComponent<UIDragScrollView>(mSpriteIcon.gameObject);
            if (dsv != null && scrollView != null)
            {
                dsv.scrollView = scrollView;
            }
        }
    }

    public void SetBoxColliderSize(float width, float height)
    {
        if (mSpriteIcon != null)
        {
            // Has no effect until a collider exists, so call it after AddClickEvent or after
            // enabling isClickToShowDefautDetailPanel.
            BoxCollider bc = mSpriteIcon.gameObject.GetComponent<BoxCollider>();
            if (bc != null)
            {
                bc.size = new Vector2(width, height);
            }
        }

    }

    public void RemoveDragScroll()
    {
        if (mSpriteIcon != null)
        {
            UIDragScrollView dsv = mSpriteIcon.gameObject.GetComponent<UIDragScrollView>();
            if (dsv != null)
            {
                Destroy(dsv);
            }
        }
    }

    public void SetInfoPanelBtns(int btns)
    {
    }

    public void SetInfoPanelToGetPanel(bool showGetPanelDirectly)
    {
        mIsShowToGetPanelDirectly = showGetPanelDirectly;
    }

    //设置物品图标的灰度状态
    public void SetGoodsIconGray(bool isGray)
    {
        if (mSpriteIcon != null)
        {
            mSpriteIcon.gray = isGray;
        }
    }

    //设置物品图标的颜色
    public void SetGoodsIconColor(Color col)
    {
        if (mSpriteIcon != null)
        {
            mSpriteIcon.color = col;
        }
    }

    //设置质量框的灰度状态
    public void SetGoodsIconFrameGray(bool isGray)
    {
        if (mSpriteFrame != null)
        {
            if (mSpriteFrame.gray != isGray)
            {
                mSpriteFrame.gray = isGray;
            }
        }
    }

    //获取物品图标的灰度状态
    public bool GetGoodsIconGrayState()
    {
        if (mSpriteIcon != null)
        {
            return mSpriteIcon.gray;
        }
        return false;
    }

    //设置物品绑定状态
    public void SetGoodsBinding(bool isBinding, int depth = 999)
    {
        // mIsBingding is only recorded when the binding sprite exists, so GetGoodsBindingState
        // reports false otherwise.
        if (mSpriteBinding != null)
        {
            mIsBingding = isBinding;
            mSpriteBinding.gameObject.SetActive(isBinding);

            //对特殊置于最上层的绑定标示进行处理
            if (depth != 999)
            {
                // 999 is the default and keeps the depth set by ResetGoodsIconDepth; any other
                // value overrides it, for example to draw the mark above neighbouring widgets.
                mSpriteBinding.depth = depth;
            }
        }
    }

    //获取物品绑定状态
    public bool GetGoodsBindingState()
    {
        if (mSpriteBinding != null)
        {
            return mIsBingding;
        }
        return false;
    }

    //设置物品数量
    public void SetGoodsNum(string num, int depth = 999, bool showZero = false)
    {
        if (mLabelNum != null)
        {
            // Cached for GetGoodsNum; the count written by an item data refresh does not update
            // this cache.
            mNum = num;
            mLabelNum.text = num;

            //0和空白字符不显示
            if (false == showZero && (num == "0" || num == ""))
            {
                // With showZero false, "0" and "" hide the label, although they still become its
                // text.
                mLabelNum.gameObject.SetActive(false);
            }
            else
            {
                mLabelNum.gameObject.SetActive(true);
            }

            //对特殊置于最上层的数量标识进行处理
            if (depth != 999)
            {
                if (mLabelNum.depth != depth)
                {
                    // As with the binding mark, 999 means keep the depth from ResetGoodsIconDepth.
                    mLabelNum.depth = depth;
                }
            }
        }
    }

    //获取物品数量
    public string GetGoodsNum()
    {
        if (mLabelNum != null)
        {
            // Returns the value last passed to SetGoodsNum, not the label text, so an amount shown
            // by UpdateShowItemData is not reported here.
            return mNum;
        }
        return "";
    }

    //设置质量框
    public enum FrameType
    {
        /// <summary>
        /// Starts at 1, so default(FrameType), which is 0, matches no case in SetIconFrame and
        /// changes nothing.
        /// </summary>
        none = 1,               // 无
        common,                 // 物品图标“普通质量框”（如 伙伴头像框）
        commonBag               // 道具框
    }

    public void SetIconFrame(FrameType type)
    {
        if (mSpriteFrame != null)
        {
            switch (type)
            {
                case FrameType.none:
                    {
                        mSpriteFrame.gameObject.SetActive(false);
                    }
                    break;
                case FrameType.common:
                    {
                        // Acts only while the frame is hidden, so switching from common straight
                        // to commonBag keeps the common sprite; pass none first to change the
                        // frame type.
                        if (!mSpriteFrame.gameObject.active)
                        {
                            mSpriteFrame.spriteName = frameCommonRes;
                            mSpriteFrame.gameObject.SetActive(true);
                            // The partner frame is drawn at 80 percent scale, whereas the bag
                            // frame takes its sprite's native size through MakePixelPerfect.
                            mSpriteFrame.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        }
                    }
                    break;
                case FrameType.commonBag:
                    {
                        if (!mSpriteFrame.gameObject.active)
                        {
                            mSpriteFrame.spriteName = frameCommonBagRes;
                            mSpriteFrame.gameObject.SetActive(true);
                            mSpriteFrame.MakePixelPerfect();
                        }
                    }
                    break;
            }
        }
    }

    public void SetIconNull()
    {
        if (mSpriteIcon != null)
            mSpriteIcon.spriteName = "";
    }

    //设置物体选中状态
    public void SetIconSelected(bool isSelected)
    {
        if (mSpriteSelected != null)
        {
            mSpriteSelected.gameObject.SetActive(isSelected);
        }
    }

    //获取物体的选中状态
    public bool GetIconSelected()
    {
        // activeInHierarchy also reads false whenever the whole icon is hidden, for example after
        // item data was set to null, unlike the activeSelf checks used for availability and
        // background.
        return mSpriteSelected.gameObject.activeInHierarchy;
    }

    //设置物体可用状态
    public void SetIconAvailable(bool isAvailable)
    {
        if (mSpriteAvailable != null)
        {
            mSpriteAvailable.gameObject.SetActive(isAvailable);
        }
    }

    //获取物体的可用状态
    public bool GetIconAvailable()
    {
        return mSpriteAvailable.gameObject.activeSelf;
    }

    //设置物品图标背景框是否显示
    public void SetIconBgVisible(bool isVisible)
    {
        if (mSpriteBg != null)
        {
            mSpriteBg.gameObject.SetActive(isVisible);
        }
    }

    //获取物品图标背景框是否显示
    public bool GetIconBgVisible()
    {
        return mSpriteBg.gameObject.activeSelf;
    }

    //设置物品是否已经装备过
    public void SetIconEquiped(bool isEquiped)
    {
        if (mSpriteEquiped != null)
        {
            mSpriteEquiped.gameObject.SetActive(isEquiped);
        }
    }

    //获取物品是否已经装备过
    public bool GetIconEquiped()
    {
        // Like GetIconSelected, this reads false while any parent, or the icon itself, is
        // inactive.
        return mSpriteEquiped.gameObject.activeInHierarchy;
    }

    //设置物品空状态
    public void SetIconEmpty(bool isEmpty)
    {
        // Hides only the icon sprite; the next refresh of a non-fashion item with a known template
        // turns it back on.
        mSpriteIcon.gameObject.SetActive(!isEmpty);
    }

    private void ResetGoodsIconDepth()
    {
        // Stacking order from back to front: widget and background at the origin, then frame,
        // icon, binding, equipped, selected, available, count, arrow and arrow effect. With the
        // default origin 100, the icon is at 102 and the count label at 107.
        mWidget.depth = mDepthOrigin;
        mSpriteBg.depth = mDepthOrigin;
        mSpriteFrame.depth = mDepthOrigin + 1;
        mSpriteIcon.depth = mDepthOrigin + 2;
        mSpriteBinding.depth = mDepthOrigin + 3;
        mSpriteEquiped.depth = mDepthOrigin + 4;
        mSpriteSelected.depth = mDepthOrigin + 5;
        mSpriteAvailable.depth = mDepthOrigin + 6;
        mLabelNum.depth = mDepthOrigin + 7;
        mSpriteArrow.depth = mDepthOrigin + 8;
        mArrowEffect.uiTexture.depth = mDepthOrigin + 9;
    }

    public void UpdateArrowState(ItemData itemData = null)
    {
        // Falls back to the stored item, so a call with no argument re-evaluates the current item
        // data.
        if (itemData == null)
            itemData = mItemData;
        bool isShow = false;

        if (itemData == null || arrowType == ArrowType.none)
        {
            mSpriteArrow.gameObject.SetActive(false);
            mArrowEffect.gameObject.SetActive(false);
        }
        else
        {
            // Both are hidden first, and only the arrow sprite is turned back on. That happens
            // only for an equipped item whose arrow type matches what the item can do: strength
            // with IsCanStrength, stageUp with IsCanStageUp.
            mSpriteArrow.gameObject.SetActive(false);
            mArrowEffect.gameObject.SetActive(false);
            if (arrowType == ArrowType.strength && itemData.IsCanStrength() && itemData.IsEquiped()) isShow = true;
            if (arrowType == ArrowType.stageUp && itemData.IsCanStageUp() && itemData.IsEquiped()) isShow = true;

            mSpriteArrow.gameObject.SetActive(isShow);
        }
    }

    private void UpdateShowItemData(int templateId)
    {
        if (itemData != null && itemData.IsCloth())
        {//时装个性化处理
            // Fashion items use a separate icon set keyed by ClothIconID, so the templateId
            // argument is ignored for them; this reads the stored item through the itemData
            // property.
            IconUtils.LoadIcon(mSpriteIcon, "Icon_Fashion", itemData.ClothIconID);
        }
        else
        {
            ItemTemplate itemTemp = TemplateManager.inst.GetTemplate<ItemTemplate>(templateId);
            // An unknown template or a missing icon sprite leaves the current sprite unchanged.
            if (mSpriteIcon == null || itemTemp == null)
            {
                return;
            }
            mSpriteIcon.gameObject.SetActive(true);
            IconUtils.LoadItemIcon(mSpriteIcon, templateId);
        }
    }

    //判断图标组件是否显示
    private bool CheckShowMask(ShowCompMaskType showType)
    {
        //mask叠加 != 0 则处于显示状态
        return 0 != ((int)showType & (~showCompMask));
    }

    private void UpdateShowItemData(ItemData itemData)
    {
        // netData carries the count, strength level and equip flag. An item without it counts as
        // empty here, so those overlays are hidden while the icon is still loaded.
        bool isItemEmpty = ((itemData == null) || (itemData.netData == null));
        // Only a null item hides the whole icon; an empty item stays visible.
        this.gameObject.SetActive(!(itemData == null));


        //物品数量
        if (!isItemEmpty && CheckShowMask(ShowCompMaskType.num) && (itemData.netData.amount > 0))
        {
            // Shown only when the mask allows and amount is above zero. For example, showCompMask
            // 0x02 gives 0x02 & ~0x02 = 0, so the count stays hidden even when amount is 5.
            mLabelNum.gameObject.SetActive(true);
            mLabelNum.text = itemData.netData.amount.ToString();
        }
        else
            mLabelNum.gameObject.SetActive(false);

        //装备强化等级显示
        if (!isItemEmpty && CheckShowMask(ShowCompMaskType.strength) && (itemData.netData.strength_level > 0))
        {
            mLabelStrength.gameObject.SetActive(true);
            // A strength level of 3 is shown as "+3".
            mLabelStrength.text = "+" + itemData.netData.strength_level.ToString();
        }
        else
            mLabelStrength.gameObject.SetActive(false);

        //物品阶数
        if (!isItemEmpty && CheckShowMask(ShowCompMaskType.stage) && (itemData.stage > 0))
        {
            int stage = itemData.stage;
            mLabelStage.gameObject.SetActive(true);
            mLabelStage.text = stage.ToString();
        }
        else
            mLabelStage.gameObject.SetActive(false);

        //设置状态：已装备
        if (!isItemEmpty && CheckShowMask(ShowCompMaskType.equiped) && (itemData.netData.is_equip))
            mSpriteEquiped.gameObject.SetActive(true);
        else
            mSpriteEquiped.gameObject.SetActive(false);

        //更新图标ID及图标
        if (itemData != null && itemData.itemTemplate != null)
        {
            // Keeps mTemplateId in step with the item before the icon is reloaded;
            // OnSceneStateChange relies on this value when there is no item data.
            mTemplateId = itemData.itemTemplate.template_id;
            UpdateShowItemData(mTemplateId);
        }

        //更新小箭
        UpdateArrowState(itemData);

    }

    /*******回调*******/
    void OnClickIcon(GameObject obj = null)
    {
        // A callback set through AddClickEvent takes priority. The default detail panel opens only
        // when there is no callback, item data is set and the flag is on.
        if (mIconCallback != null)
        {
            mIconCallback(this);
        }
        else if (itemData != null && isClickToShowDefautDetailPanel)
        {
            ItemDetailPanel.instance.ShowItem(itemData, 0, 0);
        }
    }
}
