/*
 * Shows a protocol message in a scrolling recycled list, lets the user edit its fields and can
 * send it. Open takes a three-item list {message or list, protocol number, time}. For a list
 * message it makes one row per element, and every row shares the list's indexer property. For any
 * other message it makes one row per public property. Showing the panel runs UpdateData, which
 * rebuilds the list view; the view then calls GetItemCount and OnUpdateItem for each cell. A
 * cell's modify click reaches OnSubmit. That method opens class-typed values in a nested detail
 * panel, or parses the typed text back into the message or list and reports list edits through the
 * callback.
 */
using System;
using Interface.Base;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class PacketInfoPanel : PopContainer
{

    public PacketSenderView view;
    private List<object> data;
    UIButton m_btnClose;
    UIButton m_btnSend;
    UILabel m_lblProtoNum;
    PacketInfoListItem m_listItem;
    CircleListView m_listView;
    UILabel m_noParamTips;
    int m_propertyLenth;
    int m_totalPropertyLenth;
    List<PropertyInfo> m_propertyList = new List<PropertyInfo>();
    bool m_IsPropertyItemClass;
    bool m_IsShowList = false;
    /// <summary>
    /// Holds list elements by row index while a list is shown; list edits are written here and
    /// passed to the callback.
    /// </summary>
    List<object> m_objectList = new List<object>();

    Action<object> m_callback;


    /// <summary>
    /// m_btnSend is assigned in Awake, so this must be called after Awake has run.
    /// </summary>
    public void HideSendButton()
    {
        m_btnSend.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开面板，pb为{消息(或列表), 协议号, 时间}
    /// </summary>
    public void Open(List<object> pb, Action<object> callback)
    {
        data = pb;
        m_callback = callback;
        m_objectList.Clear();
        m_IsShowList = data[0] is System.Collections.IList;
        if (m_IsShowList)
        {
            // 列表每一项一行
            PropertyInfo itemProperty = data[0].GetType().GetProperty("Item");
            m_propertyList.Clear();
            foreach (object item in (System.Collections.IList)data[0])
            {
                m_objectList.Add(item);
                m_propertyList.Add(itemProperty);
            }
            // False makes OnUpdateItem show each element's ToString() rather than reading the
            // indexer from it.
            m_IsPropertyItemClass = false;
        }
        else
        {
            // m_IsPropertyItemClass is left as it was here; it is only read in the list branch.
            GetProperties(data[0].GetType());
        }
        Show(true);
    }

    public void Awake()
    {
        m_btnClose = Find<UIButton>("btnClose");
        m_btnSend = Find<UIButton>("btnSend");
        m_lblProtoNum = Find<UILabel>("lblProtoNum");
        m_listItem = Find<PacketInfoListItem>("listItem");
        m_noParamTips = Find<UILabel>("lblNoParamTips");

        UIEventListener.Get(m_btnClose.gameObject).onClick = OnClose;
        UIEventListener.Get(m_btnSend.gameObject).onClick = OnSend;
        // Runs after the finds above, because getOriginalItem hands the list view m_listItem as
        // the cell template.
        InitListView();
    }

    protected override void OnClose(GameObject go = null)
    {
        Show(false);
        // The panel destroys itself on close, so it is not reused after OnClose.
        DestroyUtil.Destroy(this.gameObject);
    }

    void InitListView()
    {
        CircleListViewDelegate viewDelegate = new CircleListViewDelegate();
        // 70-pixel cells in a 500-pixel-high viewport give about seven visible rows.
        viewDelegate.cellWidth = 550;
        viewDelegate.cellHeight = 70;
        viewDelegate.width = 600;
        viewDelegate.height = 500;
        viewDelegate.movement = UIScrollView.Movement.Vertical;
        viewDelegate.getItemCount = GetItemCount;
        viewDelegate.getOriginalItem = () =>
        {
            return m_listItem.gameObject;
        };
        viewDelegate.onUpdateItem = OnUpdateItem;
        m_listView = CircleListView.Create(this.gameObject, viewDelegate);
        m_listView.gameObject.transform.localPosition = new Vector3(-200, -20);
        m_listView.SetScrollViewDepth(100);
    }

    private int GetItemCount()
    {
        return m_propertyList.Count;
    }

    private void OnUpdateItem(GameObject go, int index)
    {
        PacketInfoListItem script = go.GetComponent<PacketInfoListItem>();
        // Cells are recycled, so the click handler is rebound on every update to capture the row
        // index now shown.
        script.modifyClick = () => OnSubmit(go, index);


        PropertyInfo property = null;
        string type = "";
        object value = null;
        var backValue = data[0];

        if (m_IsShowList)
        {
            property = m_propertyList[index];
            type = property.Name + "(" + property.PropertyType.Name + ")";
            if (m_IsPropertyItemClass)
                value = property.GetValue(m_objectList[index], null);
            else
                value = m_objectList[index].ToString();
        }
        else
        {
            property = m_propertyList[index];
            type = property.Name + "(" + property.PropertyType.Name + ")";
            value = property.GetValue(backValue, null);
        }

        if (value == null)
        {
            script.UpdateData(type, "null");
        }
        else
        {
            script.UpdateData(type, value.ToString());
        }
    }

    private void OnSend(GameObject go)
    {
        // Unboxing with (short) requires data[1] to hold a boxed short; a boxed int would throw
        // InvalidCastException.
        view.SendTestPacket(data[0], (short)(data[1]));
        GameUITools.ShowMsg("发送消息" + data[0].GetType().Name + "成功", false);
    }

    public void UpdateData()
    {
        m_lblProtoNum.text = "cs_" + data[1];

        // Without the tips label the method stops here and the list view is not rebuilt.
        if (m_noParamTips == null) return;

        if (m_propertyList.Count == 0)
        {
            m_noParamTips.text = data[0].GetType().Name + ", 该消息没有参数";
            m_noParamTips.gameObject.SetActive(true);
            m_listView.gameObject.SetActive(false);
        }
        else
        {
            m_noParamTips.gameObject.SetActive(false);
            m_listView.gameObject.SetActive(true);
            m_listView.Rebuild();
        }
    }

    private void OnSubmit(GameObject go, int index)
    {
        if (index < 0)
        {
            GameUITools.ShowMsg("修改失败, index=" + index, false);
            return;
        }

        var item = go.GetComponent<PacketInfoListItem>();
        PropertyInfo propertyInfo = m_propertyList[index];

        if (m_IsShowList)
        {
            // string is a class but is convertible, so only other class types, such as nested
            // messages, open a detail panel with the same protocol number and the current time.
            if (!IsConvertableType(propertyInfo.PropertyType) && propertyInfo.PropertyType.IsClass)
            {
                var temp = m_objectList[index];
                var defineData = new List<object>();
                defineData.Add(temp);
                defineData.Add(data[1]);
                defineData.Add(DateTime.Now);
                view.ShowDetailInfoPanel(defineData, null);
                return;
            }
            var value = item.GetInputValue();
            // For char elements the raw input string is stored in m_objectList and passed to the
            // callback; the list in data[0] is not written.
            if (propertyInfo.PropertyType == typeof(char))
            {
                m_objectList[index] = value;
                var type = propertyInfo.Name + "(" + propertyInfo.PropertyType.Name + ")";
                item.UpdateData(type, value);

                GameUITools.ShowMsg("修改成功", false);
                if (m_callback != null) m_callback(m_objectList);
                return;
            }

            // The trimmed text is parsed and written to both m_objectList and the original list;
            // input " 42 " on an "Item(Int32)" row stores the int 42.
            m_objectList[index] = ConvertValue(propertyInfo.PropertyType, value.Trim());
            ((System.Collections.IList)data[0])[index] = m_objectList[index];
            GameUITools.ShowMsg("修改成功", false);
            if (m_callback != null) m_callback(m_objectList);
        }
        else
        {
            if (!IsConvertableType(propertyInfo.PropertyType) && propertyInfo.PropertyType.IsClass)
            {
                var temp = propertyInfo.GetValue(data[0], null);
                var defineData = new List<object>();
                defineData.Add(temp);
                defineData.Add(data[1]);
                defineData.Add(DateTime.Now);
                view.ShowDetailInfoPanel(defineData,
                    (backValue) =>
                    {
                        Type backType = data[0].GetType();
                    });
                return;
            }

            var valueStr = item.GetInputValue();
            SetPropertyValue(propertyInfo, data[0], valueStr);
        }
    }

    private void SetPropertyValue(PropertyInfo info, object instance, string valueStr)
    {
        Type typeOf = info.PropertyType;
        // From OnSubmit, this branch is reached only by value types outside the six base types,
        // such as double or an enum.
        if (!IsBaseType(typeOf))
        {
            if (typeOf.Name.IndexOf("List") >= 0)
            {
                GameUITools.ShowMsg("暂不支持修改List类型数据", false);
            }
            else
            {
                object backValue = info.GetValue(instance, null);
                view.ShowPacketDefineProperty(info, backValue);
            }

            return;
        }

        // ConvertValue has no char case, so a char property receives the text unchanged as a
        // string.
        object value = ConvertValue(typeOf, valueStr.Trim());
        info.SetValue(instance, value, null);

        GameUITools.ShowMsg("修改成功", false);
    }

    private object ConvertValue(Type type, string valueStr)
    {
        if (type == typeof(string))
        {
            return valueStr;
        }
        if (type == typeof(int))
        {
            return int.Parse(valueStr);
        }
        if (type == typeof(float))
        {
            return float.Parse(valueStr);
        }
        if (type == typeof(long))
        {
            return long.Parse(valueStr);
        }

        // bool.Parse accepts "true" or "false" in any letter case and throws on other text.
        if (type == typeof(bool))
        {
            return bool.Parse(valueStr);
        }

        return (valueStr);
    }

    /// <summary>
    /// Matches IsBaseType except for char; OnSubmit uses it to decide which class types open a
    /// detail panel.
    /// </summary>
    private bool IsConvertableType(Type type)
    {
        if (type == typeof(string))
        {
            return true;
        }
        if (type == typeof(int))
        {
            return true;
        }
        if (type == typeof(float))
        {
            return true;
        }
        if (type == typeof(long))
        {
            return true;
        }

        if (type == typeof(bool))
        {
            return true;
        }

        return false;

    }

    private void GetProperties(Type type)
    {
        PropertyInfo[] fieldInfos = type.GetProperties();

        // Cleared first so that reopening the panel does not duplicate rows.
        m_propertyList.Clear();
        for (int i = 0; i < fieldInfos.Length; i++)
        {
            m_propertyList.Add(fieldInfos[i]);
        }
    }

    private bool IsBaseType(Type type)
    {
        return type == typeof(bool)
               || type == typeof(string)
               || type == typeof(int)
               || type == typeof(float)
               || type == typeof(long)
               || type == typeof(char);
    }

    protected override void ToShow()
    {
        // Re-centres the panel and refreshes the label and list only while isShowing is true.
        this.transform.localPosition = Vector3.zero;
        if (isShowing) UpdateData();
        base.ToShow();
    }
}
