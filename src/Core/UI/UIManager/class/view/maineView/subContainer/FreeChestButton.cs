/*
 * A main-view button that shows a free chest as two box sprites, a countdown and an hourglass
 * animation, all driven by treasure_box data from the server. UpdateChestState is the entry point:
 * it picks a look from open_times (0, 1, or 2 and above), dims the box sprites, sets the title and
 * background, and starts or stops the countdown and the hourglass. A click sends request 14002
 * when open_times is above 0, or dispatches a preview-panel event otherwise. Each TimerUtils task
 * handle is kept in a field so no timer is started twice. RegisterModels must run before a click,
 * because OnClickBox uses mainViewModel.
 */
using UnityEngine; 
using Interface.Base;
using pb;

public class FreeChestButton : PopContainer {
    private MainViewModel mainViewModel;
    private UISprite boxSp1;
    private UISprite boxSp2;
    private GameObject timeLabelObj;
    private GameObject openLabelObj;
    //倒计时句柄
    private int timeHandle = 0;
    private UILabel timeLable;
    private treasure_box treasureBoxData;

    private GameObject backgroundSelect;
    private UISprite background;
    private UISprite timeIcon;
    private UIAtlas backAtlas;
    private UIAtlas mainViewAtlas;
    private UILabel titleLabel;

    private UIEffectDisplay readyEffect;

    private UIButton myBtn;

    private void Awake() {
        boxSp1 = GameUITools.FindChild<UISprite>(gameObject, "sprite1");
        boxSp2 = GameUITools.FindChild<UISprite>(gameObject, "sprite2");
        // Both sprites stay hidden until the loadBoxesIcon callbacks turn each one back on after
        // its icon has loaded.
        setChestIconVisible(false);
        boxSp1.transform.localPosition = new Vector3(-45.15f, -1.94f, 0);
        boxSp2.transform.localPosition = new Vector3(-21.7f, -11.7f, 0);
        timeLabelObj = GameUITools.FindChild(gameObject, "timelabel");
        openLabelObj = GameUITools.FindChild(gameObject, "Label");
        timeLable = GameUITools.FindChild<UILabel>(timeLabelObj, "time");
        timeIcon = GameUITools.FindChild<UISprite>(timeLabelObj, "icon");
        timeIcon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        timeIcon.width = 32;
        timeIcon.height = 32;
        UIEventListener.Get(gameObject).onClick = OnClickBox;

        backgroundSelect = GameUITools.FindChild(gameObject, "backgroundSelect");
        background = GameUITools.FindChild<UISprite>(gameObject, "background");
        titleLabel = GameUITools.FindChild<UILabel>(gameObject, "title");
        myBtn = GetComponent<UIButton>();

        readyEffect = Find<UIEffectDisplay>("sprite2/readyEffect");
        readyEffect.transform.localPosition = new Vector3(30.09f, -3.52f, 0.0f);
        loadBoxesIcon();

        // setBackGround assigns this atlas, so UpdateChestState has to come after Awake.
        mainViewAtlas = Manager.Instance.resourceManager.GetUIAtlasRes("MainViewAtlas");
    }

    private void setChestIconVisible(bool b) {
        boxSp1.gameObject.SetActive(b);
        boxSp2.gameObject.SetActive(b);
    }

    public void loadBoxesIcon() {
        int boxTempId = 300150;
        IconUtils.LoadIcon(boxSp1, "Icon_Goods", boxTempId, () => {
            boxSp1.gameObject.SetActive(true);
        });
        IconUtils.LoadIcon(boxSp2, "Icon_Goods", boxTempId, () => {
            boxSp2.gameObject.SetActive(true);
        });
    }

    public bool isAtlasLoaded() {
        // Checks only boxSp1; the state of boxSp2 is not looked at.
        return boxSp1.atlas != null;
    }

