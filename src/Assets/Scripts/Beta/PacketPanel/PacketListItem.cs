/*
 * Builds one row of the packet list. Awake looks up four child labels and sends clicks on the
 * check label to the checkClick delegate. UpdateData fills the number and time labels and shows or
 * hides the no-parameter tip.
 */
using System;
using UnityEngine;

public class PacketListItem : PopContainer
{
    private UILabel m_lblProtoNum;
    private UILabel m_lblTime;
    private UILabel m_lblCheck;
    private UILabel m_lblNoParamTips;

    public Action checkClick;
    
    public void Awake()
    {
        m_lblProtoNum = Find<UILabel>("lblProtoNum");
        m_lblTime = Find<UILabel>("lblTime");
        m_lblCheck = Find<UILabel>("lblCheck");
        m_lblNoParamTips = Find<UILabel>("lblNoParamTips");

        UIEventListener.Get(m_lblCheck.gameObject).onClick = OnCheckClick;
    }

    private void OnCheckClick(GameObject go)
    {
        // Nothing happens until a handler is assigned.
        if (checkClick != null)
            checkClick();
    }

    public void UpdateData(string protoNum, string time, bool isShowTips)
    {
        m_lblProtoNum.text = protoNum;
        m_lblTime.text = time;
        m_lblNoParamTips.gameObject.SetActive(isShowTips);
    }
}
