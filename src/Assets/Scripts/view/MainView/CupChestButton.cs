/*
 * Drives a main-view chest button that shows one of three states, computed from the box data and
 * server time: openable, cooling down with a countdown and an hourglass animation, or cup progress
 * out of 10. A click sends 14002 to open a box that is ready, or otherwise asks MainViewController
 * for a preview. When the countdown ends, the button requests the box list again with 14001.
 * RegisterModels must run before clicks, because the click handler writes to mainViewModel.
 */
using Interface.Base;
using UnityEngine;
using pb;

public class CupChestButton : PopContainer
{
    private MainViewModel mainViewModel;
    private SceneModel sceneModel;

    private UISprite boxSp1;
    private GameObject timeLabelObj;
    private GameObject openLabelObj;
    private GameObject crownLabelObj;
    /// <summary>
    /// A value of zero or less means no countdown task is running; STopActivtyTime sets it back to
    /// 0.
    /// </summary>
    private int timeHandle;//倒计时任务
    private UILabel timeLable;//倒计时
    private UILabel conditionLabel;//累计进度
    private treasure_box treasureBoxData;//历史宝箱对象
    private GameObject backgroundSelect;
    private UISprite background;//底板
    private UIAtlas backAtlas;
    private UIAtlas mainViewAtlas;
    private UILabel titleLabel;//宝箱标题

    private UIButton myBtn;

    private UISprite cupIcon;
    private UISprite timeIcon;


    private void Awake()
    {
        // The box sprite stays hidden until loadCupChestIcon's callback shows it.
        boxSp1 = GameUITools.FindChild<UISprite>(gameObject, "sprite");
        boxSp1.transform.localPosition = new Vector3(0, -8.41f);
        boxSp1.gameObject.SetActive (false);
        loadCupChestIcon();

        timeLabelObj = GameUITools.FindChild(gameObject, "timelabel");
        openLabelObj = GameUITools.FindChild(gameObject, "Label");
        crownLabelObj = GameUITools.FindChild(gameObject, "crownLabel");
        timeLable = GameUITools.FindChild<UILabel>(timeLabelObj, "time");
        timeIcon = GameUITools.FindChild<UISprite>(timeLabelObj, "icon");
        timeIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        timeIcon.width = 32;
        timeIcon.height = 32;

        conditionLabel = GameUITools.FindChild<UILabel>(crownLabelObj, "condition");
        cupIcon = GameUITools.FindChild<UISprite>(crownLabelObj, "icon");
        IconUtils.LoadItemIcon(cupIcon, 8);
        UIEventListener.Get(gameObject).onClick = OnClickBox;
        backgroundSelect = GameUITools.FindChild(gameObject, "backgroundSelect");
        background = GameUITools.FindChild<UISprite>(gameObject, "background");
        mainViewAtlas = Manager.Instance.resourceManager.GetUIAtlasRes("MainViewAtlas");

        titleLabel = GameUITools.FindChild<UILabel>(gameObject, "title");
        myBtn = GetComponent<UIButton>();
    }

    public void loadCupChestIcon()
    {
        int cupIconId = 300130;
        IconUtils.LoadIcon(boxSp1, "Icon_Goods", cupIconId, () =>
            {
                boxSp1.gameObject.SetActive(true);
            });
    }

    /// <summary>
    /// Reports whether the box sprite has been given an atlas yet.
    /// </summary>
    public bool isAtlasLoaded()
    {
        if (boxSp1.atlas == null)
        {
            return false;
        }
        else
        {
            return true;
        }
        
    }

    public void RegisterModels(MainViewModel model,SceneModel sModel)
    {
        mainViewModel = model;
        sceneModel = sModel;
        mainViewModel.AddEventListener("UNSELECT_BUUTTON_STATE", onUnselectState);
        sceneModel.AddEventListener("SceneStateChange", SceneStateChangeHandler);
    }

    /// <summary>
    /// Reloads the cup icon each time map 1001 finishes loading.
    /// </summary>
    void SceneStateChangeHandler(IEvent e)
    {
        if (sceneModel != null && sceneModel.mapId == 1001 && sceneModel.state == SceneState.Loaded)
        {
            if (cupIcon != null)
            {
                IconUtils.LoadItemIcon(cupIcon, 8);
            }
        }
    }

    void onUnselectState(IEvent e)
    {
        UpdateButtonState(false);
    }

    public void UpdateButtonState(bool select)
    {
        backgroundSelect.SetActive(select);
    }

