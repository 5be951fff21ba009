/*
 * Builds a one-line message from labels, icon sprites and blank gaps taken from an AwardMsgInfo,
 * and centres it over a background. Show(info) stores the info and calls Show(true); ToShow then
 * builds the line when shown and clears it when hidden. The left edge of each item, relative to
 * the centre, goes to info.onInitCustom so the caller can place extra objects in iconContainer.
 * DoClose removes the built children, clears those offsets and calls onRemoveCustom.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardMsg : PopContainer
{
    /// <summary>
    /// Lower bound for the background width, in pixels.
    /// </summary>
    public const int MIN_BG_WIDTH = 290;

    private AwardMsgInfo info;
    public GameObject bgContainer;
    public GameObject iconContainer;
    private UIWidget posAdapter;
    private UILabel textOriginal;
    private UISprite spriteOriginal;
    /// <summary>
    /// Item index to left x edge; after DoShow the edges are measured from the line's centre.
    /// </summary>
    private Dictionary<int, float> posXList = new Dictionary<int, float>();

    void Awake()
    {
        bgContainer = Find("bgContainer");
        iconContainer = Find("iconContainer");
        posAdapter = Find<UIWidget>("bgContainer/posAdapter");
        textOriginal = Find<UILabel>("textOriginal");
        spriteOriginal = Find<UISprite>("spriteOriginal");
    }
    public void Show(AwardMsgInfo info)
    {

        this.info = info;
        Show(true);

    }

    private void DoShow()
    {
        // Clearing first keeps a repeated show from duplicating children or adding an existing
        // dictionary key, which would throw.
        DoClose();
        float contentW = 0;
        int objCount = 0;
        List<AwardMsgInfoItem> itemInfoList = info.GetMsgItemList();
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            // Records the left edge before the width is added; Block items get an entry too.
            posXList.Add(objCount, contentW);
            objCount++;
            if (itemInfoList[i].itemType == AwardMsgInfoItemType.Label)
            {
                UILabel textTemp = GameUITools.AddNewChild<UILabel>(posAdapter.gameObject, textOriginal.gameObject);
                textTemp.text = itemInfoList[i].text;
                // Forces the label to recompute its size so width reflects the new text.
                textTemp.Update();
                textTemp.transform.localPosition = new Vector3(contentW, 0, 0);
                contentW += textTemp.width;
            }
            else if (itemInfoList[i].itemType == AwardMsgInfoItemType.Sprite)
            {
                UISprite spriteTemp = GameUITools.AddNewChild<UISprite>(posAdapter.gameObject, spriteOriginal.gameObject);
                IconUtils.LoadIcon(spriteTemp, itemInfoList[i].atlasName, itemInfoList[i].spriteName);
                spriteTemp.width = itemInfoList[i].spriteWidth;
                spriteTemp.height = itemInfoList[i].spriteHeight;
                spriteTemp.transform.localPosition = new Vector3(contentW, 0, 0);
                // Advances by the requested width, not by the loaded sprite's own size.
                contentW += itemInfoList[i].spriteWidth;
            }
            else if (itemInfoList[i].itemType == AwardMsgInfoItemType.Block)
            {
                contentW += itemInfoList[i].blockWidth;
            }
        }
        posAdapter.width = (int)contentW;
        // Centres the line: content width 200 puts the left edge at -100.
        posAdapter.transform.localPosition = new Vector3(-contentW / 2, 0, 0);
        // 26 pixels of padding: content 200 gives 226, raised to 290; content 300 gives 326.
        int bgW = (int)contentW + 26;
        if (bgW < MIN_BG_WIDTH)
        {
            bgW = MIN_BG_WIDTH;
        }
        bgContainer.GetComponent<UISprite>().width = bgW;
        // Keys run 0..Count-1 without gaps, so indexing by i is valid; with width 200, an edge at
        // 50 becomes -50.
        for (int i = 0; i < posXList.Count; i++)
        {
            float offset = -contentW / 2;
            posXList[i] += offset;
        }
        if (info.onInitCustom != null) info.onInitCustom(iconContainer, posXList);
    }

    private void DoClose()
    {
        ClearItems();
        posXList.Clear();
        // Before any Show call, info is null and the remove hook is skipped.
        if (info != null && info.onRemoveCustom != null && iconContainer != null) info.onRemoveCustom(iconContainer);
    }

    private void ClearItems()
    {
        // Children are collected first and destroyed afterwards, so destroying one does not
        // disturb the index walk.
        List<Transform> childList = new List<Transform>();
        if (posAdapter != null && posAdapter.transform != null)
        {
            for (int i = 0; i < posAdapter.transform.childCount; i++)
            {
                childList.Add(posAdapter.transform.GetChild(i));
            }
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i] != null) GameUITools.Destroy(childList[i].gameObject);
            }
        }
    }

    protected override void ToShow()
    {
        base.ToShow();
        // Read after base.ToShow, so the branch follows the state that base.ToShow leaves.
        if (isShowing)
        {
            DoShow();
        }
        else
        {
            DoClose();
        }
    }

    public override void Dispose()
    {
        DoClose();
        base.Dispose();
    }
}
