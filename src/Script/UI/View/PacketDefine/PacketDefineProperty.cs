/*
 * Shows a draggable pop-up form for editing the public properties of one object through
 * reflection. DoShow stores a PropertyInfo and the object, then toggles visibility. When the panel
 * shows, ToShow rebuilds the form through UpdateData, and Start does the same if data arrived
 * before it ran. UpdateData lists the properties of the stored property's declared type and reads
 * their current values from the stored object. Each row's modify link finds its row index in three
 * parallel lists, then OnSubmit parses the matching input's text and writes it back into that
 * object.
 */
using System;
using Interface.Base;
using System.Reflection;
using System.Collections.Generic;
using Protocol;
using UnityEngine;


public class PacketDefineProperty : PopContainer
{
    public PacketSenderView view;
    private List<string> _properties;
    private UIInput _textInput;
    private GameObject _formGo;
    private List<UILabel> labList = new List<UILabel>();

    /// <summary>
    /// Filled in row order together with labelGoList and inputGoList, so one index addresses the
    /// property, the modify link and the input of the same row.
    /// </summary>
    private List<PropertyInfo> propertyList;//所有参数

    private List<GameObject> labelGoList;//所有参数label的物体
    private List<GameObject> inputGoList;//所有参数Input的物体

    private UILabel pbNameLabel;

    private PropertyInfo property;
    private object instance;
    public override void Start()
    {
     
        base.Start();

        //遮罩
        var tilteBg = GameUITools.CreatRect(1136, 640, new Color32(30,30,30,200));
        AddChild(tilteBg.gameObject);

        var dragObj = base.gameObject.AddComponent<UIDragObject>();
        //为拖动目标指定panel自身
        dragObj.target = this.transform;
        // The collider covers the whole 1136x640 backdrop, so a drag can start anywhere on the
        // panel.
        base.gameObject.AddComponent<BoxCollider>().size = new Vector2(tilteBg.width, tilteBg.height);

        UILabel closeLbl = CreateLabel("[u]关闭[/u]",30,Color.red);
        closeLbl.transform.localPosition = new Vector3(500, 296, 0);
        closeLbl.gameObject.AddComponent<BoxCollider>().size = new Vector3(closeLbl.width, closeLbl.height);
        UIEventListener.Get(closeLbl.gameObject).onClick = OnClose;


        pbNameLabel = CreateLabel("",30,Color.white);
        pbNameLabel.transform.localPosition = new Vector3(250, 296, 0) ;
        
        // Start can run after DoShow; a null property means no data has arrived yet, so there is
        // nothing to build.
        if (property != null) UpdateData();
    }


    UILabel CreateLabel(string showStr, int fontSize, Color color)
    {
        UILabel lbl = GameUITools.CreatLab();
        AddChild(lbl.gameObject);
        lbl.text = showStr;
        lbl.fontSize = fontSize;
        lbl.color = color;
        lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
        AddChild(lbl.gameObject);
        return lbl;
    }

    /// <summary>
    /// Lazily created container for every generated row; UpdateData clears it first, so repeated
    /// calls don't stack old rows.
    /// </summary>
    private GameObject formGo
    {
        get
        {
            if (_formGo == null)
            {
                 _formGo = new GameObject();
                _formGo.transform.parent = gameObject.transform;
            }

            return _formGo;
        }
    }


    public void UpdateData()
    {
        GameUITools.ClearChild(formGo);
        // Row n is placed at y = 245 - n*60, with the name at x -395, the input at x -145 and the
        // modify link at x 5; the third row (count 2) sits at y 125.
        var beginX = -395;
        var beginY = 245;
        var count = 0;
        var propertyType = property.PropertyType;
        propertyList = new List<PropertyInfo>();
        labelGoList = new List<GameObject>();
        inputGoList = new List<GameObject>();
        var properties = GetProperties(propertyType);

        if (pbNameLabel) pbNameLabel.text = propertyType.Name;

        // With no properties the three lists stay empty and only a red tip is shown; it is
        // parented to formGo so the next rebuild clears it.
        if (properties.Length == 0)
        {
            UILabel tipLbl = CreateLabel(propertyType.Name + ", 该消息没有参数", 30,Color.red);
            tipLbl.transform.localPosition = new Vector3(beginX  + 150, beginY - count * 60);
            tipLbl.gameObject.AddComponent<BoxCollider>().size = new Vector3(tipLbl.width, tipLbl.height);
            tipLbl.gameObject.transform.parent = formGo.transform;
            return;
        }

        foreach (var fieldInfo in properties)
        {
            propertyList.Add(fieldInfo);
            var go = new GameObject();
            go.name = "row_" + (count + 1);
            go.transform.parent = formGo.transform;
            var keyStr = fieldInfo.Name + "(" + fieldInfo.PropertyType.Name + ")";  

            
            UILabel lbl = CreateLabel(keyStr, 30, Color.white);
            lbl.transform.localPosition = new Vector3(beginX, beginY - count * 60);
            lbl.gameObject.AddComponent<BoxCollider>().size = new Vector3(lbl.width, lbl.height);
            lbl.gameObject.transform.parent = go.transform;
			
            

            UILabel modifyLbl = CreateLabel("[u]修改[/u]", 30, Color.white);
            modifyLbl.transform.localPosition = new Vector3(beginX + 400, beginY - count * 60);
            modifyLbl.gameObject.AddComponent<BoxCollider>().size = new Vector3(modifyLbl.width, modifyLbl.height);
            UIEventListener.Get(modifyLbl.gameObject).onClick = OnSubmit;
            modifyLbl.gameObject.transform.parent = go.transform;
            // The modify link, not the name label, is stored, because OnSubmit receives the
            // clicked link and finds its row with IndexOf.
            labelGoList.Add(modifyLbl.gameObject);


   

            // Each row clones the shared textInput template found in the common view.
            UIInput input = GameUITools.AddNewChild<UIInput>(go, textInput.gameObject);
            UIWidget uiWidget = input.gameObject.GetComponent<UIWidget>();
            UILabel label = input.label;
            UIWidget uiWidget1 = label.gameObject.GetComponent<UIWidget>();
            object value = fieldInfo.GetValue(instance,null);
            // A null property value shows as an empty input.
            input.value = value != null ? value.ToString() : "";
            AddChild(input.gameObject);
            input.transform.localPosition = new Vector3(beginX + 250, beginY - count * 60);
            input.gameObject.transform.parent = go.transform;

            inputGoList.Add(input.gameObject);


            count = count + 1;
        }

    }

