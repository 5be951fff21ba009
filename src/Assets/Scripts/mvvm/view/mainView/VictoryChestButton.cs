/*
 * Drives one chest slot button on the main view. UpdateChestState takes a treasure_box, or null
 * for an empty slot, and sets the labels, icon, background, title colour, empty-slot hint and
 * sand-clock animation. Which look it gets depends on whether the box can be opened now:
 * open_times above zero and next_open_time non-positive or already reached by
 * SystemModel.theServerTime. Otherwise a one-second timer shows the remaining time. Clicking a
 * ready box sends message 14002, while clicking a waiting box asks MainViewModel to open the chest
 * preview panel; the button clears its highlight when the model raises UNSELECT_BUUTTON_STATE.
 */
using Interface.Base;
using pb;
using UnityEngine;

public class VictoryChestButton : PopContainer
{
    private MainViewModel mainViewModel;

    private UISprite boxSp1;

    private GameObject timeLabelObj;

    private GameObject openLabelObj;

    private GameObject boxLabelObj;

    /// <summary>
    /// Handle of the one-second countdown task; 0 means no task is held, which UpdateTimeLabel
    /// checks before adding one.
    /// </summary>
    private int timeHandle;

    private UILabel timeLable;

    private treasure_box treasureBoxData;

    private GameObject backgroundSelect;

    private UISprite background;

    private UIAtlas mainViewAtlas;

    private UIAtlas backAtlas;

    private UILabel titleLabel;

    private UIButton myBtn;

    private UIEffectDisplay readyEffect;

    private UILabel chestSlotHint;

    /// <summary>
    /// Handle of the current sand-clock frame task, or -1 while the animation is stopped.
    /// </summary>
    private int clockAnimTaskNum = -1;

    /// <summary>
    /// Seconds between sand-clock frames; fastSpeed is used for frames 2 and 3 only.
    /// </summary>
    private float slowSpeed = 0.2f;

    private float fastSpeed = 0.1f;

    private UISprite timeIcon;

    private static string[] IconString = new string[3] { "CHEST_SILVER_ICON", "CHEST_GOLD_ICON", "CHEST_DIAMOND_ICON" };

    /// <summary>
    /// Looks up child widgets and gives the button its empty look until UpdateChestState runs.
    /// initEmptyHintlabel is called after openLabelObj and titleLabel are found, because it clones
    /// the former under the latter's parent.
    /// </summary>
    private void Awake()
    {
        boxSp1 = GameUITools.FindChild<UISprite>(base.gameObject, "icon");
        boxSp1.gameObject.SetActive(value: false);
        boxSp1.transform.localPosition = new Vector3(0f, -7.22f);
        timeLabelObj = GameUITools.FindChild(base.gameObject, "timelabel");
        timeLabelObj.gameObject.SetActive(value: false);
        openLabelObj = GameUITools.FindChild(base.gameObject, "Label");
        openLabelObj.gameObject.SetActive(value: false);
        boxLabelObj = GameUITools.FindChild(base.gameObject, "boxLabel");
        boxLabelObj.SetActive(value: true);
        boxLabelObj.transform.localPosition = new Vector3(0f, -5.67f);
        timeLable = GameUITools.FindChild<UILabel>(timeLabelObj, "time");
        readyEffect = Find<UIEffectDisplay>("icon/readyEffect");
        UIEventListener.Get(base.gameObject).onClick = OnClickBox;
        backgroundSelect = GameUITools.FindChild(base.gameObject, "backgroundSelect");
        background = GameUITools.FindChild<UISprite>(base.gameObject, "background");
        titleLabel = GameUITools.FindChild<UILabel>(base.gameObject, "title");
        titleLabel.text = "";
        myBtn = GetComponent<UIButton>();
        mainViewAtlas = Manager.Instance.resourceManager.GetUIAtlasRes("MainViewAtlas");
        chestSlotHint = initEmptyHintlabel();
        timeIcon = GameUITools.FindChild<UISprite>(timeLabelObj, "icon");
        // A free aspect ratio lets the fixed 32 by 32 size hold whichever sand-clock frame sprite
        // is set later.
        timeIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        timeIcon.width = 32;
        timeIcon.height = 32;
    }

    public void RegisterModels(MainViewModel model)
    {
        mainViewModel = model;
        // ViewChestPanel raises this event when it hides, so closing the preview clears this
        // button's highlight.
        mainViewModel.AddEventListener("UNSELECT_BUUTTON_STATE", onUnselectState);
    }

    private void onUnselectState(IEvent e)
    {
        UpdateButtonState(select: false);
    }

    public void UpdateButtonState(bool select)
    {
        backgroundSelect.SetActive(select);
    }

