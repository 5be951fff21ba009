/*
 * Builds a popup panel listing numbered guide entries as clickable underlined labels in columns of
 * 14, plus a close link, a text input cloned from a shared template and a submit link. Labels are
 * made through CreateLabel, which gives them a left pivot, a collider and the OnClickLab handler.
 * The panel asks the host for model id 1 and keeps the injected model as a SystemModel. ToShow
 * recentres the panel and refreshes data only when it is already showing.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class GuideGmPanel : PopContainer
{
    public PacketSenderView view;
    
    private List<string> _properties;
    private UIInput _textInput;
    private UIInput input;
    private GameObject _formGo;
    private List<UILabel> labList = new List<UILabel>();
    private UILabel pbNameLabel;

    private SystemModel systemModel;

    /// <summary>
    /// Finds the shared "textInput" widget in commonView on first access and caches it; Start
    /// clones it as the prototype for this panel's input.
    /// </summary>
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


    public override void Start()
    {
     
        base.Start();

        //遮罩
        var tilteBg = GameUITools.CreatRect(1136, 640, new Color32(30,30,30,200));
        AddChild(tilteBg.gameObject);

        UILabel closeLbl = CreateLabel("[u]关闭[/u]",20);
        closeLbl.transform.localPosition = new Vector3(500, 296, 0);

        BoxCollider boxCollider = closeLbl.gameObject.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(100,50);
        boxCollider.center = Vector3.zero;
        // UIEventListener.Get returns the listener CreateLabel already set up, so this assignment
        // replaces OnClickLab with OnClose for the close label.
        UIEventListener.Get(closeLbl.gameObject).onClick = OnClose;

        var startX = -428f;
        var startY = 220f;
        var gapY = -35f;

        // Each row pairs a guide id with its title; the id is shown in the label text and also
        // becomes the label's GameObject name.
        string[,]guideContent = {{"101" , "接受任务"},
        {"201","对话触发战斗"},
        {"301" , "使用技能2"},
        {"401" , "升级技能2"},
        {"501" , "招募风行"},
        {"601" , "风行上阵"},
        {"701" , "使用技能3"},
        {"801" , "升级风行"},
        {"901" , "挑战副本101"},
        {"1001" , "再升级风行"},
        {"1101" , "进阶风行"},
        {"1201" , "再挑战副本101"},
        {"1301" , "招募拍拍熊"},
        {"1401" , "拍拍熊上阵"},
        {"1501" , "试练塔1"},
        {"1601" , "天梯排位赛"},
        {"1701" ,"签到"},
        {"1801" , "强化武器"},
        {"1901" , "日常任务"},
        {"2001" ,"使用技能4"},
        {"2101" ,"武器升星"},
        {"2201" ,"环任务"},
        {"2301" , "商城"},
        {"2401" , "公会"},
        {"2501" , "天赋"},
        {"2601" , "大乱斗介绍"},
        {"6101" , "酒馆系统"},
        {"6102" , "布阵系统"},
        {"6103" , "副本系统"},
        {"6104" , "锻造系统"},
        {"6105" , "技能系统"},
        {"6106" , "公会系统"},
        {"6107" , "商城系统"},
        {"6108" , "签到系统"},
        {"6109" , "天梯系统"},
        {"6110" , "试练塔系统"},
        {"6111" , "环任务系统"}};


        var rows = guideContent.GetLength(0);
        var Colomn = 14;
        for (int i =0;i<rows;i++)
        {
            var id = guideContent[i,0];
            var guideContentStr = guideContent[i, 1];
            UILabel lbl = CreateLabel((i + 1) + "、 [u]" + guideContentStr + "_" + id + "[/u]",20);
            // Because i/Colomn is integer division, it already gives the column index and
            // CeilToInt leaves it unchanged. Columns are 363 apart (-428 to -65), and rows step 35
            // down; for example, i=15 lands at (-65, 185).
            lbl.transform.localPosition = new Vector3(startX + (-65-startX)*Mathf.CeilToInt(i/Colomn), startY + i % Colomn * gapY);
            // Naming the object by id lets a click handler that receives only the GameObject read
            // which guide was chosen.
            lbl.gameObject.name = id;
            
        }

        // Clones the template input as a child of this panel. The default value "101" is the first
        // guide id in the table.
        input = GameUITools.AddNewChild<UIInput>(gameObject, textInput.gameObject);
        var uiWidget = input.gameObject.GetComponent<UIWidget>();
        var label = input.label;
        var uiWidget1 = label.gameObject.GetComponent<UIWidget>();
        object value ="101";
        input.value = value.ToString();
        AddChild(input.gameObject);
        input.transform.localPosition = new Vector3(-428, 268, 0);
        
        var submit = CreateLabel("[u]指引[/u]",20);
        submit.transform.localPosition = new Vector3(-280, 268, 0);
        var boxCollider1 = NGUITools.AddMissingComponent<BoxCollider>(submit.gameObject);
        boxCollider1.size = new Vector3(100,50);
        boxCollider1.center = Vector3.zero;
   
        UIEventListener.Get(submit.gameObject).onClick = go =>
        {
        };
        
    }

    /// <summary>
    /// The left pivot makes text grow rightward from localPosition. The collider is therefore
    /// centred at half the label width, so it covers the text instead of straddling the pivot.
    /// AddMissingComponent reuses any existing collider.
    /// </summary>
    private UILabel CreateLabel(string showStr,int fontSize = 20)
    {
        UILabel lbl = GameUITools.CreatLab();
        AddChild(lbl.gameObject);
        lbl.text = showStr;
        lbl.fontSize = fontSize;
        lbl.color = Color.white;
        lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
        UIWidget uiWidget1 =lbl.gameObject.GetComponent<UIWidget>();
        uiWidget1.pivot = UIWidget.Pivot.Left;

        lbl.alignment = NGUIText.Alignment.Left;
        AddChild(lbl.gameObject);
        BoxCollider boxCollider = NGUITools.AddMissingComponent<BoxCollider>(lbl.gameObject);
        boxCollider.size = new Vector3(lbl.width, lbl.height);
        boxCollider.center = new Vector3(lbl.width/2, 0);
        UIEventListener.Get(lbl.gameObject).onClick = OnClickLab;
        return lbl;
    }


    public override int[] OtherModelId {
        // Requests the single model id 1. InjectOtherModels reads the result at index 0, and the
        // as cast leaves systemModel null if that model is not a SystemModel.
        get { return new int[]{1};}
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
       systemModel = modelsI[0] as SystemModel;
    }


    public void UpdateData()
    {
    }

    private void OnClickLab(GameObject go)
    {
        

    }

    protected override void ToShow()
    {
        this.transform.localPosition= Vector3.zero;
        // Refreshes only when the panel is already visible, and does so before base.ToShow runs.
        if (isShowing) UpdateData();
        base.ToShow();
    }


    public override void Dispose()
    {

        base.Dispose();
    }

    public void Open()
    {
        Show(true);
    }
}