    private void OnSubmit(GameObject go)
    {
        // IndexOf returns -1 for an object that is not a current modify link, and the failure
        // message reports that index.
        var index = labelGoList.IndexOf(go);

        if (index < 0)
        {
            GameUITools.ShowMsg("修改失败, index=" + index, false);
            return;
        }

        var input = inputGoList[index];

        UIInput uiImput = input.GetComponent<UIInput>();

        PropertyInfo propertyInfo = propertyList[index];
        var str = uiImput.value;
        SetPropertyValue(propertyInfo, instance, uiImput.value);

    }



    private void SetPropertyValue(PropertyInfo info, object instance, string valueStr)
    {
        var typeOf = info.PropertyType;
        // Only string, int, float and long are accepted; any other type gets a message and the
        // object is left unchanged.
        if (!IsBaseType(typeOf))
        {
            GameUITools.ShowMsg("只能修改int,string,float,long类型数据", false);
            return;

        }

        // int.Parse, float.Parse and long.Parse throw on text that is not a number, so the write
        // and the success message are then skipped.
        object value = ConvertValue(typeOf, valueStr.Trim());
        info.SetValue(instance, value, null);

        GameUITools.ShowMsg("修改成功", false);
    }

    /// <summary>
    /// The string fallback at the end returns the text unchanged for any type other than the four
    /// handled here.
    /// </summary>
    private object ConvertValue(Type type, string valueStr)
    {
        if (type == typeof(string))
        {
            return valueStr;
        }
        else if (type == typeof(int))
        {
            return int.Parse(valueStr);
        }
        else if (type == typeof(float))
        {
            return float.Parse(valueStr);
        }
        else if (type == typeof(long))
        {
            return long.Parse(valueStr);
        }

        return (valueStr);
    }

    private UIInput textInput
    {
        get
        {
            if (_textInput == null)
            {
                _textInput = SystemController.commonView.Find<UIInput>("textInput");
            }

            return _textInput;
        }
    }

    /// <summary>
    /// Type.GetProperties() with no arguments returns every public property, static ones included.
    /// </summary>
    private PropertyInfo[] GetProperties(Type type)
    {
        PropertyInfo[] PropertyInfos = type.GetProperties();
        

        return PropertyInfos;
    }



    private bool IsBaseType(Type type)
    {
        return type == typeof(string)
               || type == typeof(int)
               || type == typeof(float)
               || type == typeof(long);
    }

    private List<string> properties
    {
        get
        {
            if (_properties == null)
            {
                _properties = new List<string>();
                _properties.Add("map_id");
                _properties.Add("currentposition");
                _properties.Add("terminalsition");
            }

            return _properties;
        }
    }



    private void OnClickLab(GameObject go)
    {
        

    }

    protected override void ToShow()
    {
        // Resets the position to the centre, since dragging moves the panel; rows are rebuilt only
        // while isShowing is true.
        this.transform.localPosition= Vector3.zero;
        if (isShowing) UpdateData();
        base.ToShow();
    }


    public void DoShow(PropertyInfo property, object instance)
    {
        this.property = property;
        this.instance = instance;
        // Show(!isShowing) toggles, so calling DoShow while the panel is visible hides it.
        Show(!isShowing);
    }

    public override void Dispose()
    {
        if (formGo != null)
        {
            GameUITools.ClearChild(formGo);
        }

        base.Dispose();
    }

}
