/*
 * Scrolls announcement text from right to left across a popup panel. Once the login model is
 * injected, each Update either asks the AnnouncementModel for the next announcement for this
 * panel's place and starts scrolling it, or moves the current label until its run ends. The first
 * such frame also queues every online-type template. Every frame checks fixed-time templates
 * against the server clock, adding or deleting their announcements. ToShow sets _isShowNotice,
 * which decides whether StartScroll makes the background and label visible.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Common.Debug;
using Framework.Common.Utils;
using Interface.Base;

class MainAnnoucementPanel : PopContainer
{
    /// <summary>
    /// Overwritten by ResetOrgion before the label is first positioned.
    /// </summary>
    private float START_X = Screen.width;
    private const float START_Y = 64;

    private float _endX = 0;

    private List<string> _contentList = new List<string>();
    UILabel _contentTxt;
    float _scrollSpeed;
    bool _isScroll;

    /// <summary>
    /// Width of the visible strip, used only to work out the label's starting X.
    /// </summary>
    float TOTAL_SHOW_LENGTH = 400;

    private int place = (int)AnnouncePlace.LOGIN_SCENE_PLACE;

    private AnnouncementModel model;
    private SystemModel systemModel;
    private LoginModel loginModel;
    private bool _hasShowOnlineNotice = false;
    private UISprite bg;
    /// <summary>
    /// Last elapsed-seconds value seen per template id, so frames within the same second are not
    /// counted again.
    /// </summary>
    private Dictionary<int, int> _preIntervals = new Dictionary<int, int>();
    bool _isShowNotice;
    bool _isStart = false;

    /// <summary>
    /// While hidden, the background and label are switched off and StartScroll will not turn them
    /// back on, but Update keeps cycling announcements.
    /// </summary>
    protected override void ToShow()
    {
        if (!isShowing)
        {
            _isShowNotice = false;
            bg.gameObject.SetActive(false);
            _contentTxt.gameObject.SetActive(false);
        }
        else
        {
            base.ToShow();
            _isShowNotice = true;
        }
    }

    public override int ModelId
    {
        get { return ModelEvent.EventTypeNum + (int)ModuleType.Annoucement; }
    }

    public override void InjectModel(IModel modelI)
    {
        model = modelI as AnnouncementModel;
    }

    public override int[] OtherModelId
    {
        get { return new[] { ModelEvent.EventTypeNum + (int)ModuleType.Player, ModelEvent.EventTypeNum + (int)ModuleType.Login }; }
    }

    /// <summary>
    /// The list is read by position: index 0 is cast to SystemModel and index 1 to LoginModel.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        systemModel = modelsI[0] as SystemModel;
        loginModel = modelsI[1] as LoginModel;
        RegisterEvents();
    }

    void Awake()
    {
        _contentTxt = this.Find<UILabel>("gonggao/Label");
        bg = this.Find<UISprite>("bg");
        _scrollSpeed = 0.05f / Time.fixedDeltaTime;
        _isScroll = false;
        FillContent("");
        ResetContent();

    }

    void RegisterEvents()
    {
    }

    void DeleteEvents()
    {
    }

    void OnUpdateTime(IEvent obj)
    {
        CheckFixedtimeAnnounce();
    }

    public void Dispose()
    {
        DeleteEvents();
    }

    private void ResetContent()
    {
        ResetOrgion();
        _contentTxt.transform.localPosition = new Vector3(START_X, START_Y, 0);
    }

    private void ResetOrgion()
    {
        // Example: a 300-wide label gives 50 + 400/2 + 300/2 = 400.
        START_X = 50f + TOTAL_SHOW_LENGTH / 2f + _contentTxt.localSize.x / 2f;
    }

    private void ResetDestination()
    {
        // Example: a label 300 wide ends its run at X = -600.
        _endX = -(_contentTxt.width * 2f);
    }


    private void FillContent(string str)
    {
        _contentTxt.text = str;
    }

    private bool CheckIsScrollEnd()
    {
        // Logging out or an empty text also ends the current run.
        if (_contentTxt.transform.localPosition.x < _endX || string.IsNullOrEmpty(_contentTxt.text) || !loginModel.isLogin)
        {
            return true;
        }
        return false;
    }

    private void Test()
    {
    }

    private void OutOneAnnoucement()
    {
        if (model.GetAnnounceNum() > 0)
        {
            // Null means nothing is queued for this place, even when other announcements exist.
            AnnounceData data = model.GetOneAnnounce(place);
            if (data != null)
            {
                FillContent(data.content);
                ResetContent();
                ResetDestination();
                StartScroll();
            }
            else
            {
                StopScroll();
            }
        }
        else
        {
            StopScroll();
        }
    }

    private void StartScroll()
    {
        _isScroll = true;
        if (_isShowNotice)
        {
            bg.gameObject.SetActive(true);
            _contentTxt.gameObject.SetActive(true);
            // Raises the panel above the foreground layer so the text is not covered.
            GameUITools.ToTop(GameUITools.foreground.gameObject, gameObject);
        }
    }

    private void StopScroll()
    {
        _isScroll = false;
        bg.gameObject.SetActive(false);
        _contentTxt.gameObject.SetActive(false);
    }

    void Update()
    {
        if (loginModel == null)
            return;
        if (!_isScroll)
        {
            // With nothing queued, this calls StopScroll and hides the panel on every frame.
            OutOneAnnoucement();
        }
        else
        {
            if (CheckIsScrollEnd())
            {
                // Only the flag is cleared; the next frame fetches another announcement or hides
                // the panel.
                _isScroll = false;
            }
            else
            {
                MoveNextStep();
            }
        }

        if (!_hasShowOnlineNotice)
        {
            _hasShowOnlineNotice = true;
            // Runs once, on the first Update after the login model is present.
            CheckOnlineAnnounce();
        }

        CheckFixedtimeAnnounce();
    }

    void CheckOnlineAnnounce()
    {
        if (model != null)
        {
            foreach (AnnouncementTemplate temp in model.announceTemp.Values)
            {
                if (temp.type == (int)AnnounceType.ON_ONLINE)
                {
                    model.InsertOnlineAnnounce(temp.id);
                }
            }
        }
    }

    /// <summary>
    /// Seconds from start to now. Example: start 10:30:00, now 12:15:20 gives ((12-10-1)*60 + 30 +
    /// 15)*60 + 20 = 6320. If hour is before startH, only the seconds difference is returned.
    /// </summary>
    int GetIntervals(int startH, int startM, int startSec, int hour, int minutes, int sec)
    {
        int num = 0;
        if (hour > startH)
        {
            num = ((hour - startH - 1) * 60 + (60 - startM) + minutes) * 60;
        }
        else if (hour == startH)
        {
            num = (minutes - startM) * 60;
        }

        return num + (sec - startSec);
    }

    void CheckFixedtimeAnnounce()
    {
        if (model != null)
        {
            // A server time of zero skips the whole check.
            if (systemModel.serverTime == 0)
            {
                return;
            }
            int hour, minutes, sec;
            TimeUtils.GetTodayTime(systemModel.serverTime, out hour, out minutes, out sec);

            foreach (AnnouncementTemplate temp in model.announceTemp.Values)
            {
                if (temp.type == (int)AnnounceType.FIXEDTIME)
                {
                    // Templates above the player's level are skipped; when no player instance
                    // exists, no level filter applies.
                    if (SelfPlayer.inst != null && temp.level > SelfPlayer.inst[PlayerInfoType.Level])
                    {
                        continue;
                    }
                    var data = model.GenerateFixedtimeDatas(temp.id);
                    // The window compares hours and minutes only, and both its start and end
                    // minutes are inclusive.
                    if (((hour == data.endHour) && (minutes <= data.endMinutes)) || (hour < data.endHour))
                    {
                        if (((hour == data.startHour) && (minutes >= data.startMinutes)) || (hour > data.startHour))
                        {
                            int preInterval = GetIntervals(data.startHour, data.startMinutes, 0, hour, minutes, sec);
                            int lastInterval;
                            _preIntervals.TryGetValue(temp.id, out lastInterval);
                            if (preInterval != lastInterval)
                            {
                                _preIntervals[temp.id] = preInterval;
                                // Example: with interval 300, it fires at 0, 300 and 600 seconds
                                // after the window opens.
                                if (preInterval % data.interval == 0)
                                {
                                    model.AddFixedTimeAnnounce(data, hour, minutes, sec);
                                }
                            }
                        }
                        else
                        {
                            model.DeleteFixedTimeAnnounce(temp.id);
                        }
                    }
                    else
                    {
                        // Past the window's end, any queued announcement for this template is
                        // removed.
                        model.DeleteFixedTimeAnnounce(temp.id);
                    }
                }
            }
        }
    }


    private void MoveNextStep()
    {
        Vector3 pos = _contentTxt.transform.localPosition;
        // Lerp toward a point 150 units left with t = deltaTime moves about 150 units per second,
        // since t stays under 1 at normal frame rates.
        pos.x = Mathf.Lerp(_contentTxt.transform.localPosition.x, _contentTxt.transform.localPosition.x - 150f, Time.deltaTime);
        _contentTxt.transform.localPosition = pos;
    }
}
