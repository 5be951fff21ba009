/*
 * Runs a two-slot equipment transfer panel, where slot 1 holds the origin item and slot 2 the
 * target. Clicking a card enters a selection state; ActItem then fills that slot and returns to
 * none. Every change goes through UpdatePanel, which refreshes the cards, the cost, the dimming
 * and the button in that order, because updateBtn reads the mCost that UpdateCost has just set.
 * The transfer click dispatches a request on the smithy model only when the last computed reason
 * equals OK.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class SmithyTransferView : UIContainer, ISmithyRightPanel {
	/// <summary>
	/// This is the sentinel reason; the transfer click shows any other reason text as a message
	/// instead of sending a request.
	/// </summary>
	readonly string OK = "ok";
	private string reason = "";
	int mCost = 0;
	/// <summary>
	/// The list must hold a SmithyModel at index 0 and a BagModel at index 1. A wrong type becomes
	/// null through `as`, and a null smithy model makes the transfer click do nothing.
	/// </summary>
	public void InjectOtherModelsSelf (List<IModel> modelsI) {
		this.mSmithyModel = modelsI [0] as SmithyModel;
		this.mBagModel = modelsI [1] as BagModel;
	}
	void OnEnable () {
	}
	void OnDisable () {
		Reset ();
	}
	/// <summary>
	/// Clears both slots and the state, which fires stateChangeCallBack if the state was not none,
	/// and undims the parent. The cards are not redrawn here.
	/// </summary>
	public void Reset () {
		state = PanelState.none;
		for (int i = 1; i <= 2; i++) {
			mItemDatas [i] = null;
		}
		LocalSetDark (this.mParentSp, false);
	}
	Dictionary<int,UIButton> mSelectBtns = new Dictionary<int, UIButton>();
	public Dictionary<int,ItemData> mItemDatas = new Dictionary<int, ItemData>();
	Dictionary<int, UILabel> mItemName = new Dictionary<int, UILabel>();
	Dictionary<int, UISprite> mPlusSp = new Dictionary<int, UISprite>();
	Dictionary<int, GameObject> mSelectGo = new Dictionary<int, GameObject>();
	Dictionary<int, GameObject> mChangeGo = new Dictionary<int, GameObject>();
	Dictionary<int, GameObject> mCard = new Dictionary<int, GameObject>();
	Dictionary<int, GameObject> mSelectFrame = new Dictionary<int, GameObject>();
	Dictionary<int, ItemIcon> mItemIcon = new Dictionary<int, ItemIcon>();
	UIButton mTransferBtn;
	GameObject mClickBg;
	public enum PanelState {
		none,
		selectOriginEquip,
		selectToEquip,
	}
	public void ActItem (ItemData itemData) {
		switch (state) {
		case PanelState.none:
		break;
		case PanelState.selectOriginEquip:
		// Picking the item already in this slot shows a message and keeps the selection state.
		// Picking the item held by the other slot moves it, because the other slot is cleared. A
		// null item empties the slot.
		if (itemData != null && itemData == this.mItemDatas [1]) {
			GameUITools.ShowMsg ("转移装备不能相同", false);
			return;
		}
		this.mItemDatas [1] = itemData;
		if (this.mItemDatas [1] == this.mItemDatas [2])
			this.mItemDatas [2] = null;
		break;
		case PanelState.selectToEquip:
		if (itemData != null && itemData == this.mItemDatas [2]) {
			GameUITools.ShowMsg ("转移装备不能相同", false);
			return;
		}
		this.mItemDatas [2] = itemData;
		if (this.mItemDatas [1] == this.mItemDatas [2])
			this.mItemDatas [1] = null;
		break;
		}
		state = PanelState.none;
		UpdatePanel ();
	}
	void UpdatePanel () {
		// The click background is active only while a selection is open, so that a click outside
		// the cards can cancel it.
		this.mClickBg.SetActive (state != PanelState.none);
		for (int i = 1; i <= 2; i++) {
			UpdateCard (i);
		}
		UpdateCost ();
		UpdateGray ();
		updateBtn ();
	}
	void updateBtn () {
		reason = "未知原因,请重试";
		SetGray (mTransferBtn.gameObject, true);
		// Checks run in order and the button stays gray unless all pass. For example, origin stage
		// 3 +5 against target stage 3 +5 fails on strength, while 3 +5 against 3 +2 goes on to the
		// gold check.
		if (mItemDatas == null || !mItemDatas.ContainsKey (1) || !mItemDatas.ContainsKey (2) || mItemDatas [1] == null || mItemDatas [2] == null) {
		} else if (mItemDatas [1].stage < mItemDatas [2].stage) {
			reason = "新装备的品阶不比旧装备的低，不需转移了";
		} else if (mItemDatas [1].stage == mItemDatas [2].stage && mItemDatas [1].strengthLevel <= mItemDatas [2].strengthLevel) {
			reason = "新装备的强化等级不比旧装备的低，不需转移了";
		} else if (mCost > SelfPlayer.inst [PlayerInfoType.Gold]) {
			reason = "金币不足";
		} else {
			reason = OK;
			SetGray (mTransferBtn.gameObject, false);
		}
	}
	public static void SetGray (GameObject go, bool isGrey) {
		GameUITools.SetGray (go, isGrey);
	}

	void UpdateGray () {
		switch (state) {
		case PanelState.none:
			// While a selection is open, the panel and its parent dim and only the card being
			// filled stays bright.
			LocalSetDark (gameObject, false);
			LocalSetDark (mParentSp, false);
			break;
		case PanelState.selectOriginEquip:
			LocalSetDark (gameObject, true);
			LocalSetDark (mParentSp, true);
			LocalSetDark (mCard [1], false);
			break;
		case PanelState.selectToEquip:
			LocalSetDark (gameObject, true);
			LocalSetDark (mParentSp, true);
			LocalSetDark (mCard [2], false);
			break;
		}
	}
	void LocalSetDark (GameObject go, bool isGray) {
		// Gray is about 0.5 on each channel with alpha 1. Passing true also recolors inactive
		// children, and labels are tinted through mixColor.
		float bright = 128f / 255f;
		Color col = new Color (bright, bright, bright);
		if (!isGray)
			col = new Color (1f, 1f, 1f, 1f);
		UILabel[] labels = go.GetComponentsInChildren<UILabel> (true);
		foreach (UILabel lb in labels) {
			lb.mixColor = col;
		}
		UISprite[] sps = go.GetComponentsInChildren<UISprite> (true);
		foreach (UISprite sp in sps) {
			sp.color = col;
		}
	}
	void UpdateCost () {
		if (mItemDatas [1] != null && mItemDatas [1].netData != null && mItemDatas [2] != null && mItemDatas [2].netData != null) {
			this.mCostPanel.SetActive (true);
			// The templates are keyed as "stage_strength", so an origin at stage 3 strength 5 uses
			// "3_5". Cost is the origin cost minus the target cost, floored at 0: 1000 minus 400
			// gives 600, while 400 minus 1000 gives 0.
			EquipTransferTemplate et1 = TemplateManager.inst.GetTemplate<EquipTransferTemplate> (mItemDatas [1].netData.stage + "_" + mItemDatas [1].netData.strength_level);
			EquipTransferTemplate et2 = TemplateManager.inst.GetTemplate<EquipTransferTemplate> (mItemDatas [2].netData.stage + "_" + mItemDatas [2].netData.strength_level);
			int cost = et1.cost - et2.cost;
			cost = Mathf.Max (cost, 0);
			mCost = cost;
			// The cost is passed as a one-entry material string together with the icon and label
			// lists built in Awake.
			SmithyStrengthView.updateMaterials ("[{3," + cost + "}]", mMatIcons, mMatNums, mBagModel);
		} else {
			mCostPanel.SetActive (false);
		}
	}
	void UpdateCard (int i) {
		bool isNull = !mItemDatas.ContainsKey (i) || mItemDatas [i] == null;
		ItemData itemData = null;
		if (!isNull)
			itemData = mItemDatas [i];
		mItemIcon [i].itemData = itemData;
		mItemName [i].gameObject.SetActive (!isNull);
		mPlusSp [i].gameObject.SetActive (isNull);
		mSelectGo [i].gameObject.SetActive (isNull);
		mChangeGo [i].gameObject.SetActive (!isNull);
		if (itemData != null) {
			mItemName [i].text = itemData.fullName;
		}
		// The frame shows when the state's numeric value equals the card index: selectOriginEquip
		// is 1 and selectToEquip is 2, while none is 0 and matches no card.
		mSelectFrame [i].SetActive (i == (int)state);
	}
	PanelState mState = PanelState.none;
	public PanelState state {
		get {
			return mState;
		}
		set {
			// The callback fires only on a real change, so assigning the same state is silent.
			if (value != mState) {
				mState = value;
				OnSelfStateChange ();
			}
		}
	}
	void OnSelfStateChange () {
		if (this.stateChangeCallBack != null)
			this.stateChangeCallBack (this);
	}
	public delegate void OnStateChange (SmithyTransferView view);
	public OnStateChange stateChangeCallBack;
	List<UISprite> mMatIcons = new List<UISprite> ();
	List<UILabel> mMatNums = new List<UILabel> ();
	GameObject mCostPanel;
	GameObject mParentSp;
	void Awake () {
		for (int i = 1; i <= 2; i++) {
			GameObject go = Find ("card" + i);
			mParentSp=gameObject.transform.parent.gameObject;
			// The index is copied so each closure keeps its own card number rather than the shared
			// loop variable.
			int index = i;
			UIButton btnSelect = Find<UIButton>("card"+i+"/selectBtn");
			mSelectBtns.Add(i, btnSelect);
			UIEventListener.VoidDelegate ClickOnCard = delegate(GameObject obj) {
				// Clicks are ignored while a selection is open, so the other card can't be chosen
				// until ActItem or the background ends it.
				if (state!=PanelState.none)
					return;
				if (index == 1)
					state = PanelState.selectOriginEquip;
				else
					state = PanelState.selectToEquip;
				UpdatePanel();
			};
			UIEventListener.Get(btnSelect.gameObject).onClick=ClickOnCard;
			UIEventListener.Get(Find("card"+i+"/plus")).onClick = ClickOnCard;
			// The icon click, the select button and the plus sprite all run the same handler.
			ItemIcon icon = ItemIcon.Create(null, Find("card"+i), 600, 2);
			icon.AddClickEvent(delegate(ItemIcon itemIcon) {
				ClickOnCard(null);			
			});
			icon.name = "icon";
			icon.transform.localPosition=new Vector3(0,30);
			mCard.Add(i,go);
			mItemIcon.Add(i,icon);
			mItemName.Add(i,Find<UILabel>("card"+i+"/name"));
			mSelectFrame.Add (i, Find ("card" + i + "/selectedFrame"));
			mPlusSp.Add(i, Find<UISprite>("card"+i+"/plus"));
			mSelectGo.Add(i, Find("card"+i+"/selectBtn/selectGo"));
			mChangeGo.Add(i, Find("card"+i+"/selectBtn/changeGo"));
			mItemDatas.Add (i, null);
			// These lists are zero-based and filled in order mat1, mat2, unlike the dictionaries
			// keyed 1 and 2.
			mMatNums.Add (Find<UILabel> ("cost/mat" + i + "/costNum"));
			mMatIcons.Add (Find<UISprite> ("cost/mat" + i + "/costIcon"));
		}
		mClickBg = Find ("clickBg");
		UIEventListener.Get(mClickBg).onClick=delegate(GameObject go) {
			// A background click cancels the selection without changing either slot.
			state=PanelState.none;
			UpdatePanel();
		};
		mCostPanel = Find ("cost");
		mTransferBtn = Find<UIButton> ("btnTransfer");
		UIEventListener.Get (mTransferBtn.gameObject).onClick = delegate(GameObject go) {
			// Transfer clicks are ignored during selection. The request carries the origin item_id
			// first and then the target's.
			if (state!=PanelState.none)
				return;
			if(mItemDatas != null && mItemDatas.ContainsKey(1) && mItemDatas.ContainsKey(2) && mItemDatas[1] != null && mItemDatas[2] != null)
			{
				if(reason.Equals(OK))
				{
					if(mSmithyModel != null)
						mSmithyModel.DispatchEvent(new CustomEvent("EVENT_SMITHY_REQUIRE_TRANSFER", new object[]{mItemDatas[1].netData.item_id, mItemDatas[2].netData.item_id}));
				}
				else
				{
					GameUITools.ShowMsg(reason, false);
				}
			}
			else
			{
				GameUITools.ShowMsg("请选中需要转移的装备", false);
			}
		};
	}

	SmithyModel mSmithyModel;
	BagModel mBagModel;
}
