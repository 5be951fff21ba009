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

	protected void SelectRoot(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		base.Draw(root, itemData, ref objectDic);
		GameObject gameObject = GetObject<Transform>("contextPart").gameObject;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
			if (PartName.Equals(gameObject2.name))
			{
				mGameRoot = gameObject2;
				gameObject2.SetActive(true);
			}
			else
			{
				gameObject2.SetActive(false);
			}
		}
	}

	protected virtual void DoDraw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		GetObject<UILabel>("describe").text = itemData.itemTemplate.description;
		UILabel @object = GetObject<UILabel>("recycleTip");
		if (!(@object != null))
		{
			return;
		}
		if (itemData.itemTemplate.can_sell == 1)
		{
			@object.gameObject.SetActive(true);
			UILabel object2 = GetObject<UILabel>("recycleTip/recycleNum");
			object2.text = itemData.itemTemplate.sell_price.ToString();
			UISprite object3 = GetObject<UISprite>("recycleTip/recycleIcon");
			if (!(object3 != null))
			{
				return;
			}
			ItemTemplate template = TemplateManager.inst.GetTemplate<ItemTemplate>(itemData.itemTemplate.sell_type);
			if (template != null)
			{
				IconUtils.LoadIcon(object3, "Icon_Goods", template.icon);
			}
		}
		else
		{
			@object.gameObject.SetActive(false);
		}
	}

	public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		SelectRoot(root, itemData, ref objectDic);
		DoDraw(root, itemData, ref objectDic);
	}
}