    /// <summary>
    /// 更新宝箱状态,根据服务端推送对象
    /// 需判断存服务器时间
    /// </summary>
    public void UpdateChestState(treasure_box info)
    {
        // Openable if it has open_times and no time is left. Otherwise it is cooling down while
        // time is left, and after that it shows either the open label (progress of 10 or more) or
        // the progress count. Example: next_open_time 1000 with server time 940 leaves 60 seconds,
        // so the button is cooling down.
        treasureBoxData = info;
        int nowTime = SystemModel.theServerTime;
        int timeLeft = treasureBoxData.next_open_time - nowTime;
        //opening chest
        if (info.open_times > 0 && timeLeft <= 0)
        {
            openLabelObj.SetActive(true);
            crownLabelObj.SetActive(false);
            timeLabelObj.SetActive(false);
            titleLabel.effectStyle = UILabel.Effect.Outline;
            titleLabel.effectColor = new Color32(192, 140, 79, 255);
        }
        else
        {
            //cooling down
            if (timeLeft > 0)
            {
                openLabelObj.SetActive (false);
                crownLabelObj.SetActive(false);
                UpdateTimeLabel();
                titleLabel.effectStyle = UILabel.Effect.Outline;
                titleLabel.effectColor = new Color32(68, 87, 87, 255);
            }
            else
            {
                if (info.progress >= 10)
                {
                    openLabelObj.SetActive(true);
                    crownLabelObj.SetActive(false);
                    timeLabelObj.SetActive(false);
                    titleLabel.effectStyle = UILabel.Effect.Outline;
                    titleLabel.effectColor = new Color32(192, 140, 79, 255);
                }
                else
                {
                    openLabelObj.SetActive(false);
                    timeLabelObj.SetActive(false);
                    crownLabelObj.SetActive(true);
                    UpdateCrownInfo();
                    titleLabel.effectStyle = UILabel.Effect.Outline;
                    titleLabel.effectColor = new Color32(68, 87, 87, 255);
                }
            }
        }
        setTitleColor(info.open_times, timeLeft);
        setBackGround(info.open_times, timeLeft);
        playSandClockAnim(timeLeft);

    }

    /// <summary>
    /// Uses the same timing split: sprite 1 while cooling, sprite 2 when open_times is at least 1,
    /// sprite 3 otherwise. It also sets the button's normal sprite, so press and hover states
    /// return to this background.
    /// </summary>
    void setBackGround(int openTimes, int timeLeft)
    {
        background.atlas = mainViewAtlas;
        string backGroundSpriteName = "panel_baoxiangdi3";
        if (timeLeft > 0)
        {
            backGroundSpriteName = "panel_baoxiangdi1";
        }
        else if (openTimes >=1)
            backGroundSpriteName = "panel_baoxiangdi2";
        else
        {
            backGroundSpriteName = "panel_baoxiangdi3";
        }
        background.spriteName = backGroundSpriteName;

        myBtn.normalSprite = background.spriteName;
    }

    void setTitleColor(int openTimes, int timeLeft)
    {
        // This effectStyle assignment runs last in UpdateChestState, after the outline styles set
        // in its branches.
        titleLabel.color = openTimes >= 1 && timeLeft <= 0 ? new Color32(155, 96, 26, 255) : new Color32(68, 87, 87, 255);
        titleLabel.effectStyle = UILabel.Effect.None;
    }

    /// <summary>
    /// 点击宝箱，如果宝箱可以领取则领取，否则打开宝箱预览
    /// </summary>
    private void OnClickBox(GameObject go)
    {
        // Ignores clicks until the first UpdateChestState call. The button's world position is
        // stored in the model before the request goes out.
        if (treasureBoxData == null) return;
        mainViewModel.buttonClickedPosition = transform.position;
        int nowTime = SystemModel.theServerTime;
        int timeLeft = treasureBoxData.next_open_time - nowTime;
        if (treasureBoxData.open_times > 0 && timeLeft <= 0)
        {
            cs_14002 cs = new cs_14002();
            cs.box_id = treasureBoxData.box_id;
            cs.is_cost = false;

            Manager.Instance.socketManager.Send(14002, cs);
            // Builds the template key from the arena stage, for example "2_3_0" for stage 3.
            mainViewModel.LastGetBoxTemplate = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>("2_" + treasureBoxData.arean_stage + "_0");
        }
        else
        {
            ViewInfo info = new ViewInfo()
            {
                viewType = "PANEL_PREVIEW_CHEST",
                isShow = true,
                data = treasureBoxData
            };
            // Covers cooling boxes and also boxes with open_times 0, even when progress has
            // reached 10.
            mainViewModel.DispatchEvent(new CustomEvent("EVENT_OPEN_TREASURE_VIEW", info));
        }
    }