    public void UpdateChestState(treasure_box info)
    {
        // Stored first, because the timer, colour and animation helpers read treasureBoxData
        // rather than their argument.
        treasureBoxData = info;
        // A null box is an empty slot: only the box label stays visible and any running countdown
        // is stopped.
        if (info == null)
        {
            boxLabelObj.SetActive(value: true);
            openLabelObj.SetActive(value: false);
            titleLabel.gameObject.SetActive(value: false);
            timeLabelObj.SetActive(value: false);
            boxSp1.gameObject.SetActive(value: false);
            STopActivtyTime();
            titleLabel.effectStyle = UILabel.Effect.Outline;
            titleLabel.effectColor = new Color32(68, 87, 87, byte.MaxValue);
        }
        else
        {
            boxLabelObj.SetActive(value: false);
            // Ready check, e.g. open_times 1 and next_open_time 500 with server time 600 gives 500
            // - 600 = -100 <= 0, so the open label is shown instead of the timer.
            if (info.open_times > 0 && (info.next_open_time <= 0 || treasureBoxData.next_open_time - SystemModel.theServerTime <= 0))
            {
                STopActivtyTime();
                openLabelObj.SetActive(value: true);
                titleLabel.effectStyle = UILabel.Effect.Outline;
                titleLabel.effectColor = new Color32(192, 140, 79, byte.MaxValue);
            }
            else
            {
                UpdateTimeLabel();
                openLabelObj.SetActive(value: false);
                titleLabel.effectStyle = UILabel.Effect.Outline;
                titleLabel.effectColor = new Color32(68, 87, 87, byte.MaxValue);
            }
            titleLabel.gameObject.SetActive(value: true);
            // The title shows the arena stage with a stage suffix; a box_stage of 4 then replaces
            // it with the wooden-chest title.
            titleLabel.text = info.arean_stage + "阶";
            changeBoxIcon(info.box_stage);
            if (info.box_stage == 4)
            {
                titleLabel.text = "木宝箱";
            }
        }
        // These run for null and non-null info alike; setTitleColor sets effectStyle to None, so
        // the title ends with no outline effect whichever branch ran above.
        setTitleColor(info);
        setBackGround(info);
        showEmptyHintLabel(info);
        playSandClockAnim(info);
    }

    private void setBackGround(treasure_box info)
    {
        background.atlas = mainViewAtlas;
        // Ready boxes get the second background sprite. It is also set as the button's normal
        // sprite, so the button returns to it after hover or press.
        bool ready = info != null && info.open_times >= 1 && (SystemModel.theServerTime >= treasureBoxData.next_open_time || info.next_open_time < 0);
        background.spriteName = (ready ? "panel_baoxiangdi2" : "panel_baoxiangdi1");
        myBtn.normalSprite = background.spriteName;
    }

    private void setTitleColor(treasure_box info)
    {
        if (info != null)
        {
            bool flag = SystemModel.theServerTime >= treasureBoxData.next_open_time || (info.next_open_time <= 0);
            titleLabel.color = ((info.open_times >= 1 && flag) ? new Color32(155, 96, 26, byte.MaxValue) : new Color32(68, 87, 87, byte.MaxValue));
        }
        else
        {
            titleLabel.color = new Color32(68, 87, 87, byte.MaxValue);
        }
        titleLabel.effectStyle = UILabel.Effect.None;
    }

    /// <summary>
    /// Reapplies the stored treasureBoxData through UpdateChestState, which reloads the icon and
    /// starts or stops timers as needed.
    /// </summary>
    public void loadIcon()
    {
        UpdateChestState(treasureBoxData);
    }

    /// <summary>
    /// Maps box_stage 1 to 4 to fixed Icon_Goods ids and any other value to a default id. Here the
    /// sprite is made visible in the load callback, so it appears once the icon has loaded.
    /// </summary>
    private void changeBoxIcon(int box_stage)
    {
        int iconId;
        switch (box_stage)
        {
            case 1:
                iconId = 300110;
                break;
            case 2:
                iconId = 300120;
                break;
            case 3:
                iconId = 300140;
                break;
            case 4:
                iconId = 300150;
                break;
            default:
                iconId = 300100;
                break;
        }
        IconUtils.LoadIcon(boxSp1, "Icon_Goods", iconId, delegate
        {
            boxSp1.gameObject.SetActive(value: true);
        });
    }

    private void OnClickBox(GameObject go)
    {
        if (treasureBoxData == null)
        {
            GameUITools.ShowMsg("参加杯赛获胜可得到宝箱", false);
            return;
        }
        // Stored before either branch so ViewChestPanel.movePanel can place the preview next to
        // this button.
        mainViewModel.buttonClickedPosition = base.transform.position;
        if (treasureBoxData.open_times > 0 && (treasureBoxData.next_open_time <= 0 || treasureBoxData.next_open_time - SystemModel.theServerTime <= 0))
        {
            cs_14002 info = new cs_14002
            {
                box_id = treasureBoxData.box_id,
                is_cost = false
            };
            Manager.Instance.socketManager.Send(14002, info);
            // Records the template of the box being opened, keyed as 3_<arena stage>_<box stage>
            // regardless of box_type.
            mainViewModel.LastGetBoxTemplate = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>("3_" + treasureBoxData.arean_stage + "_" + treasureBoxData.box_stage);
            setReadyEffect(b: false, Vector3.zero);
            return;
        }
        ViewInfo data = new ViewInfo
        {
            viewType = "PANEL_PREVIEW_CHEST",
            isShow = true,
            data = treasureBoxData
        };
        mainViewModel.DispatchEvent(new CustomEvent("EVENT_OPEN_TREASURE_VIEW", data));
    }