    private void setDark(UISprite sprite, bool b) {
        // When b is true the sprite is tinted mid-grey (128/255, about 0.5 per channel, alpha 1);
        // when false it is set back to white.
        float c = 128.0f / 255.0f;
        Color col = new Color(c, c, c);
        if (!b)
            col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        sprite.color = col;
    }

    public void RegisterModels(MainViewModel model) {
        mainViewModel = model;
        mainViewModel.AddEventListener("UNSELECT_BUUTTON_STATE", onUnselectState);
    }

    private void onUnselectState(IEvent e) {
        UpdateButtonState(false);
    }

    public void UpdateButtonState(bool select) {
        backgroundSelect.SetActive(select);
    }
    public void UpdateChestState(treasure_box info) {
        treasureBoxData = info;
        // open_times of 2 or more lights both boxes with no countdown, 1 dims only the first box,
        // and 0 dims both boxes and restarts the countdown.
        if (info.open_times >= 2) {
            openLabelObj.SetActive(true);
            STopActivtyTime();
            setDark(boxSp1, false);
            setDark(boxSp2, false);
            titleLabel.effectStyle = UILabel.Effect.Outline;
            titleLabel.effectColor = new Color32(192, 140, 79, 255);
        }else if (info.open_times == 1) {
            // The countdown is not stopped first here, so a task that is already running keeps
            // going; UpdateTimeLabel hides the label for this case.
            UpdateTimeLabel();
            openLabelObj.SetActive(true);
            setDark(boxSp1, true);
            setDark(boxSp2, false);
            titleLabel.effectStyle = UILabel.Effect.Outline;
            titleLabel.effectColor = new Color32(192, 140, 79, 255);
        }
        else {
            STopActivtyTime();
            // STopActivtyTime has just reset timeHandle to 0, so this call always registers a new
            // task if time remains.
            UpdateTimeLabel();
            openLabelObj.SetActive(false);
            setDark(boxSp1, true);
            setDark(boxSp2, true);
            titleLabel.effectStyle = UILabel.Effect.Outline;
            titleLabel.effectColor = new Color32(68, 87, 87, 255);
        }

        setTitleColor(info.open_times);
        setBackGround(info.open_times);

        playSandClockAnim(info.open_times);
    }

    private void setTitleColor(int openTimes) {
        titleLabel.color = ( openTimes >= 1) ? new Color32(155, 96, 26, 255) : new Color32(68, 87, 87, 255);
        titleLabel.effectStyle = UILabel.Effect.None;
    }

    private void setBackGround(int openTimes) {
        background.atlas = mainViewAtlas;
        // Any open_times of 1 or more picks panel_baoxiangdi2. The name is copied to the button's
        // normalSprite so its normal state shows the same sprite.
        background.spriteName = (openTimes >= 1) ? "panel_baoxiangdi2" : "panel_baoxiangdi1";
        myBtn.normalSprite = background.spriteName;
    }

    private void OnClickBox(GameObject go) {
        if (treasureBoxData == null)
            return;
        // Stored before either branch, so both the open request and the preview use the click
        // position.
        mainViewModel.buttonClickedPosition = this.transform.position;
        if (treasureBoxData.open_times > 0) {
            #region 开蛋
            cs_14002 cs = new cs_14002();
            cs.box_id = treasureBoxData.box_id;
            cs.is_cost = false;
            Manager.Instance.socketManager.Send(14002, cs);
            // The template key is built from the arena stage; for example, stage 3 gives "1_3_0".
            mainViewModel.LastGetBoxTemplate = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>("1_" + treasureBoxData.arean_stage + "_0");
            #endregion
        }
        else {
            #region 预览
            ViewInfo viewInfo = new ViewInfo() { viewType = "PANEL_PREVIEW_CHEST", isShow = true, data = treasureBoxData };
            mainViewModel.DispatchEvent(new CustomEvent("EVENT_OPEN_TREASURE_VIEW", viewInfo));
            #endregion
        }
    }

