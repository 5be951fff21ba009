/*
 * Draws an item's description and sell info into one of several sibling panels under contextPart,
 * chosen by PartName.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ItemContextDrawer : ItemDrawer
{
	protected virtual string PartName
	{
		get
		{
			return "normal";
		}
	}

	/// <summary>
	/// Activates the child whose name equals PartName, hides the rest, and makes that child the
	/// root, so later GetObject paths resolve inside it. With no match, the item root stays the
	/// root.
	/// </summary>
	protected void SelectRoot(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		base.Draw(root, itemData, ref objectDic);
		GameObject contextPart = GetObject<Transform>("contextPart").gameObject;
		for (int i = 0; i < contextPart.transform.childCount; i++)
		{
			GameObject child = contextPart.transform.GetChild(i).gameObject;
			if (PartName.Equals(child.name))
			{
				mGameRoot = child;
				child.SetActive(true);
			}
			else
			{
				child.SetActive(false);
			}
		}
	}

	protected virtual void DoDraw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		GetObject<UILabel>("describe").text = itemData.itemTemplate.description;
		UILabel recycleTip = GetObject<UILabel>("recycleTip");
		// The recycle tip is optional; without it only the description is drawn.
		if (!(recycleTip != null))
		{
			return;
		}
		// can_sell 1 shows the sell price and the icon of the item template named by sell_type.
		// Any other value hides the tip.
		if (itemData.itemTemplate.can_sell == 1)
		{
			recycleTip.gameObject.SetActive(true);
			UILabel recycleNum = GetObject<UILabel>("recycleTip/recycleNum");
			recycleNum.text = itemData.itemTemplate.sell_price.ToString();
			UISprite recycleIcon = GetObject<UISprite>("recycleTip/recycleIcon");
			if (!(recycleIcon != null))
			{
				return;
			}
			ItemTemplate template = TemplateManager.inst.GetTemplate<ItemTemplate>(itemData.itemTemplate.sell_type);
			if (template != null)
			{
				IconUtils.LoadIcon(recycleIcon, "Icon_Goods", template.icon);
			}
		}
		else
		{
			recycleTip.gameObject.SetActive(false);
		}
	}

	public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		SelectRoot(root, itemData, ref objectDic);
		DoDraw(root, itemData, ref objectDic);
	}
}
