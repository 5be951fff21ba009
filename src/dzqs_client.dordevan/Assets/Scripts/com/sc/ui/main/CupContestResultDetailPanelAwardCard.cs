/*
 * Shows a reward slot card that either carries a limit tip for an item template or is blanked.
 * SetItemFull picks the tip text from whether the item is a treasure box or template 3 or 5, with
 * the later checks taking priority.
 */
using UnityEngine;

class CupContestResultDetailPanelAwardCard : CupContestBaseInjectView
{
	UILabel		mNum;
	UILabel		mTip;
	UISprite	mIcon;
	UISprite	mBg;
	UISprite	mTan;

	private void Awake()
	{
		mNum = Find<UILabel>("name");
		mTip = Find<UILabel>("tip");
		mIcon = Find<UISprite>("icon");
		mBg = Find<UISprite>("bg");
		mTan = Find<UISprite>("tan");
	}

	public void SetItemFull(int tid)
	{
		gameObject.SetActive(true);
		mTan.gameObject.SetActive(true);
		mTip.gameObject.SetActive(true);
		mIcon.gameObject.SetActive(true);
		ItemData item = new ItemData(tid);
		IconUtils.LoadItemIcon(mIcon, tid);
		if (item.IsTreasureBox())
			mTip.text = "宝箱位已满";
		if (item.templateID == 3)
			mTip.text = "获得金币已到上限";
		if (item.templateID == 5)
			mTip.text = "获得经验已到上限";
	}

	public void SetEmpty()
	{
		// 情况归零，用于隐藏
		mTan.gameObject.SetActive(false);
		mTip.gameObject.SetActive(false);
		mBg.gameObject.SetActive(false);
	}
}
