/*
 * Prompt row variant with a 304-pixel line and no talk background. Its click setup keeps drag
 * scrolling but clears the click handler, so tapping does not open the chat panel.
 */
using UnityEngine;
using Interface.Base;

public class MainPromptChatItem : PromptChatItem
{
    public override void SetRichTextDefaultLineWidth()
    {
        richText.SetLineWidth(304);
    }

    protected override bool showTalkBg
    {
        get { return false; }
    }

    protected override void RegisterClickFunc()
    {
        //设置 prop chat 拖拽功能_______________
        UIDragScrollView comp = gameObject.GetComponent<UIDragScrollView>();
        if (comp != null)
            DestroyImmediate(comp);
        gameObject.AddComponent<UIDragScrollView>();
        // Clearing onClick drops any handler a previous registration set on this object.
        UIEventListener.Get(gameObject).onClick = null;
    }

    public void HandleOnClick(GameObject go)
    {
        DebugUtil.Log("Touch On Main Prompt");
    }
}