    /// <summary>
    /// Starts the countdown only when no task is held, so repeated UpdateChestState calls don't
    /// stack timers; the first text is shown at once rather than after one second.
    /// </summary>
    private void UpdateTimeLabel()
    {
        if (timeHandle <= 0)
        {
            timeHandle = TimerUtils.ins.AddTask(1f, delegate
            {
                ShowActivtyTime();
            }, -1);
            timeLable.gameObject.SetActive(value: true);
            timeLabelObj.SetActive(value: true);
            ShowActivtyTime();
        }
    }

    private void ShowActivtyTime()
    {
        if (treasureBoxData != null)
        {
            // Remaining seconds; once it is zero or below, message 14001 is sent and the countdown
            // is stopped.
            int num = treasureBoxData.next_open_time - SystemModel.theServerTime;
            timeLable.text = TimeUtils.Time2HourMins(num);
            if (num <= 0)
            {
                Manager.Instance.socketManager.Send(14001, new cs_14001());
                STopActivtyTime();
            }
        }
    }

    private void STopActivtyTime()
    {
        // Zeroing the handle lets UpdateTimeLabel start a new countdown later.
        if (timeHandle != 0)
        {
            TimerUtils.ins.DelTask(timeHandle);
            timeHandle = 0;
        }
        if (timeLable != null)
        {
            timeLabelObj.SetActive(value: false);
            timeLable.gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Clones openLabelObj beside the title to hold the empty-slot text, hidden until
    /// showEmptyHintLabel turns it on; returns null if openLabelObj is missing.
    /// </summary>
    private UILabel initEmptyHintlabel()
    {
        if (openLabelObj != null)
        {
            UILabel uILabel = GameUITools.AddNewChild<UILabel>(titleLabel.parent.gameObject, openLabelObj);
            uILabel.name = "chestSlotHint";
            uILabel.text = "宝箱位";
            uILabel.gameObject.SetActive(value: false);
            return uILabel;
        }
        return null;
    }

    private void showEmptyHintLabel(treasure_box info)
    {
        bool flag = info == null;
        chestSlotHint.gameObject.SetActive(flag);
    }

    private void playSandClockAnim(treasure_box info)
    {
        // Animates only while a box is waiting (next_open_time not negative and still in the
        // future); a handle other than -1 means the animation already runs, so it is not
        // restarted.
        if (info != null && info.next_open_time >= 0 && !(treasureBoxData.next_open_time - SystemModel.theServerTime <= 0))
        {
            if (clockAnimTaskNum == -1)
            {
                playSandClockAnimOnSprite(timeIcon);
            }
        }
        else
        {
            stopSandClockAnim();
        }
    }

    private void playSandClockAnimOnSprite(UISprite sprite)
    {
        int currentState = 0;
        clockAnimTaskNum = moveWithSpeed(slowSpeed, sprite, currentState);
    }

    /// <summary>
    /// Adds a repeating task that shows frame currentState (state 7 gives shalou_00007, state 12
    /// gives shalou_00012), then steps it modulo 15. On reaching 2 or 4 the task replaces itself
    /// with one at fastSpeed or slowSpeed, so frames 2 and 3 play every 0.1 s and the rest every
    /// 0.2 s, continuing from the current state.
    /// </summary>
    private int moveWithSpeed(float speed, UISprite sprite, int currentState)
    {
        return TimerUtils.ins.AddTask(speed, delegate
        {
            string stateText = currentState.ToString();
            string text = "shalou_000";
            if (stateText.Length == 1)
            {
                text += "0";
            }
            string text2 = text + stateText;
            sprite.spriteName = text2;
            currentState = ++currentState % 15;
            if (currentState == 2 || currentState == 4)
            {
                stopSandClockAnim();
                float speed2 = (currentState == 2) ? fastSpeed : slowSpeed;
                clockAnimTaskNum = moveWithSpeed(speed2, sprite, currentState);
            }
        }, -1);
    }

    /// <summary>
    /// The handle is reset even when nothing ran, so playSandClockAnim can start again.
    /// </summary>
    private void stopSandClockAnim()
    {
        if (clockAnimTaskNum != -1)
        {
            TimerUtils.ins.DelTask(clockAnimTaskNum);
        }
        clockAnimTaskNum = -1;
    }

    public void showChestIcon(bool b)
    {
        boxSp1.gameObject.SetActive(b);
    }

    /// <summary>
    /// Plays effect 11064 or destroys it, then moves the effect object to v in both cases; nothing
    /// happens if the effect child was not found.
    /// </summary>
    public void setReadyEffect(bool b, Vector3 v)
    {
        if (!(readyEffect == null))
        {
            if (b)
            {
                readyEffect.PlayEffect(11064, new Vector3(0f, 0f, 0.95f));
            }
            else
            {
                readyEffect.DestroyEffect();
            }
            readyEffect.transform.localPosition = v;
        }
    }
}
