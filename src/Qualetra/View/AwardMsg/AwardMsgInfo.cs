/*
 * Describes one award message as a list of parts, each a fixed-width gap, a text label or a
 * sprite, plus optional callbacks and fly-icon data.
 */
using System.Collections.Generic;
using UnityEngine;


public class AwardMsgInfo
{
    private List<AwardMsgInfoItem> infoItemList = new List<AwardMsgInfoItem>();
    public OnInitCustom onInitCustom;
    public OnRemoveCustom onRemoveCustom;

    public FlyIconData flyIconData;

    public AwardMsgInfo() { }
    public AwardMsgInfo(string simple) { infoItemList.Add(new AwardMsgInfoItem(simple)); }
    /// <summary>
    /// The list is stored by reference, so later changes to it and AddMsgItem calls act on the same
    /// list.
    /// </summary>
    public AwardMsgInfo(List<AwardMsgInfoItem> list) { infoItemList = list; }

    public void AddMsgItem(AwardMsgInfoItem item)
    {
		infoItemList.Add(item);
    }

    public List<AwardMsgInfoItem> GetMsgItemList()
    {
        return infoItemList;
    }

    public AwardMsgDestination destination
    {
        get
        {
            AwardMsgDestination dest = AwardMsgDestination.None;
            
            return dest;
        }
    }

    public delegate void OnInitCustom(GameObject go, Dictionary<int, float> posXList);
    public delegate void OnRemoveCustom(GameObject go);

    public class FlyIconData
    {
        public int iconTemplate;
        public FlyIconData(int template) { iconTemplate = template; }
    }
}

public class AwardMsgInfoItem
{
    /// <summary>
    /// A new item defaults to Block, and each constructor sets the type that matches the fields it
    /// fills.
    /// </summary>
    public AwardMsgInfoItemType itemType = AwardMsgInfoItemType.Block;

    public int blockWidth = 0;
    public string text = "";
    public string atlasName = "";
    public string spriteName = "";

    public int spriteWidth = 0;
    public int spriteHeight = 0;

    public AwardMsgInfoItem(int w) { itemType = AwardMsgInfoItemType.Block; blockWidth = w; }
    public AwardMsgInfoItem(string text) { itemType = AwardMsgInfoItemType.Label; this.text = text; }
    /// <summary>
    /// Sprites default to 32 by 32 when no size is given.
    /// </summary>
    public AwardMsgInfoItem(string atlasName, string spriteName, int w = 32, int h = 32) 
    {
        itemType = AwardMsgInfoItemType.Sprite;
        this.atlasName = atlasName;
        this.spriteName = spriteName;
        spriteWidth = w;
        spriteHeight = h;
    }
}