    /// <summary>
    /// 更新皇冠数量
    /// </summary>
    private void UpdateCrownInfo()
    {
        // Shown against a fixed total of 10, for example "7/10".
        conditionLabel.text =treasureBoxData.progress+"/"+10;
    }

    /// <summary>
    /// Raises progress locally and stops at 10; the value stored on the server does not change.
    /// </summary>
    public void increaseCupProgress()
    {
        if (treasureBoxData.progress >= 10) return;
        treasureBoxData.progress+=1;
        UpdateCrownInfo();
    }
    /// <summary>
    /// 更新倒计时，倒计时为0 时更新按钮状态
    /// </summary>
    private void UpdateTimeLabel()
    {
        // Starts the repeating one-second task only when none is running, so repeated state
        // updates do not stack timers. The first value is shown immediately.
        if (timeHandle <= 0)
        {
            timeHandle = TimerUtils.ins.AddTask(1f, () =>
                {
                    ShowActivtyTime();
                }, -1);
            timeLable.gameObject.SetActive(true);
            timeLabelObj.SetActive(true);
            ShowActivtyTime();
        }
    }

    /// <summary>
    /// 显示活动剩余时间（有效）
    /// </summary>
    private void ShowActivtyTime()
    {
        int nowTime = SystemModel.theServerTime;
        int timeLeft = treasureBoxData.next_open_time - nowTime;
        timeLable.text = TimeUtils.Time2HourMins(timeLeft);
        // At zero, asks for a fresh list and stops the countdown, then switches to the open label
        // or the progress label according to progress.
        if (timeLeft <= 0)
        {
            //倒计时一结束，请求服务端更新宝箱状态
            Manager.Instance.socketManager.Send(14001, new cs_14001());
            STopActivtyTime();
        }
    }

    /// <summary>
    /// 停止活动时间倒计时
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
            timeLabelObj.SetActive(false);
            timeLable.gameObject.SetActive(false);
        }
        if (treasureBoxData.progress >= 10)
        {
            openLabelObj.SetActive(true);
            crownLabelObj.SetActive(false);
        }
        else
        {
            openLabelObj.SetActive(false);
            crownLabelObj.SetActive(true);
            UpdateCrownInfo();
        }
        
    }
    /// <summary>
    /// 获取进度条的位置
    /// </summary>
    public Vector3 getProgressBarPosition()
    {
        // World position of the progress label.
        return conditionLabel.transform.position;
    }

    /// <summary>
    /// 启动沙漏动画
    /// </summary>
    private void playSandClockAnim(int timeLeft)
    {
        if (timeLeft > 0)
        {
            // Starts only when no hourglass task exists, so repeated updates during cooldown do
            // not restart the animation.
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

    /// <summary>
    /// clockAnimTaskNum is the id of the current hourglass timer task,
    /// -1 when no task is running.
    /// </summary>
    private int clockAnimTaskNum = -1;
    /// <summary>
    /// Seconds per hourglass frame.
    /// </summary>
    float slowSpeed = 0.2f;
    float fastSpeed = 0.1f;

    private void playSandClockAnimOnSprite(UISprite sprite)
    {
        int currentState = 0;
        
        clockAnimTaskNum = moveWithSpeed(slowSpeed, sprite, currentState);
    }

   /// <summary>
   /// Each tick shows frame "shalou_000" plus the index padded to two digits, for example 3 gives
   /// "shalou_00003" and 12 gives "shalou_00012". It then advances the index, which cycles from 0
   /// to 14. On reaching 2 the task is replaced with a fast one, and on reaching 4 with a slow one,
   /// so frames 2 and 3 last 0.1 seconds and the rest 0.2 seconds. Each replacement task captures
   /// its own copy of currentState.
   /// </summary>
   private int moveWithSpeed(float speed,UISprite sprite,int currentState)
    {
        return TimerUtils.ins.AddTask(speed, () =>
            {
                string codeString = "" + currentState;
                string str1 = "shalou_000";
                if (codeString.Length == 1)
                    str1 = str1 + "0";
                string str2 = str1 + codeString;
                sprite.spriteName = str2;
                currentState = (currentState + 1) % 15;
                if (currentState == 2 || currentState == 4)
                {
                    stopSandClockAnim();
                    float currentSpeed = currentState == 2 ? fastSpeed : slowSpeed;
                    clockAnimTaskNum = moveWithSpeed(currentSpeed, sprite, currentState);
                }
            },-1);
    }

    private void stopSandClockAnim()
    {
        // Safe to call repeatedly; -1 marks that no task is running.
        if(clockAnimTaskNum != -1)
            TimerUtils.ins.DelTask(clockAnimTaskNum);
         clockAnimTaskNum = -1;
    }
}
