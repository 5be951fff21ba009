/*
 * Represents one list row: Awake binds a type label, a value input and a modify button by child
 * path and forwards modify clicks to modifyClick. UpdateData fills the row, and GetInputValue
 * returns the possibly edited value.
 */
using System;
using UnityEngine;

public class PacketInfoListItem : PopContainer
{
    UILabel m_lblType;
    UIInput m_lblInput;
    UILabel m_lblModify;
    public Action modifyClick;

    /// <summary>
    /// Must run before UpdateData or GetInputValue, because it assigns the widget fields they use.
    /// </summary>
    public void Awake()
    {
        m_lblType = Find<UILabel>("lblType");
        m_lblInput = Find<UIInput>("spInput/lblValue");
        m_lblModify = Find<UILabel>("lblModify");
        UIEventListener.Get(m_lblModify.gameObject).onClick = OnModify;
    }

    private void OnModify(GameObject go)
    {
        if (modifyClick != null) modifyClick();
    }

    public void UpdateData(string type, string value)
    {
        m_lblType.text = type;
        m_lblInput.value = value;
    }

    public string GetInputValue()
    {
        return m_lblInput.value;
    }
}
