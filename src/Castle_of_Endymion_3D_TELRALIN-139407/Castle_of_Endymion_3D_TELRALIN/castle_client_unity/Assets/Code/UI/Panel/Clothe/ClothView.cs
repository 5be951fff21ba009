/*
 * Runs the full-screen outfit screen, where the player tries clothes and suits on an avatar, buys
 * ones they don't own and previews and saves dye colours. A show event can carry a panel type and
 * a part or suit, and ToShow reads it before DoShow rebuilds the avatar, dye panel and child
 * panels. After InjectOtherModels hands over the cloth, bag, main-role and smithy models, the view
 * listens for cloth-model events that switch panels, dress parts or suits, preview dyes and report
 * finished purchases. Save, reset and close read the avatar's try-on lists and dye map, confirm
 * with the player, and then dispatch equip, buy, save-dye or close events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Interface.Base;

public class ClothView : PopContainer
{
    /// <summary>
    /// Sets the cover before base.ToShow, then branches on isShowing: showing reloads state from
    /// the show event, and hiding restores the avatar through DoClose.
    /// </summary>
    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();
        if (isShowing)
        {
            // Cleared first so that a suit from an earlier opening isn't dressed again in DoShow
            // when this event carries none.
            mSelectSuit = null;
            if (mShowEvent != null)
            {
                object[] pas = mShowEvent.eventData as object[];
                if (pas != null && pas.Length > 0 && pas[0] != null)
                {
                    // The first argument is parsed from its string form, so a boxed int and a
                    // numeric string both work, e.g. "2" casts to the ClothPanelType whose value
                    // is 2.
                    int npt = int.Parse(pas[0].ToString());
                    mPanelType = (ClothPanelType)npt;
                }
                if (pas != null && pas.Length > 1 && pas[1] != null)
                {
                    // The second argument may be an ItemData, a SuitData or a part number. A
                    // SuitData selects the suit tab and is dressed later in DoShow; a plain
                    // ItemData changes neither the part nor the suit.
                    ItemData itemData = pas[1] as ItemData;
                    mSelectSuit = pas[1] as SuitData;
                    if (mSelectSuit != null)
                        mPartType = ClothPartType.suit;
                    if (null == itemData && null == mSelectSuit)
                    {
                        string str3 = pas[1].ToString();
                        int npt = int.Parse(str3);
                        mPartType = (ClothPartType)npt;
                    }
                }
              
            }

            // A requested panel whose system is not yet open falls back to the wardrobe, even if
            // the event asked for it.
            if (!SystemOpenModule.SystemOpenModel.IsSystemOpened(GetSystemID(mPanelType)))
            {
                mPanelType = ClothPanelType.wardrobe;
            }

            if (mHumanAvatar != null)
                mHumanAvatar.ResetRotation();

            mPosTween.DoTweenIn();
            DoShow();
        }
        else
            DoClose();
    }

    public void Show(bool isShow = true, IEvent e = null) 
    {
        // Stored before base.Show so that ToShow can read the arguments when it runs.
        mShowEvent = e;
        base.Show(isShow);
    }

    /// <summary>
    /// Ids of the extra models this view asks for; InjectOtherModels reads the list it receives by
    /// position.
    /// </summary>
    public override int[] OtherModelId 
    {
        get
        {
            return new int[] { 22,
                18,
                16,
                19,
                14,
            };
        }    
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // Elements 0 to 3 are cast to the cloth, bag, main-role and smithy models in that order,
        // so the list needs at least four entries in this order; a wrong type becomes null through
        // the as cast.
        mClothModel = modelsI[0] as ClothModel;
        mBagModel = modelsI[1] as BagModel;
        mMainRoleModel = modelsI[2] as MainRoleModel;
        mSmithyModel = modelsI[3] as SmithyModel;
        if (mButtonPart != null)
            mButtonPart.InjectOtherModels(modelsI);

        if (mPagePanel != null)
            mPagePanel.InjectOtherModels(modelsI);
        if (mHumanAvatar != null)
            mHumanAvatar.InjectOtherModels(modelsI);
        if (mDyePanel != null)
            mDyePanel.InjectOtherModels(modelsI);
        // Listening and the first DoShow wait until here, because DoShow returns early while the
        // cloth or bag model is still null.
        ListenEvent();
        DoShow();
    }

    public override void Dispose()
    {
        // Detaches from the models before the currency widgets are removed and the base disposes.
        UnListenEvent();
        if (mCurrencyLolly != null)
        {
            mCurrencyLolly.Remove();
            mCurrencyLolly = null;
        }
        if (mCurrencyClothChip != null)
        {
            mCurrencyClothChip.Remove();
            mCurrencyClothChip = null;
        }
        if (mCurrencyDyeTool != null)
        {
            mCurrencyDyeTool.Remove();
            mCurrencyDyeTool = null;
        }
        base.Dispose();
    }

    void UnListenEvent()
    {
        if (mBagModel != null)
        {
            mBagModel.RemoveEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItemDatas);
        }
        if (mClothModel != null)
        {
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_SELECT_PANEL, OnPanelTypeUpdate);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_SELECT_PART, OnPartTypeUpdate);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_CLICK_CLOTH, OnDressPart);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_CLICK_SUIT, OnDressSuit);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_UPDATE_GOODS, OnUpdateGoods);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_SHOW_SUIT_DETAIL, OnShowSuitDetail);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_SUIT_GOODS_CLICK, OnClickSuitGoods);

            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_TRY_DYE, OnTryDye);
            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_SAVE_DYE_SUCCESS, OnSaveDyeSuccess);

            mClothModel.RemoveEventListener(ClothModel.EVENT_CLOTH_BUY_CLOTH_SUCCESS, OnBuyClothSuccess);
        }

        if (mMainRoleModel != null)
        {
            //注销事件
        }
    }

    public void ListenEvent()
    {
        // Removing first keeps repeated calls from adding each handler twice.
        UnListenEvent();
        if (mBagModel != null)
        {
            mBagModel.AddEventListener("EVENT_BAG_UPDATE_ITEMS", UpdateItemDatas);
        }
        if (mClothModel != null)
        {
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_SELECT_PANEL, OnPanelTypeUpdate);
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_SELECT_PART, OnPartTypeUpdate);

            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_CLICK_CLOTH, OnDressPart);
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_CLICK_SUIT, OnDressSuit);
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_UPDATE_GOODS, OnUpdateGoods);

            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_SHOW_SUIT_DETAIL, OnShowSuitDetail);
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_SUIT_GOODS_CLICK, OnClickSuitGoods);

            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_TRY_DYE, OnTryDye);
            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_SAVE_DYE_SUCCESS, OnSaveDyeSuccess);

            mClothModel.AddEventListener(ClothModel.EVENT_CLOTH_BUY_CLOTH_SUCCESS, OnBuyClothSuccess);
        }
        if (mMainRoleModel != null)
        {
            //添加事件

        }
    }

    protected override bool fullScreen { get { return true; } }

	protected override CastalCameraHelper.UIFocusType focusType  { get { return CastalCameraHelper.UIFocusType.cloth; } }

    private ClothPanelType mPanelType = ClothPanelType.wardrobe;
    private ClothPartType mPartType = ClothPartType.Hair;
    private ClothModel mClothModel;
    private BagModel mBagModel;
    private MainRoleModel mMainRoleModel;
    private SmithyModel mSmithyModel;
    private SuitData mSelectSuit = null;

    private IEvent mShowEvent = null;

    /// <summary>
    /// Template id of the item that dyeing consumes; stock checks, the cost icon and the
    /// item-source popup all use it.
    /// </summary>
    const int DYE_COST_ITEM_TID = 702001;

    const int POS_X = 0;
    const int POS_Y = 0;

    private UIButton mButtonClose;

    private CurrencyItemView mCurrencyLolly;
    private CurrencyItemView mCurrencyClothChip;
    private CurrencyItemView mCurrencyDyeTool;

    private ClothViewButtons mButtonPart;
    private ClothViewPagePanel mPagePanel;
    private ClothSuitDetailPanel mSuitDetailPanel;
    private ClothHumanAvatarTexture mHumanAvatar;
    private ClothDyePanel mDyePanel;
    private UILabel mOKLabel;
    private GameObject mCostPart;
    private UILabel mDyeCostValue;
    private ClothPosTween mPosTween;
    private GameObject mRightPart;
    private UISprite mCostIcon;

    /// <summary>
    /// Builds the child components on named child objects, wires the buttons and sets up the slide
    /// tween. The paths passed to Find must exist in the prefab.
    /// </summary>
    private void Awake() 
    {
        IsToCloseWhenMapChange = true;
        mCurrencyLolly = CurrencyItemView.Create(CurrencyType.Lolly, this.gameObject);
        mCurrencyLolly.transform.localPosition = new Vector3(90, 278);

        // The chip and dye-tool counters share one position; UpdateContentPanel shows only one of
        // them at a time.
        mCurrencyClothChip = CurrencyItemView.Create(CurrencyType.ClothChip, this.gameObject);
        mCurrencyClothChip.transform.localPosition = new Vector3(360, 278);

        mCurrencyDyeTool = CurrencyItemView.Create(CurrencyType.DyeTool, this.gameObject);
        mCurrencyDyeTool.transform.localPosition = new Vector3(360, 278);

        mButtonPart = NGUITools.AddMissingComponent<ClothViewButtons>(Find("rightPart/tabButton"));

        mPagePanel = NGUITools.AddMissingComponent<ClothViewPagePanel>(Find("rightPart/showPanel"));
        mSuitDetailPanel = NGUITools.AddMissingComponent<ClothSuitDetailPanel>(Find("suitDetailPanel"));
        mSuitDetailPanel.SetCardPrefab(Find("bgPanel/showPanel/ClothIcon"));

        mDyePanel = NGUITools.AddMissingComponent<ClothDyePanel>(Find("rightPart/dyePanel"));


        mButtonClose = Find<UIButton>("buttonClose");
        UIEventListener.Get(mButtonClose.gameObject).onClick = OnButtonClose;
        UIEventListener.Get(Find("btnReset")).onClick = OnResetCloth;
        UIEventListener.Get(Find("btnOK")).onClick = OnSaveCloth;
        UIEventListener.Get(Find("btnShare")).onClick = OnShareCloth;

        mHumanAvatar = NGUITools.AddMissingComponent<ClothHumanAvatarTexture>(Find("avatarTexture"));

        mOKLabel = Find<UILabel>("bgPanel/modelPanel/btnOK/txtCancel");

        mCostPart = Find("costBg");
        mDyeCostValue = Find<UILabel>("costBg/costValue");
        var costIcon = Find<UISprite>("costBg/costIcon");
        UIEventListener.Get(costIcon.gameObject).onClick = OnClickDyeCostIcon;
        mCostIcon = costIcon;
        // The cost icon is forced to 60×60 before its texture loads.
        if (mCostIcon != null)
            mCostIcon.width = mCostIcon.height = 60;
        IconUtils.LoadIcon(costIcon, "Icon_Goods", new ItemData(DYE_COST_ITEM_TID).IconID);

        mRightPart = Find("rightPart");
        mPosTween = NGUITools.AddMissingComponent<ClothPosTween>(mRightPart);
        // The right part slides over a distance of 700; on finishing the slide-in, the end
        // callback below rebuilds its layout.
        mPosTween.totL = 700;
        mPosTween.SetInEndCall(()=> {
            mRightPart.SetActive(false);    //让UITable重新计算出错导致card不回收，需要回到原点后再继续回收
            mRightPart.SetActive(true);
            if (mPagePanel != null)
                mPagePanel.UpdataCardsPos();

        });


        // The suit detail panel gets the same tween so it can work with the right part's slide.
        mSuitDetailPanel.parentPanelPosTween = mPosTween;
    }

    /// <summary>
    /// Maps each panel tab to the system id that unlocks it; unknown values use the wardrobe's id.
    /// </summary>
    SystemOpenModule.SystemOpenID GetSystemID(ClothPanelType type)
    {
        switch(type)
        {
            case ClothPanelType.wardrobe: return SystemOpenModule.SystemOpenID.ClothWardrobe;
            case ClothPanelType.shop: return SystemOpenModule.SystemOpenID.ClothShop;
            case ClothPanelType.dye: return SystemOpenModule.SystemOpenID.ClothDye;

            default: return SystemOpenModule.SystemOpenID.ClothWardrobe;
        }
    }

    /// <summary>
    /// Order matters: the avatar is reset to what is equipped, and only then does the dye panel
    /// read its try-on list. The suit from the show event is dressed last, through the same handler
    /// a click would use.
    /// </summary>
    public void DoShow()
    {
        if (mClothModel == null || mBagModel == null)
            return;
        ResetAvatar();
        ResetDyePanel();
        UpdateView();

        if (mSelectSuit != null)
        {
            OnDressSuit(new CustomEvent("", mSelectSuit));
        }

 
    }

    /// <summary>
    /// Refreshes everything from the current panel and part type; it does nothing until both the
    /// cloth and bag models are injected.
    /// </summary>
    public void UpdateView() 
    {
        if (mClothModel == null || mBagModel == null)
            return;
        UpdateAvatar();
        UpdateButtons();
        UpdateContentPanel();
        UpdateCost();
        UpdateSelectState();   
	}

    /// <summary>
    /// The dye panel and the page panel are shown one at a time: dye mode shows the dye panel, the
    /// cost row and the dye-tool counter, and the other modes show the paged cloth list and the
    /// chip counter.
    /// </summary>
    private void UpdateContentPanel() 
    {
        bool isDyeType = mPanelType == ClothPanelType.dye;
        if (mDyePanel != null)
        {
            mDyePanel.gameObject.SetActive(isDyeType);
            if (isDyeType)
                mDyePanel.UpdateContent();
        }

        if (mPagePanel != null)
        {
            mPagePanel.gameObject.SetActive(!isDyeType);
            if (!isDyeType)
                mPagePanel.UpdateTypes(mPanelType, mPartType);
        }

        mCostPart.SetActive(isDyeType);
        if (mOKLabel != null)
        {
            // The confirm button text changes between the dye wording and the change-clothes
            // wording.
            if (isDyeType)
                mOKLabel.text = "我染好了";
            else
                mOKLabel.text = "我换好了";
        }

        if (mSuitDetailPanel != null)
            mSuitDetailPanel.UpdateCards();

        mCurrencyDyeTool.SetActive(isDyeType);
        mCurrencyClothChip.SetActive(!isDyeType);      //染色和更衣，货币显示不同
    }

    private void ResetDyePanel() 
    {
        // Rebuilds the dye panel from the avatar's current try-on list, so it shows what is worn
        // now.
        if (mHumanAvatar != null && mDyePanel != null)
            mDyePanel.ResetContent(mHumanAvatar.tryOns);
    }

    private void ResetAvatar() 
    {
        if (mHumanAvatar != null)
        {
            // Puts the avatar back in what is actually worn: only bag items that are clothes and
            // are equipped.
            List<ItemData> cloths = new List<ItemData>();
            for(int i = 0; i < mBagModel.clothItemList.Count; i ++)
                if (mBagModel.clothItemList[i].IsCloth() && mBagModel.clothItemList[i].IsEquiped())
                    cloths.Add(mBagModel.clothItemList[i]);
            mHumanAvatar.ResetToInit(cloths);
        }
    }

    /// <summary>
    /// Drops the dye preview from both the panel and the avatar, then recomputes the cost, which
    /// falls to 0 once the dye map is cleared.
    /// </summary>
    private void ResetDye() 
    {
        ResetDyePanel();
        if (mHumanAvatar != null)
            mHumanAvatar.ResetDye();
        UpdateCost();
    }

    private void UpdateAvatar() 
    {
        if (mHumanAvatar != null)
        {
            mHumanAvatar.ShowAvatar();
            // Outside the dye panel any previewed colours are dropped, so a dye preview doesn't
            // stay on the avatar on other tabs.
            if (mPanelType != ClothPanelType.dye)
                mHumanAvatar.ResetDye();
        }
    }

    private void UpdateButtons() 
    {
        if (mButtonPart != null)
            mButtonPart.UpdateTypes(mPanelType, mPartType);
    }

    /// <summary>
    /// Opens the item detail popup for an icon that carries item data; an empty icon does nothing.
    /// </summary>
    private void OnclickSelectIcon(ItemIcon itemIcon)
    {
        if (itemIcon != null && itemIcon.itemData != null)
            ItemDetailPanel.instance.ShowItem(itemIcon.itemData);
    }
  
    private void DoClose() 
    {
        mSelectSuit = null;     //若衣柜0染色背包打开服饰详情界面，回到物品详情界面开始赋值为空，导致人物不更改为0染色
        ResetAvatar();

        if (mSuitDetailPanel != null)
            mSuitDetailPanel.Show(false);

        // Called when the view hides; puts the model back to its equipped outfit and default
        // facing and closes the suit detail panel.
        if (mHumanAvatar != null)
            mHumanAvatar.ResetRotation();
    }

    /// <summary>
    /// Runs callback after a possible save prompt. With no pending dye cost it runs at once. "Yes"
    /// goes through TryToDye, which calls the callback on each of its branches, and "No" calls it
    /// directly, so the caller's next step always happens.
    /// </summary>
    void TryToDyeBeforeLeave(Action callback)  
    {
        bool flag = GetDyeCostNum() > 0;
        if (flag)
        {
            PopupConfirmView.instance.ShowMsg(
                "是否保存当前的染色方案？",
                "",
                () => {
                    TryToDye(callback);
                },
                () => {
                    if (callback != null)
                        callback();
                });
        }
        else
        {
            if(callback != null)
                callback();
        }
    }

    /// <summary>
    /// Asks for confirmation only when something would be lost: in dye mode when the dye cost is
    /// above 0, otherwise when the avatar wears try-ons that are owned but not equipped, or not
    /// owned. Closing itself is requested through a cloth-model event.
    /// </summary>
    private void OnButtonClose(GameObject go=null)
    {
        if (mPanelType == ClothPanelType.dye)
        {
            bool flag = GetDyeCostNum() > 0;
            if (flag)
            {
                PopupConfirmView.instance.ShowMsg(
                    "当前染色方案未保存，是否退出？",
                    "",
                    () => {
                        if (mClothModel != null) mClothModel.DispatchEvent(new CustomEvent(ModelEvent.EVENT_CLOSE_CLOTH_VIEW));
                    });
            }
            else
            {
                if (mClothModel != null) mClothModel.DispatchEvent(new CustomEvent(ModelEvent.EVENT_CLOSE_CLOTH_VIEW));
            }
        }
        else
        {
            bool hasTryOn = false;
            if (mHumanAvatar != null)
            {
                if (mHumanAvatar.haveNotEquipedTryOns.Count > 0 || mHumanAvatar.notHavetryOns.Count >0)
                    hasTryOn = this.transform;
            }

            if (hasTryOn)
            {
                PopupConfirmView.instance.ShowMsg(
                    "时装尚未保存，确定退出？",
                    "",
                    () => {
                        if (mClothModel != null) mClothModel.DispatchEvent(new CustomEvent(ModelEvent.EVENT_CLOSE_CLOTH_VIEW));
                    });
            }
            else
            {
                if (mClothModel != null) mClothModel.DispatchEvent(new CustomEvent(ModelEvent.EVENT_CLOSE_CLOTH_VIEW));
            }
        }
    }

    /// <summary>
    /// Reset undoes only the current mode: the dye preview in dye mode, otherwise the whole try-on
    /// outfit.
    /// </summary>
    private void OnResetCloth(GameObject go=null)
    {
        if (mPanelType == ClothPanelType.dye)
            ResetDye();
        else
            ResetAvatar();
    }


    /// <summary>
    /// Returns false with a tip at the first goods entry that cannot be bought yet, and the tip
    /// names that entry's cup stage. Entries that are not ClothGoodsData are skipped, and an empty
    /// list returns true.
    /// </summary>
    public bool IsCanBuy(ref string tip, List<ItemData> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            var clothGoodsData = items[i] as ClothGoodsData;
            if (clothGoodsData != null)
            {
                if (!clothGoodsData.CanBuy())
                {
                    tip = "试穿的时装中有需要" + clothGoodsData.clothStage + "阶杯赛才可兑换";
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Adds up costs per currency item, then compares each total with bag stock. tip lists every
    /// cost as name×total and faileTip lists the short items, both joined by commas. For example,
    /// two goods costing 5 and 3 of the same item give one entry of 8, which fails if the bag holds
    /// 7.
    /// </summary>
    static public bool IsEnoughMaterail(ref string tip, List<ItemData> items, ref string faileTip, BagModel bagModel)
    {
        tip = "";
        faileTip = "";
        bool isEnough = true;

        if (bagModel != null && items != null)
        {
            Dictionary<int, int> costDic = new Dictionary<int, int>();
            int index;
            ClothGoodsData cld;
            for (index = 0; index < items.Count; index++)
            {
                cld = items[index] as ClothGoodsData;
                // Goods with a cost item id of 0 or less are left out of the totals.
                if (cld != null && cld.costIcon > 0)
                {
                    if (costDic.ContainsKey(cld.costIcon))
                        costDic[cld.costIcon] = costDic[cld.costIcon] + cld.costNum;
                    else
                        costDic.Add(cld.costIcon, cld.costNum);
                }
            }
            ItemTemplate temp;
            foreach (int key in costDic.Keys)
            {
                temp = TemplateManager.inst.GetTemplate<ItemTemplate>(key);
                if (temp != null)
                {
                    if (!string.IsNullOrEmpty(tip))
                        tip += ",";
                    tip += temp.name + "×" + costDic[key];
                }
                if (bagModel.GetNumByTID(key) < costDic[key])
                {
                    isEnough = false;
                    if (!string.IsNullOrEmpty(faileTip))
                        faileTip += ",";
                    faileTip += temp.name;
                }
            }
        }

        return isEnough;
    }

    /// <summary>
    /// Sends the unique ids of the given items to the smithy model as a single equip request.
    /// </summary>
    private void SendToDress(List<ItemData> cloths) 
    {
        object[] rids = new object[cloths.Count];
        for (int i = 0; i < rids.Length; i++)
            rids[i] = cloths[i].UID;
        if (mSmithyModel != null)
            mSmithyModel.DispatchEvent(new CustomEvent(ModelEvent.EVENT_SMITHY_REQUIR_EQUIP, rids));
    }

    /// <summary>
    /// Equips owned try-ons only when nothing unowned is being tried on and at least one owned
    /// piece is not yet equipped; every branch still calls the callback.
    /// </summary>
    private void TryToDress(Action callBack = null) 
    {
        if (mBagModel != null && mSmithyModel != null && mHumanAvatar != null && mHumanAvatar.tryOns != null)
        {
            // A null unowned list is treated like a non-empty one, so nothing is equipped.
            if (mHumanAvatar.notHavetryOns == null || mHumanAvatar.notHavetryOns.Count > 0)
            {
                GameUITools.ShowMsg("你试穿着未拥有的衣服");
                if (callBack != null)
                    callBack();
            }
            else if (mHumanAvatar.haveNotEquipedTryOns == null || mHumanAvatar.haveNotEquipedTryOns.Count <= 0)
            {
                GameUITools.ShowMsg("你还没换上衣服，请打扮漂亮再来");
                if (callBack != null)
                    callBack();
            }
            else
            {
                SendToDress(mHumanAvatar.haveNotEquipedTryOns);
                if (callBack != null)
                    callBack();
            }
        }
        else 
        {
            if (callBack != null)
                callBack();
        }
           
    }

    private void SendToBuy(List<ItemData> cloths) 
    {
        // Sends the avatar's current unowned try-on list as the buy-and-dress request.
        if (mClothModel != null && mHumanAvatar != null && mHumanAvatar.notHavetryOns != null)
            mClothModel.DispatchEvent(new CustomEvent(ClothModel.EVENT_CLOTH_BUY_SAVE_DRESS, mHumanAvatar.notHavetryOns));
    }

    /// <summary>
    /// Saves the outfit. With only owned changes it hands over to TryToDress. With unowned pieces
    /// it checks purchase rules and materials, asks the player, then equips the owned pieces and
    /// buys the rest. In the dye flow, the confirmation shows before stock is checked, so the
    /// material check runs again inside the confirm handler.
    /// </summary>
    private void TryToBuy(bool isDyeBuy = false, Action callBack = null)    //isDyeBuy表示染色时直接购买处于试穿状态的 衣服
    {
        if (mHumanAvatar.notHavetryOns.Count <=0 && mHumanAvatar.haveNotEquipedTryOns.Count <=0)
        {
            GameUITools.ShowMsg("亲，你没有换衣服");
            if (callBack != null)
                callBack();
            return;
        }

        if (mHumanAvatar.notHavetryOns.Count > 0)
        {
            if (isDyeBuy)
            {
                string tip = "";
                string tip2 = "";
                if (!IsCanBuy(ref tip, mHumanAvatar.notHavetryOns))
                {
                    GameUITools.ShowMsg(tip);
                    if (callBack != null)
                        callBack();
                    return;
                }
                else
                {
                    // This first call only fills tip with the cost text for the prompt; its result
                    // is not used here.
                    IsEnoughMaterail(ref tip, mHumanAvatar.notHavetryOns, ref tip2, mBagModel);
                    PopupConfirmView.instance.ShowMsg(
                        "染色前，兑换试穿的衣服将消耗" + tip + "，是否确认兑换？",
                        "",
                        ()=> {
                            if (!IsEnoughMaterail(ref tip, mHumanAvatar.notHavetryOns, ref tip2, mBagModel))
                            {
                                GameUITools.ShowMsg("你的" + tip2 + "不足！");
                                if (callBack != null)
                                    callBack();
                                return;
                            }

                            //衣服使用有两个兼容  染色直接兑换和兑换自身 染色的时候要一起兑换穿过的
                            if (mHumanAvatar != null && mHumanAvatar.haveNotEquipedTryOns != null)
                                SendToDress(mHumanAvatar.haveNotEquipedTryOns);
                            if (mHumanAvatar != null && mHumanAvatar.notHavetryOns != null)
                                SendToBuy(mHumanAvatar.notHavetryOns);
                            if (callBack != null)
                                callBack();
                        },
                        () => { if (callBack != null) callBack(); });

                }
            }
            else
            {
                string tip = "";
                string tip2 = "";
                if (!IsCanBuy(ref tip, mHumanAvatar.notHavetryOns))
                {
                    GameUITools.ShowMsg(tip);
                    if (callBack != null)
                        callBack();
                    return;
                }

                if (!IsEnoughMaterail(ref tip, mHumanAvatar.notHavetryOns, ref tip2, mBagModel))
                {
                    GameUITools.ShowMsg("你的" + tip2 + "不足！");
                    if (callBack != null)
                        callBack();
                    return;
                }

                PopupConfirmView.instance.ShowMsg(
                    "此次兑换将消耗" + tip + "，是否确认兑换？",
                    "",
                    () => {
                        //衣服使用有两个兼容  染色直接兑换和兑换自身 染色的时候要一起兑换穿过的
                        if (mHumanAvatar != null && mHumanAvatar.haveNotEquipedTryOns != null)
                            SendToDress(mHumanAvatar.haveNotEquipedTryOns);
                        if (mHumanAvatar != null && mHumanAvatar.notHavetryOns != null)
                            SendToBuy(mHumanAvatar.notHavetryOns);
                        if (callBack != null)
                            callBack();   
                    },
                    () => { if (callBack != null) callBack();});

            }
        }
        else 
        {
            TryToDress(callBack);
        }
    }

    /// <summary>
    /// Saves a dye preview only if the bag holds enough dye items and every try-on is owned. Owned
    /// but unequipped pieces are equipped first, then the try-ons and dye map go out together.
    /// </summary>
    private void TryToDye(Action callback = null) 
    {
        if (mBagModel == null)
        {
            if (callback != null)
                callback();
            return;
        }

        int dyeCostNum = GetDyeCostNum();
        if (dyeCostNum > mBagModel.GetNumByTID(DYE_COST_ITEM_TID))
        {
            GameUITools.ShowMsg(new ItemData(DYE_COST_ITEM_TID).name + "不足");
            if (callback != null)
                callback();
        }
        else if (mHumanAvatar.notHavetryOns.Count > 0)
        {
            // With a callback, as when leaving the dye panel, unowned pieces just show a message;
            // a direct save instead starts the dye purchase flow, and the dye is then offered
            // again in OnBuyClothSuccess.
            if (callback != null)
            {
                GameUITools.ShowMsg("有些衣服没购买，请先购买");
                callback();
            }
            else
                TryToBuy(true, callback);
        }
        else
        {
            if (mClothModel != null && mHumanAvatar != null && mBagModel != null)
            {
                if (mHumanAvatar != null && mHumanAvatar.haveNotEquipedTryOns != null)
                    SendToDress(mHumanAvatar.haveNotEquipedTryOns);
                mClothModel.DispatchEvent(new CustomEvent(ClothModel.EVENT_CLOTH_SAVE_DYE, new object[]{ mHumanAvatar.tryOns, mHumanAvatar.dyeMap }));
            }
            if (callback != null)
                callback();
        }
    }

    float mLastPressSaveTime = 0;
    float mGapTime = 1f;  //按钮间隔cd，每1s只能按一次，可调整 鉴于cd时间短，即不置灰，也无提示
    /// <summary>
    /// Throttled by real time: a press within mGapTime seconds of the last accepted press is
    /// ignored, e.g. last accepted at 10.2 s means presses before 11.2 s do nothing.
    /// </summary>
    private void OnSaveCloth(GameObject go = null)
    {
        if (Time.realtimeSinceStartup < (mGapTime + mLastPressSaveTime))
            return;

        mLastPressSaveTime = Time.realtimeSinceStartup;

        // Shop and wardrobe both save through TryToBuy, which equips owned pieces and buys unowned
        // ones.
        if (mPanelType == ClothPanelType.shop && mHumanAvatar != null)
            TryToBuy();
        else if (mPanelType == ClothPanelType.wardrobe)
            TryToBuy();
        else if (mPanelType == ClothPanelType.dye)
            TryToDye();
    }

    private void OnShareCloth(GameObject go = null)
    {
        GameUITools.ShowMsg("暂未开放，敬请期待！");
    }

    private void OnClickDyeCostIcon(GameObject go = null)
    {
        ItemObtainPanel.instance.ShowItem(DYE_COST_ITEM_TID);
    }

    /// <summary>
    /// The new panel type is set only inside the callback, so when leaving the dye panel the switch
    /// waits until the save prompt is answered. Choosing the current tab changes nothing, and a
    /// locked tab stops here with a tip.
    /// </summary>
    private void OnPanelTypeUpdate(IEvent e = null)
    {
        ClothPanelType panelType = (ClothPanelType)e.eventData;

        if (!SystemOpenModule.SystemOpenModel.IsSystemOpenedWithTip(GetSystemID(panelType)))
            return;

        bool isChange = panelType != mPanelType;
        ClothPanelType lastPanelColor = mPanelType;
        Action callback = () => 
        {
            mPanelType = panelType;
            // Entering dye mode rebuilds the dye panel from what is being tried on right now.
            if (isChange && mPanelType == ClothPanelType.dye)
                ResetDyePanel();

            if (isChange)
                UpdateView();
        };
        if (isChange && lastPanelColor == ClothPanelType.dye)   //从染色方案离开
        {
            TryToDyeBeforeLeave(callback);
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// A part tab event refreshes the view only when the part actually changes.
    /// </summary>
    private void OnPartTypeUpdate(IEvent e = null)
    {
        ClothPartType partType = (ClothPartType)e.eventData;
        bool isChange = partType != mPartType;
        mPartType = partType;

        if (isChange)
            UpdateView();
    }

    private void OnDressPart(IEvent e = null)
    {
        ItemData cloth = e.eventData as ItemData;
        if (mHumanAvatar != null)
        {
            // Dressing changes only the avatar preview; the lists then refresh their selected
            // marks.
            mHumanAvatar.Dress(cloth);
            UpdateSelectState();
        }
    }

    /// <summary>
    /// Dresses the whole suit, then raises the suit-detail event with the suit and the current
    /// try-ons, which OnShowSuitDetail in this view handles.
    /// </summary>
    private void OnDressSuit(IEvent e = null)
    {
        if (e != null)
        {
            SuitData suit = e.eventData as SuitData;
            if (suit != null)
            {
                if (mHumanAvatar != null)
                    mHumanAvatar.Dress(suit);
                UpdateSelectState();

                if (mClothModel != null && mHumanAvatar != null)
                    mClothModel.DispatchEvent(
                        new CustomEvent(ClothModel.EVENT_CLOTH_SHOW_SUIT_DETAIL, new object[]{ suit, mHumanAvatar.tryOns }));
            }
        }
    }

    /// <summary>
    /// Goods updates matter only while the shop panel is visible; the shop page is reset after the
    /// refresh.
    /// </summary>
    private void OnUpdateGoods(IEvent e = null)
    {
        if (mPanelType == ClothPanelType.shop)
        if (isShowing)
        {
            UpdateView();

            if (mPagePanel != null)
                mPagePanel.ResetShopType(mPanelType, mPartType);
        }
    }

    private void OnShowSuitDetail(IEvent e= null)
    {
        if (mSuitDetailPanel != null)
        {
            mSuitDetailPanel.Show(true, e);
            // Card selection marks follow the avatar's current try-ons.
            mSuitDetailPanel.UpdateCardsSelectState(mHumanAvatar.tryOns);
        }
    }

    /// <summary>
    /// Handles a suit picked from the goods list just as OnDressSuit does: dress, refresh marks,
    /// open the detail.
    /// </summary>
    private void OnClickSuitGoods(IEvent e = null)
    {
        if (e != null)
        {
            SuitData suit = e.eventData as SuitData;
            if (suit != null)
            {
                if (mHumanAvatar != null)
                    mHumanAvatar.Dress(suit);
                UpdateSelectState();

                if (mClothModel != null && mHumanAvatar != null)
                    mClothModel.DispatchEvent(
                        new CustomEvent(ClothModel.EVENT_CLOTH_SHOW_SUIT_DETAIL, new object[]{ suit, mHumanAvatar.tryOns }));
            }
        }
    }

    private void OnSaveDyeSuccess(IEvent e = null)
    {
        ResetDye();
    }

    /// <summary>
    /// After a purchase made from the dye panel, offers to save the colours still in the dye map;
    /// "Yes" runs the normal save button path, including its cooldown.
    /// </summary>
    private void OnBuyClothSuccess(IEvent e = null)
    {
        if (mPanelType == ClothPanelType.dye)
        if (isShowing)
        {
            if (mHumanAvatar != null && mHumanAvatar.dyeMap != null && mHumanAvatar.dyeMap.Keys.Count > 0)
            {
                PopupConfirmView.instance.ShowMsg(
                    "是否保存当前染色？",
                    "",
                    () => {
                        OnSaveCloth();
                    });
            }
           
        }
    }

    /// <summary>
    /// Only in dye mode. The event carries the item and a colour id, whose boxed value must be an
    /// int for the cast to work; the cost label is then recomputed.
    /// </summary>
    private void OnTryDye(IEvent e = null)
    {
        if (mPanelType == ClothPanelType.dye)
        {
            if (mHumanAvatar != null)
            {
                object[] pas = e.eventData as object[];
                if (pas != null && pas.Length >= 2)
                {
                    mHumanAvatar.Dye(pas[0] as ItemData, (int)pas[1]);
                }

                UpdateCost();
            }
        }
    }

    /// <summary>
    /// Refreshes when bag contents change, while the view is showing.
    /// </summary>
    private void UpdateItemDatas(IEvent e)
    {
        if (isShowing)
            UpdateView();
    }

    private void OnUpdateAnimationAvatar(IEvent e = null)
    {
        if (isShowing)
            UpdateView();
    }

    /// <summary>
    /// The page panel and the suit detail panel both mark the cards matching the avatar's current
    /// try-ons.
    /// </summary>
    void UpdateSelectState() 
    {
        if (mHumanAvatar != null && mPagePanel != null)
            mPagePanel.UpdateCardsSelectState(mHumanAvatar.tryOns);

        if (mSuitDetailPanel != null)
            mSuitDetailPanel.UpdateCardsSelectState(mHumanAvatar.tryOns);
    }

    /// <summary>
    /// Only in dye mode: the label shows the total dye cost and turns red when the bag holds fewer
    /// dye items than that.
    /// </summary>
    void UpdateCost() 
    {
        if (mBagModel != null && mPanelType == ClothPanelType.dye)
        {
            if (mDyeCostValue != null)
            {
                int costNum = GetDyeCostNum();
                mDyeCostValue.text = costNum.ToString();
                if (costNum > mBagModel.GetNumByTID(DYE_COST_ITEM_TID))
                    mDyeCostValue.color = Color.red ;
                else
                    mDyeCostValue.color = Color.white ;

                if (mCostIcon != null)
                    IconUtils.LoadIcon(mCostIcon, "Icon_Goods", new ItemData(DYE_COST_ITEM_TID).IconID);
            }
        }
    }

    /// <summary>
    /// Dye cost is 10 for each tried-on item whose part has a dye entry different from its current
    /// colour. For example, three try-ons with dye entries on two parts, one of them the same as
    /// its current colour, cost 10. Outside dye mode, or with a null list or map, the cost is 0.
    /// </summary>
    int GetDyeCostNum() 
    {
        if (mHumanAvatar != null && mPanelType == ClothPanelType.dye)
        {
            int num = 0;
            List<ItemData> items = mHumanAvatar.tryOns;             //试穿
            Dictionary<AvatarPartsType, int> dyeMap = mHumanAvatar.dyeMap;   //染色变化
            if (items == null || dyeMap == null)
                return 0;

            for (int i = 0; i < items.Count; i++)
            {
                ItemData item = items[i];
                AvatarPartsType partType = (AvatarPartsType)item.partType;
                if (dyeMap.ContainsKey(partType))
                {
                    int dyeId = dyeMap[partType];
                    if (dyeId != item.clothColorID)   //相同的不算消耗
                        num += 10;
                }
            }
            return num;
        }
        return 0;
    }
}
