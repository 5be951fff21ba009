/*
 * Shows the chest preview popup. UpdateTreasureInfo fills the title, the certain and possible drop
 * lists from TreasureBoxtemplate plus an optional level-based extra drop, and a countdown, crown
 * progress or nothing for the opening condition. Drop rows are cloned from itemGetObj and kept in
 * two dictionaries keyed by row index, so later calls reuse and re-show them. On show, ToShow
 * places the panel beside the button position stored in MainViewModel and nudges it left until its
 * edge is inside the camera view; on hide it stops the countdown and raises
 * UNSELECT_BUUTTON_STATE. For box_type 3 an open button opens the box at once, costing diamonds
 * while time remains.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using pb;
using UnityEngine;

public class ViewChestPanel : PopContainer
{
    private MainViewModel mainViewModel;

    private UILabel titleLabel;

    private GameObject itemGetObj;

    private GameObject bgMayGetObj;

    private treasure_box treasureBoxData;

    private GameObject timeSpObj;

    private GameObject timeTipObj;

    /// <summary>
    /// Row index to cloned row for certain drops; rows beyond the current count stay inactive.
    /// </summary>
    private Dictionary<int, GameObject> canGetObjDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// The same for possible drops, whose rows are parented under bgMayGetObj.
    /// </summary>
    private Dictionary<int, GameObject> mayGetObjDic = new Dictionary<int, GameObject>();

    private GameObject crownLabelObj;

    /// <summary>
    /// Countdown task handle; 0 means none is running.
    /// </summary>
    private int timeHandle;

    private UILabel conditionLabel;

    private UISprite conditionIcon;

    private UILabel timeLable;

    private UILabel goldLable;

    private UIButton openBtn;

    private UISprite openSp;

    private Renderer edgeRenderer;

    private Vector3 preLocalPosition;

    private UIAnchor anchor;

    private Camera camera;

    /// <summary>
    /// Cover alpha for this panel; values within 0.001 of zero fall back to 0.01 in ToShow.
    /// </summary>
    public float alpha;

    /// <summary>
    /// When set, movePanel places the panel on a fixed point instead of by the clicked button; it
    /// is cleared after each move.
    /// </summary>
    public bool isPanelCenter;

    /// <summary>
    /// Starts hidden. The camera is the Camera child of the UI root's parent, and movePanel needs
    /// it for the frustum test.
    /// </summary>
    private void Awake()
    {
        base.gameObject.SetActive(value: false);
        titleLabel = Find<UILabel>("bg/title");
        itemGetObj = Find("bg/bgCanGet/itemGet");
        itemGetObj.SetActive(value: false);
        bgMayGetObj = Find("bg/bgMayGet");
        timeSpObj = Find("bg/timeSp");
        timeTipObj = Find("bg/timeSp/tip");
        crownLabelObj = Find("bg/crownLabel");
        openBtn = Find<UIButton>("bg/openBtn");
        edgeRenderer = Find<Renderer>("bg/edgeRenderer");
        conditionLabel = GameUITools.FindChild<UILabel>(crownLabelObj, "condition");
        conditionIcon = GameUITools.FindChild<UISprite>(crownLabelObj, "icon");
        timeLable = GameUITools.FindChild<UILabel>(timeSpObj, "timeLabel");
        goldLable = GameUITools.FindChild<UILabel>(openBtn.gameObject, "goodLb");
        openSp = GameUITools.FindChild<UISprite>(goldLable.gameObject, "sp");
        UIEventListener.Get(openBtn.gameObject).onClick = onClickOpenBtn;
        IconUtils.LoadItemIcon(conditionIcon, 8);
        preLocalPosition = base.gameObject.transform.localPosition;
        camera = GameUITools.FindChild(GameUITools.ui.transform.parent.gameObject, "Camera").GetComponent<Camera>();
    }

    protected override void OnClose(GameObject go)
    {
        base.OnClose(go);
    }

    public void ShowWithCenterPosition(bool isPanelCenter = false)
    {
        this.isPanelCenter = isPanelCenter;
        Show(isShowing: true);
    }

    /// <summary>
    /// Cover settings are assigned before base.ToShow so they apply to this show.
    /// </summary>
    protected override void ToShow()
    {
        coverAlpha = 0.01f;
        if (Math.Abs(alpha) > 0.001)
        {
            coverAlpha = alpha;
        }
        isShowCoverPanel = true;
        isClickCoverClose = true;
        base.ToShow();
        if (isShowing)
        {
            if (openSp != null)
            {
                IconUtils.LoadItemIcon(openSp, 1);
            }
            // Placement runs after base.ToShow, once the panel is active.
            movePanel();
        }
        else
        {
            STopActivtyTime();
            if (mainViewModel != null)
            {
                // VictoryChestButton listens for this to clear its selected background.
                mainViewModel.DispatchEvent(new CustomEvent("UNSELECT_BUUTTON_STATE", null));
            }
        }
    }

    public void UpdateTreasureInfo(treasure_box info)
    {
        treasureBoxData = info;
        int num;
        if (info.box_type == 1)
        {
            // Indexes a string of Chinese numerals by arean_stage, so stage 3 gives the fourth
            // character; the stage must be 0 to 10.
            titleLabel.text = "免费宝箱（" + "〇一二三四五六七八九十"[info.arean_stage] + "阶）";
            timeTipObj.SetActive(value: true);
        }
        else if (info.box_type == 2)
        {
            titleLabel.text = "皇冠宝箱（" + "〇一二三四五六七八九十"[info.arean_stage] + "阶）";
            timeTipObj.SetActive(value: true);
        }
        else
        {
            // For other box types the title depends on box_stage; a value outside 1 to 4 leaves
            // the previous title text.
            switch (info.box_stage)
            {
                case 4:
                    {
                        titleLabel.text = "木宝箱";
                        break;
                    }
                case 1:
                    {
                        num = info.arean_stage;
                        titleLabel.text = "白银宝箱（" + "〇一二三四五六七八九十"[num] + "阶）";
                        break;
                    }
                case 2:
                    {
                        num = info.arean_stage;
                        titleLabel.text = "黄金宝箱（" + "〇一二三四五六七八九十"[num] + "阶）";
                        break;
                    }
                case 3:
                    {
                        num = info.arean_stage;
                        titleLabel.text = "钻石宝箱（" + "〇一二三四五六七八九十"[num] + "阶）";
                        break;
                    }
            }
            timeTipObj.SetActive(value: false);
        }
        // Template key is box_type_arenaStage_boxStage, e.g. 1_3_2.
        TreasureBoxtemplate template = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>($"{info.box_type}_{info.arean_stage}_{info.box_stage}");
        List<string[]> list = TemplateUtil.ParseFieldTo2DList(template.certain_drop);
        int num2 = 0;
        // All certain-drop rows are hidden first, so rows left from a larger previous box don't
        // remain visible.
        foreach (KeyValuePair<int, GameObject> item in canGetObjDic)
        {
            KeyValuePair<int, GameObject> keyValuePair = item;
            GameObject value = keyValuePair.Value;
            value.SetActive(value: false);
        }
        // Extra drop keyed by player level plus the box key; when present with at least three
        // fields it fills row 0 before the template's drops.
        string key = $"{SelfPlayer.inst[PlayerInfoType.Level]}_{info.box_type}_{info.arean_stage}_{info.box_stage}";
        TreasureExperiencetemplate template2 = TemplateManager.inst.GetTemplate<TreasureExperiencetemplate>(key);
        if (template2 != null)
        {
            string[] array = TemplateUtil.ParseFieldToArray(template2.certain_drop, "");
            if (array.Length > 2)
            {
                int num3 = int.Parse(array[0]);
                int num4 = int.Parse(array[1]);
                int num5 = int.Parse(array[2]);
                GameObject gameObject = null;
                if (canGetObjDic.ContainsKey(num2))
                {
                    gameObject = canGetObjDic[num2];
                }
                else
                {
                    gameObject = GameUITools.AddNewChild(itemGetObj.transform.parent.gameObject, itemGetObj);
                    canGetObjDic.Add(num2, gameObject);
                }
                gameObject.SetActive(value: true);
                UISprite uISprite = GameUITools.FindChild<UISprite>(gameObject, "sp");
                IconUtils.LoadItemIcon(uISprite, num3);
                ItemTemplate template3 = TemplateManager.inst.GetTemplate<ItemTemplate>(num3);
                UILabel uILabel = GameUITools.FindChild<UILabel>(gameObject, "lb");
                uILabel.text = template3.name;
                UILabel uILabel2 = GameUITools.FindChild<UILabel>(gameObject, "num");
                // Fields are item id, minimum and maximum; equal values show one amount, otherwise
                // a range such as 10-20 after Currency formatting.
                uILabel2.text = ((num4 != num5) ? (Currency.ConvertValueToString(num4) + "-" + Currency.ConvertValueToString(num5)) : Currency.ConvertValueToString(num4));
                // Two-column grid: row i sits at x = -195 + (i % 2) * 205.27 and y = 72 - (i / 2)
                // * 39.2, so i = 3 lands at (10.27, 32.8).
                gameObject.transform.localPosition = new Vector2(-195f + (float)(num2 % 2) * 205.27f, 72f - (float)(num2 / 2) * 39.2f);
                num2++;
            }
        }
        foreach (string[] item2 in list)
        {
            string[] array2 = item2;
            int num3 = int.Parse(array2[0]);
            // Rows with item id 5 are left out of the certain-drop list.
            if (num3 == 5)
            {
                continue;
            }
            int num4 = int.Parse(array2[1]);
            int num5 = int.Parse(array2[2]);
            GameObject gameObject2 = null;
            if (canGetObjDic.ContainsKey(num2))
            {
                gameObject2 = canGetObjDic[num2];
            }
            else
            {
                gameObject2 = GameUITools.AddNewChild(itemGetObj.transform.parent.gameObject, itemGetObj);
                canGetObjDic.Add(num2, gameObject2);
            }
            gameObject2.SetActive(value: true);
            UISprite uISprite2 = GameUITools.FindChild<UISprite>(gameObject2, "sp");
            IconUtils.LoadItemIcon(uISprite2, num3);
            ItemTemplate template4 = TemplateManager.inst.GetTemplate<ItemTemplate>(num3);
            UILabel uILabel3 = GameUITools.FindChild<UILabel>(gameObject2, "lb");
            uILabel3.text = template4.name;
            UILabel uILabel4 = GameUITools.FindChild<UILabel>(gameObject2, "num");
            uILabel4.text = ((num4 != num5) ? (Currency.ConvertValueToString(num4) + "-" + Currency.ConvertValueToString(num5)) : Currency.ConvertValueToString(num4));
            gameObject2.transform.localPosition = new Vector2(-195f + (float)(num2 % 2) * 205.27f, 72f - (float)(num2 / 2) * 39.2f);
            num2++;
        }
        // Possible drops restart at row 0 in their own dictionary and parent.
        num2 = 0;
        list = TemplateUtil.ParseFieldTo2DList(template.may_drop);
        foreach (KeyValuePair<int, GameObject> item3 in mayGetObjDic)
        {
            KeyValuePair<int, GameObject> keyValuePair2 = item3;
            GameObject value2 = keyValuePair2.Value;
            value2.SetActive(value: false);
        }
        foreach (string[] item4 in list)
        {
            string[] array3 = item4;
            int num3 = int.Parse(array3[0]);
            int num4 = int.Parse(array3[1]);
            int num5 = int.Parse(array3[2]);
            GameObject gameObject3 = null;
            if (mayGetObjDic.ContainsKey(num2))
            {
                gameObject3 = mayGetObjDic[num2];
            }
            else
            {
                gameObject3 = GameUITools.AddNewChild(bgMayGetObj, itemGetObj);
                mayGetObjDic.Add(num2, gameObject3);
            }
            gameObject3.SetActive(value: true);
            UISprite uISprite3 = GameUITools.FindChild<UISprite>(gameObject3, "sp");
            IconUtils.LoadItemIcon(uISprite3, num3);
            ItemTemplate template5 = TemplateManager.inst.GetTemplate<ItemTemplate>(num3);
            UILabel uILabel5 = GameUITools.FindChild<UILabel>(gameObject3, "lb");
            uILabel5.text = template5.name;
            UILabel uILabel6 = GameUITools.FindChild<UILabel>(gameObject3, "num");
            uILabel6.text = ((num4 != num5) ? (Currency.ConvertValueToString(num4) + "-" + Currency.ConvertValueToString(num5)) : Currency.ConvertValueToString(num4));
            gameObject3.transform.localPosition = new Vector2(-195f + (float)(num2 % 2) * 205.27f, 72f - (float)(num2 / 2) * 39.2f);
            num2++;
        }
        // Crown boxes (box_type 2) show a countdown while time remains; after that, progress of 10
        // or more hides both the timer and the condition, and below 10 shows progress out of 10.
        if (info.box_type == 2)
        {
            int num6 = treasureBoxData.next_open_time - SystemModel.theServerTime;
            if (num6 > 0)
            {
                UpdateTimeLabel();
                timeSpObj.SetActive(value: true);
                crownLabelObj.SetActive(value: false);
            }
            else if (info.progress >= 10)
            {
                crownLabelObj.SetActive(value: false);
                timeSpObj.SetActive(value: false);
            }
            else
            {
                timeSpObj.SetActive(value: false);
                crownLabelObj.SetActive(value: true);
                UpdateCrownInfo();
            }
        }
        else
        {
            // Every other type shows the countdown; UpdateTimeLabel does nothing if one already
            // runs.
            UpdateTimeLabel();
            timeSpObj.SetActive(value: true);
            crownLabelObj.SetActive(value: false);
        }
        // The open button and its diamond cost label are shown for box_type 3 only.
        if (info.box_type == 3)
        {
            goldLable.gameObject.SetActive(value: true);
            openBtn.gameObject.SetActive(value: true);
        }
        else
        {
            openBtn.gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Opens for free once the time is up; otherwise costs one diamond per started 10 minutes, e.g.
    /// 1500 s left is 25 minutes, 25 / 10 = 2.5, rounded up to 3 diamonds. The balance check runs
    /// here; the message carries only is_cost, not the amount.
    /// </summary>
    private void onClickOpenBtn(GameObject go)
    {
        int num = treasureBoxData.next_open_time - SystemModel.theServerTime;
        if (num <= 0)
        {
            cs_14002 info = new cs_14002
            {
                box_id = treasureBoxData.box_id,
                is_cost = false
            };
            Manager.Instance.socketManager.Send(14002, info);
            // The template key uses box_type 3, the type for which this button is shown.
            mainViewModel.LastGetBoxTemplate = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>("3_" + treasureBoxData.arean_stage + "_" + treasureBoxData.box_stage);
            return;
        }
        float f = (float)num / 60f;
        int num2 = Mathf.CeilToInt(f / 10f);
        if (SelfPlayer.inst[PlayerInfoType.Diamond] < num2)
        {
            GameUITools.ShowMsg("钻石不足", false);
            return;
        }
        cs_14002 info2 = new cs_14002
        {
            box_id = treasureBoxData.box_id,
            is_cost = true
        };
        Manager.Instance.socketManager.Send(14002, info2);
        mainViewModel.LastGetBoxTemplate = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>("3_" + treasureBoxData.arean_stage + "_" + treasureBoxData.box_stage);
    }

    private void UpdateCrownInfo()
    {
        conditionLabel.text = $"{treasureBoxData.progress}/{10}";
    }

    private void UpdateTimeLabel()
    {
        // Guarded by the handle so a single countdown task runs; the label is filled at once
        // rather than after the first second.
        if (timeHandle <= 0)
        {
            timeHandle = TimerUtils.ins.AddTask(1f, ShowActivtyTime, -1);
            timeLable.gameObject.SetActive(value: true);
            timeSpObj.SetActive(value: true);
            ShowActivtyTime();
        }
    }

    private void ShowActivtyTime()
    {
        int num = treasureBoxData.next_open_time - SystemModel.theServerTime;
        timeLable.text = TimeUtils.Time2ChineseHourMins(num);
        // Same cost formula as onClickOpenBtn, refreshed every second so the button shows the
        // current price.
        if (treasureBoxData.box_type == 3)
        {
            float f = (float)num / 60f;
            goldLable.text = Mathf.CeilToInt(f / 10f).ToString();
        }
        // At zero or below the countdown stops and hides its labels, including the cost label.
        if (num <= 0)
        {
            STopActivtyTime();
        }
    }

    /// <summary>
    /// Zeroes the handle so UpdateTimeLabel can start again; the gold label hidden here is shown
    /// again by UpdateTreasureInfo for box_type 3.
    /// </summary>
    private void STopActivtyTime()
    {
        if (timeHandle != 0)
        {
            TimerUtils.ins.DelTask(timeHandle);
            timeHandle = 0;
        }
        if (timeLable != null)
        {
            timeSpObj.SetActive(value: false);
            timeLable.gameObject.SetActive(value: false);
            goldLable.gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Moves the panel's world x to the clicked button (a fixed point when centred, 0 without a
    /// model), keeping y and z, then shifts it 300 local units right unless centred.
    /// </summary>
    private void movePanel()
    {
        int num = 300;
        Vector3 position = base.transform.position;
        Vector3 vector = (!isPanelCenter) ? ((!(mainViewModel != null)) ? Vector3.zero : mainViewModel.buttonClickedPosition) : new Vector3(0.61f, 1000.963f);
        base.transform.position = new Vector3(vector.x, position.y, position.z);
        Vector3 localPosition = base.transform.localPosition;
        if (!isPanelCenter)
        {
            base.transform.localPosition = new Vector3(localPosition.x + (float)num, localPosition.y, localPosition.z);
        }
        // Unity returns frustum planes as left, right, bottom, top, near, far, so index 1 is the
        // right edge; the panel steps left 5 units until edgeRenderer is inside it, at most 100
        // steps or 500 units.
        Plane[] array = GeometryUtility.CalculateFrustumPlanes(camera);
        Plane plane = array[1];
        float num2 = plane.GetDistanceToPoint(edgeRenderer.transform.position);
        int num3 = 0;
        while ((double)num2 < -0.01 && num3 < 100)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x - 5f, base.transform.localPosition.y, base.transform.localPosition.z);
            num2 = plane.GetDistanceToPoint(edgeRenderer.transform.position);
            num3++;
        }
        // One frame later the object is disabled and re-enabled, which runs OnDisable and OnEnable
        // on it and its children after the move.
        FrameSlicer.Delay(delegate
        {
            base.gameObject.SetActive(value: false);
            base.gameObject.SetActive(value: true);
        }, 1);
        // Reset so the next ordinary Show places the panel by the button again.
        isPanelCenter = false;
    }

    public void quickInjectModel(IModel modelI)
    {
        // If modelI is not a MainViewModel, mainViewModel becomes null, and ToShow and movePanel
        // skip their model steps.
        mainViewModel = (modelI as MainViewModel);
    }

    public override int[] OtherModelId => new int[0];

    public override void InjectOtherModels(List<IModel> modelsI)
    {
    }
}
