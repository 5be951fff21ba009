/*
 * Builds and refreshes the equipment slot row in the bag's player panel. Awake clones the "equip1"
 * template into six slots, labels each one from the parallel name arrays and puts an ItemIcon in
 * it. UpdateEquips then fills every icon from the injected BagModel and hides a slot's placeholder
 * flag once the slot holds an item. Clicking a filled icon opens the shared bag detail panel at a
 * fixed spot, and clicking an empty one hides that panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

public class BagEquipIcons : BagBaseInjectView
{
	private const int EQUIP_NUM = 6;
	private const float POS_X = -250;
	private const float POS_Y = -40;

	private List<ItemIcon> mIcons = new List<ItemIcon>();
	private List<GameObject> mBgContents = new List<GameObject>();
	private List<UISprite> mIconFlags = new List<UISprite>();
	private BagItemDetailPanel mItemDetailPanel;

	private readonly string[] EQUIP_BG_NAMES = new string[] { "panel_wuqi", "panel_erhuan", "panel_xunzhang", "panel_yaodai", "panel_jiezhi", "panel_shouzhuo" };
	private readonly string[] EQUIP_LABEL_NAMES = new string[] { "武器", "耳环", "勋章", "腰带", "戒指", "手镯" };
	/// <summary>
	/// Maps slot index to equipment sub type; a non-positive entry, here slot 0, is looked up by a
	/// separate fixed type pair in GetDataByIndex.
	/// </summary>
	private readonly int[] INDEX_TO_EQUIP_SUB_TYPE = new int[] { -1, 5, 3, 4, 2, 6 };

	public int iconCompShowMask
	{
		get
		{
			return 34;
		}
	}

	private void Awake()
	{
		GameObject original = Find("equip1");
		if (original != null)
		{
			// Starts at 2 because the template itself is slot 1.
			for (int ii = 2; ii <= EQUIP_NUM; ii++)
			{
				GameObject equipI = GameUITools.AddNewChild(gameObject, original);
				equipI.name = "equip" + ii;
			}
		}

		mBgContents = new List<GameObject>();
		mIcons = new List<ItemIcon>();
		for (int ii = 1; ii <= EQUIP_NUM; ii++)
		{
			UISprite flagSprite = this.Find<UISprite>("equip" + ii + "/content/flag");
			if (flagSprite != null) flagSprite.spriteName = EQUIP_BG_NAMES[ii - 1];
			mIconFlags.Add(flagSprite);
			UILabel nameLabel = this.Find<UILabel>("equip" + ii + "/content/name");
			if (nameLabel != null) nameLabel.text = EQUIP_LABEL_NAMES[ii - 1];

			mBgContents.Add(Find("equip" + ii + "/content"));

			ItemIcon item = ItemIcon.Create(null, Find("equip" + ii + "/bg"), 100, iconCompShowMask);
			item.AddClickEvent(OnclickIcon);
			item.gameObject.transform.localPosition = new Vector3(0, 0);
			mIcons.Add(item);
		}

		UIGrid grid = Find<UIGrid>("");
		if (grid != null)
		{
			grid.cellHeight = 160;
			grid.cellWidth = 356;
			grid.repositionNow = true;
			grid.Reposition();
		}

		mItemDetailPanel = BagItemDetailPanel.instance;
	}

	public void Show(bool isShow)
	{
		gameObject.SetActive(isShow);
	}

	private ItemData GetDataByIndex(int index)
	{
		// Returns null before models are injected or for an index outside the six slots; e.g.
		// index 3 maps to sub type 4 and asks for GetEquipByType(2, 4).
		if (mBagModel == null || index < 0 || index >= INDEX_TO_EQUIP_SUB_TYPE.Length)
			return null;
		int sub = INDEX_TO_EQUIP_SUB_TYPE[index];
		if (sub > 0)
			return mBagModel.GetEquipByType(2, sub);
		else
			return mBagModel.GetEquipByType(3, 4);
	}
	public void UpdateEquips()
	{
		for (int iindex = 0; iindex < mIcons.Count; iindex++)
		{
			ItemIcon icon = mIcons[iindex];
			UISprite flag = null;
			if (iindex < mIconFlags.Count) flag = mIconFlags[iindex];
			ItemData itemData = GetDataByIndex(iindex);
			if (icon != null)
			{
				icon.itemData = itemData;
			}
			if (flag != null)
			{
				// The placeholder flag is visible only while the slot is empty.
				flag.gameObject.SetActive(itemData == null);
			}
		}
	}

	//-------------------- 点击物品图标 ----------------------//
	/// <summary>悬浮显示详细物品信息</summary>
	/// <param name="itemIcon">物品图标</param>
	private void OnclickIcon(ItemIcon itemIcon)
	{
		if (itemIcon != null && itemIcon.itemData != null)
		{
			// Passes a zero button mask and isClickCoverClose false, which in ShowItem also turns
			// off the cover panel.
			if (mItemDetailPanel != null) mItemDetailPanel.ShowItem(itemIcon.itemData, POS_X, POS_Y, 0, false, 0);
		}
		else
		{
			if (mItemDetailPanel != null) mItemDetailPanel.Show(false);
		}
	}
}
