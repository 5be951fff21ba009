/*
 * Shows a pop-up detail view for one suit, with its name, stage label, icon and a fixed row of six
 * cloth cards filled from the suit's clothes. Data arrives either through Show, with an event
 * carrying the suit and a list of tried-on items, or through model injection. DoShow renders only
 * once the cloth model, bag model and suit are all set. Cards are built lazily from the prefab
 * passed to SetCardPrefab. Opening slides this panel in and an optional parent panel out, and
 * closing does the reverse.
 */
using System.Collections.Generic;
using Interface.Base;
using com.ralvezo.mdop;
using UnityEngine;

public class ClothSuitDetailPanel : PopContainer
{
    private IEvent mShowEvent = null;
    private const int CARD_NUM = 6;
    List<IModel> mModels;
    ClothModel mClothModel;
    BagModel mBagModel;

    private SuitData mSuitData;

    UILabel mName;
    UILabel mStageLabel;
    UISprite mSuitIcon;
    UISprite mStage;

    GameObject mCardPrefab;
    // card list;
    private List<ClothCard> mCards = new List<ClothCard>();
    private Dictionary<string, Object> obDic = new Dictionary<string, Object>();
	private List<ItemData> mTryOns;
    private ClothPosTween mPosTween;
	public ClothPosTween parentPanelPosTween;

    protected override void ToShow()
    {
        coverAlpha = 0.01f;
        base.ToShow();
        if (this.isShowing)
        {
            if(mShowEvent != null)
            {
                // The payload must be an object array holding the suit first and the tried-on
                // items second; a missing or shorter array hides the panel and stops here.
                object[] args = mShowEvent.eventData as object[];
                if (args == null || args.Length < 2)
                {
                    Show(false);
                    return;
                }
                mSuitData = args[0] as SuitData;
				mTryOns = args[1] as List<ItemData>; 
            }
            // Also runs when no event was given, redrawing with whatever suit is already held.
            DoShow();			
			
        }
    }

    public void Show(bool isShow = true, IEvent e = null)
    {
        // Kept for ToShow to unpack; passing null leaves the previously stored suit in place.
        mShowEvent = e;
        base.Show(isShow);
    }

    public override int[] OtherModelId
    {
        get { return new int[] { 22, 18, 16, 19, 14 }; }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mModels = modelsI;
        // Relies on the list order: index 0 must be the cloth model and index 1 the bag model,
        // otherwise the field stays null and DoShow does nothing.
        mClothModel = modelsI[0] as ClothModel;
        mBagModel = modelsI[1] as BagModel;

        ListenEvent();
        DoShow();
    }

    public override void Dispose()
    {
        UnListenEvent();
        base.Dispose();
    }

    void UnListenEvent()
    {
    }

    public void ListenEvent()
    {
        UnListenEvent();
    }
        
    #region Framework
    void Awake()
    {
        mName = this.Find<UILabel>("bgHolder/suitDetail/name");
        mStageLabel = this.Find<UILabel>("bgHolder/suitDetail/stageName");
        mSuitIcon = this.Find<UISprite>("bgHolder/suitDetail/icon");
        mStage = this.Find<UISprite>("bgHolder/suitDetail/stage");


        GameObject bg = Find("bgHolder");
        mPosTween = bg.AddMissingComponent<ClothPosTween>();
        UIEventListener.VoidDelegate closeListener = OnBtnClose;
        UIEventListener.Get(Find("buttonClose")).onClick = closeListener;
    }

    protected void OnBtnClose(GameObject go = null)
    {

        if (mPosTween != null)
        {
            // This panel closes only after its slide-out finishes, while the parent panel starts
            // sliding back in at once.
            mPosTween.DoTweenOut(() => { this.OnClose(go); });
            if (parentPanelPosTween != null)
                parentPanelPosTween.DoTweenIn();
        }
        else
        {
            this.OnClose(go);
        }
    }

    #endregion