    private void UpdateTimeLabel() {
        int leftTime = treasureBoxData.next_open_time - SystemModel.theServerTime;
        // If the time has already passed, the label is hidden and no timer is started.
        if (leftTime <= 0) {
            timeLabelObj.SetActive(false);
            timeLable.gameObject.SetActive(false);
            return;
        }
        if (timeHandle <= 0) {
            // A positive handle marks the countdown as running, so later calls do not register a
            // second task.
            timeHandle = TimerUtils.ins.AddTask(1, () => { ShowActivtyTime(); }, -1);
            if (treasureBoxData.open_times == 0)
            {
                timeLable.gameObject.SetActive(true);
                timeLabelObj.SetActive(true);
            }
            else
            {
                timeLabelObj.SetActive(false);
                timeLable.gameObject.SetActive(false);
            }
            // Called at once so the text is filled in without waiting for the first tick.
            ShowActivtyTime();
        }
    }


    private void ShowActivtyTime() {
        int leftTime = treasureBoxData.next_open_time - SystemModel.theServerTime;
        timeLable.text = TimeUtils.Time2HourMins(leftTime);
        // The request is sent once, because the task is removed right after and no later tick
        // runs.
        if (leftTime <= 0) {
            Manager.Instance.socketManager.Send(14001, new cs_14001());
            STopActivtyTime();
        }
    }

    private void STopActivtyTime() {
        if (timeHandle != 0) {
            TimerUtils.ins.DelTask(timeHandle);
            timeHandle = 0;
        }

        // The null check keeps the calls below from running before Awake has found the label.
        if (timeLable != null) {
            timeLabelObj.SetActive(false);
            timeLable.gameObject.SetActive(false);
        }
    }

    #region 沙漏
    /// <summary>
    /// -1 means no hourglass task is running.
    /// </summary>
    private int clockAnimTaskNum_ = -1;
    private float slowSpeed = 0.2f;
    private float fastSpeed = 0.10f;

    private void playSandClockAnim(int openTimes) {
        if (openTimes < 2) {
            // A new animation starts only if none is running, so repeated state updates do not
            // stack tasks.
            if(clockAnimTaskNum_ == -1)
            playSandClockAnimOnSprite(timeIcon);
        }
        else {
            stopSandClockAnim();
        }
    }

    private void playSandClockAnimOnSprite(UISprite sprite) {
        int currentState = 0;
        clockAnimTaskNum_ = moveWithSpeed(slowSpeed, sprite, currentState);
    }

    private int moveWithSpeed(float speed,UISprite sprite,int currentState) {
        return TimerUtils.ins.AddTask(speed, () => {
            // Builds a five-digit frame name; for example, state 5 gives "shalou_00005" and state
            // 12 gives "shalou_00012".
            string tempState = currentState + "";
            string tempName = "shalou_000";
            if (tempState.Length == 1) tempName += "0";
            tempName = tempName + tempState;
            sprite.spriteName = tempName;
            // Frames cycle from 0 to 14. When the next frame is 2 the task is replaced with one at
            // fastSpeed, and when it is 4 it goes back to slowSpeed, so frames 2 and 3 step every
            // 0.10s and the rest every 0.2s.
            currentState = (currentState + 1) % 15;
            if (currentState == 2 || currentState == 4) {
                // The running task is removed from inside its own callback, and the new handle is
                // stored so stopSandClockAnim always cancels the latest task.
                stopSandClockAnim();
                float currentSpeed = (currentState == 2) ? fastSpeed : slowSpeed ;
                clockAnimTaskNum_ = moveWithSpeed(currentSpeed, sprite, currentState);
            }
        }, -1);
    }

    private void stopSandClockAnim() {
        // The handle is reset to -1 either way, which lets playSandClockAnim start the animation
        // again.
        if (clockAnimTaskNum_ != -1) TimerUtils.ins.DelTask(clockAnimTaskNum_);
        clockAnimTaskNum_ = -1;
    }
    #endregion
}
