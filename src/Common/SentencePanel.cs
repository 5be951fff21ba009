/*
 * Builds a grid of nine clickable preset chat sentences the first time the panel is shown, and
 * turns a click on any of them into an event on the chat model carrying that sentence's text. Init
 * must be called with the model before Show(true), because building the grid reads the sentence
 * texts from the model and clicks dispatch through it.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

class SentencePanel: MonoBehaviour
{
    private List<GameObject> mLabels = new List<GameObject>();
    private ChatModel mChatModel;
    private bool mInitDone = false;

    void InitComponents()
    {
        if (mInitDone)
        {
            return;
        }
        mInitDone = true;
        GameObject go = GameUITools.FindChild(this.gameObject, "sentenceItem");
        UIEventListener.Get(go).onClick = OnClickSentence;
        UILabel ul = GameUITools.FindChild<UILabel>(go,"inputLabel");
        ul.text = mChatModel.GetChatSentence(1);
        UnityEngine.Vector3 itemPos = go.transform.localPosition;
        for (int i = 2; i <= 9; i++)
        {
            GameObject newGo = NGUITools.AddChild(gameObject, go);
            UIEventListener.Get(newGo).onClick = OnClickSentence;
            // Items are laid out three per row, starting from the template's position: for i=5,
            // index 4 gives column Repeat(4,3)=1 (x +268) and row Floor(4/3)=1 (y -109).
            newGo.transform.localPosition = new Vector3(UnityEngine.Mathf.Repeat(i-1,3) * 268f + itemPos.x, UnityEngine.Mathf.Floor((i-1) / 3f) * (-109f) + itemPos.y, itemPos.z);
            UILabel ul1 = GameUITools.FindChild<UILabel>(newGo,"inputLabel");
            ul1.text = mChatModel.GetChatSentence(i);
        }
    }

    public void Init(ChatModel chatModel)
    {
        mChatModel = chatModel;
    }

    public void  Show(bool isShow = true, int depth = 100)
    {
        if (isShow)
        {
            gameObject.SetActive(true);
            InitComponents();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    
    private void OnClickSentence(GameObject go)
    {
        UILabel ul = GameUITools.FindChild<UILabel>(go,"inputLabel");
        mChatModel.DispatchEvent(new CustomEvent("eventTouchOnSentence", ul.text));
    }
}