    public void DoShow()
    {
        // Injection and the show event can arrive in either order and both call this, so drawing
        // happens only on whichever call comes after all three are set.
        if (mClothModel == null || mBagModel == null || mSuitData == null)
            return ;

		if (mPosTween != null)
		{
			mPosTween.DoTweenIn ();
            if (parentPanelPosTween != null)
                parentPanelPosTween.DoTweenOut();
		}

        mName.text = mSuitData.name;
        mStageLabel.text = "杯赛" + mSuitData.stage + "阶";
        IconUtils.LoadIcon(mSuitIcon, "Icon_Fashion", mSuitData.iconID);
        // The stage sprite appears only for stages 1 to 8; for example stage 3 uses panel_jiewei3,
        // while stage 0 or 9 hides the sprite although the label still prints the number.
        bool showStage = mSuitData.stage > 0 && mSuitData.stage <= 8;
        mStage.gameObject.SetActive(showStage);
        if (showStage)
            mStage.spriteName = "panel_jiewei" + (mSuitData.stage);

        UpdateCards();
		if (mTryOns != null)
		{
			UpdateCardsSelectState (mTryOns);
			// Cleared so the tried-on selection is applied once and not again on a later redraw.
			mTryOns = null;
		}
    }

    public void SetCardPrefab(GameObject cardPrefab)
    {
        mCardPrefab = cardPrefab;
        CreateCards();
    }

    public void CreateCards()
    {
        if(mCardPrefab == null)
            return;
        // Builds cards only when fewer than six exist, so repeated calls reuse the same cards.
        if (mCards == null || mCards.Count < CARD_NUM)
        {
            mCards = new List<ClothCard>();
            GameObject cards = Find("cards");
            for (int i = 1; i <= CARD_NUM; i++)
            {
                GameObject it = GameUITools.AddNewChild(cards, mCardPrefab);
                it.SetActive(true);
                if (it != null)
                {
                    it.name = "card" + i;
                    mCards.Add (NGUITools.AddMissingComponent<ClothCard> (it));
                }
            }
            
            //对新加入的panel执行一次重排
            UIGrid grid = cards.AddMissingComponent<UIGrid>();
            if (grid != null)
            {
                // Lays out the newly added cards in the grid immediately rather than waiting for
                // the next update.
                grid.repositionNow = true;
                grid.Reposition();
            }
        }
    }

    public void UpdateCards()
    {
        CreateCards();
        if (mSuitData != null && mSuitData.cloths != null)
        {
            List<ItemData> clothes = mSuitData.cloths;
            // Clothes beyond the sixth card are skipped; goods entries use the goods-specific
            // setter and other items the plain one.
            for (int i = 0; i < clothes.Count; i++)
            {
                if(i < mCards.Count)
                {
                    mCards[i].InjectOtherModels (mModels);
                    ClothGoodsData goods = clothes[i] as ClothGoodsData;
                    if (goods != null)
                    {
                        mCards[i].SetGoodsData(goods);
                    }
                    else
                        mCards[i].SetData(clothes[i]);
                }
            }
            // Leftover cards are blanked; for example, a four-piece suit fills cards 0 to 3 and
            // empties cards 4 and 5.
            for (int i = clothes.Count; i < mCards.Count;i++ )
            {
                mCards[i].SetEmpty();
            }

        }
    }

    void ShowData(IEvent e)
    {
        Show(true, e);
    }
    void UpdateCards(IEvent e)
    {
        UpdateCards();
    }

    int mDataNums
    {
        get {
            // Gives zero when no suit or cloth list is set, which limits the selection loops to
            // cards that hold a cloth.
            if (mSuitData != null && mSuitData.cloths != null)
            {
                return mSuitData.cloths.Count;
            }
            return 0;
        }  
    }

    public void UpdateCardsSelectState(List<ItemData> items)
    {
        if (isShowing)
        {
            int i = 0;
            // Clears the equipped mark on every card holding a cloth; nothing happens while the
            // panel is hidden.
            for (; i < mDataNums && i < mCards.Count; i++)
			{
				mCards [i].UpdateEquiped (false);
			}
            // For each item, marks the first card whose UpdateEquipedState accepts it, then moves
            // on to the next item.
            for (int j = 0; j < items.Count; j++)
            {
                for (i = 0; i < mDataNums && i < mCards.Count; i++)
                    if (mCards[i].UpdateEquipedState(items[j]))
                        break;
            }
        }

    }
}
