/*
 * Shows a full-screen popup with the local player's profile: name, level, experience, gender, head
 * icon, nine base attributes, twelve game stats and an editable intro. Awake looks up every widget
 * and fills it once from the SelfPlayer singleton. Once shown with a model injected, DoShow
 * subscribes to model and player events and sends request 10009. After that, each event refreshes
 * only the widgets it concerns. Intro edits go to the server as message 10056 when the input loses
 * selection, and Dispose removes the event subscriptions.
 */
using Interface.Base;
using pb;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainRoleView : PopContainer
{
    /// <summary>
    /// Target on-screen size of the head icon. showHeadPortrait divides this by the icon widget's
    /// own size to get the scale, so a 200x200 widget is scaled by 0.5.
    /// </summary>
    public const float sHeadIconSize = 100;
    public const float headIconXAdjust = 0;
    public const float headIconYAdjust = 29.35f;

    public override int ModelId
    {
        get
        {
            return (int)ModuleId.Main_Role;
        }
    }

    protected override bool fullScreen
    {
        get
        {
            return true;
        }
    }

    private MainRoleModel model;

    private SelfPlayer selfPlayer;

    private GameObject mHeadPortrait;
    private HeadIcon mHeadIcon;

    private UILabel playerName;
    private UILabel playerLevel;
    private UILabel experience;
    private UIInput mPlayerIntro;
    private UISlider experienceBar;
    private UISprite maleIcon;
    private UISprite femaleIcon;
    private UIButton mToMainPageButton;
    private UIButton mToMessageBoardButton;
    private UIButton mToMomentsButton;
    private GameObject socialStatus1;
    private GameObject socialStatus2;
    private GameObject socialStatus3;
    private UILabel mPlayerIntroContent;
    private MainRoleChangeNameView mMainRoleChangeNameView;
    private UILabel tip;
    /// <summary>
    /// Value labels of the nine base-attribute rows, in row order. The attribute_position values
    /// index into this list.
    /// </summary>
    private List<UILabel> status = new List<UILabel>();
    /// <summary>
    /// Value labels of the game-stat rows. OnGameDataChanged indexes this list by
    /// PlayerGameDataType, so entries must line up with the enum's values.
    /// </summary>
    private List<UILabel> mGameData = new List<UILabel>();

    /// <summary>
    /// Only OnFocusIntro reads or writes this flag.
    /// </summary>
    private bool isDragging = false;

    public override void InjectModel(IModel modelI)
    {
        model = modelI as MainRoleModel;
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { (int)ModuleId.Main };
        }
    }

    /// <summary>
    /// When the models arrive while the view is already showing, DoShow runs here, because ToShow
    /// ran before the models were injected.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        if (isShowing)
        {
            DoShow();
        }
        InitTouchEvents();
    }

    private void InitTouchEvents()
    {
    }

    protected override void ToShow()
    {
        // The cover settings are assigned before base.ToShow runs. isShowing is read after it
        // returns and decides between DoShow and DoClose.
        isShowCoverPanel = true;
        coverAlpha = 0.1f;
        base.ToShow();

        if (isShowing)
        {
            DoShow();
        }
        else
        {
            DoClose();
        }
    }

    public override void Dispose()
    {
        // The handlers are removed before base.Dispose, so model and selfPlayer stop calling into
        // this view.
        UnregisterEventHandlers();
        DoClose();

        base.Dispose();
    }

    /// <summary>
    /// Fills every widget from the current player data but does not subscribe to any events. Live
    /// updates start only in DoShow.
    /// </summary>
    private void Awake()
    {
        IsToCloseWhenMapChange = true;
        selfPlayer = SelfPlayer.inst;

        GameObject close = Find("buttonClose");
        UIEventListener.Get(close).onClick = OnBtnClose;
        mMainRoleChangeNameView = this.Find<MainRoleChangeNameView>("newNamePanel");
        playerName = this.Find<UILabel>("playerNameValue");
        // Clicking the name label's parent opens the change-name panel. The new name is shown
        // later through the NameChange event.
        UIEventListener.Get(playerName.transform.parent.gameObject).onClick = (go) =>
        {
            mMainRoleChangeNameView.Show(true);
        };
        playerLevel = this.Find<UILabel>("levelValue");
        experience = this.Find<UILabel>("experienceValue");
        experienceBar = this.Find<UISlider>("experienceBar");
        mHeadPortrait = Find("avatorPlaceholder");
        maleIcon = this.Find<UISprite>("maleIcon");
        femaleIcon = this.Find<UISprite>("femaleIcon");
        mPlayerIntro = this.Find<UIInput>("status");
        mPlayerIntroContent = this.Find<UILabel>("status/Panel/content");
        tip = this.Find<UILabel>("ContentBg2/tip");

        // onSelect fires on both selection and deselection. OnSendNewIntro sends the text only on
        // deselection.
        UIEventListener.Get(mPlayerIntro.gameObject).onSelect = OnSendNewIntro;
        mPlayerIntro.onChange.Add(new EventDelegate(OnChangeIntro));

        UIEventListener.Get(mPlayerIntroContent.gameObject).onClick = OnClickIntro;

        initConnectionButtons();
        initSocialStatus();

        showHeadPortrait();
        OnUpdatePlayerName();
        OnUpdatePlayerLevel();
        OnUpdateExperience();
        initBaseStatus();
        initGameData();
        showMaleIcon((int)selfPlayer.sex);
    }

    private void RegisterEventHandlers()
    {
        // Removing the handlers first keeps repeated DoShow calls from adding each handler twice.
        UnregisterEventHandlers();

        model.AddEventListener("EVENT_UPDATE_ANIMATION_AVATAR", OnUpdateHeadIcon);
        selfPlayer.AddEventListener("PlayerInfoChange", updatePlayerInfo);        
        model.AddEventListener("EVENT_UPDATE_ATTRIBUTE", OnUpdateBaseStatus);

        selfPlayer.AddEventListener("PlayerSexChange", OnGenderChanged);
        selfPlayer.AddEventListener("NameChange", OnUpdatePlayerName);
        selfPlayer.AddEventListener("GameDataChange", OnGameDataChanged);
        selfPlayer.AddEventListener("PlayerIntroChanged", OnIntroChanged);
    }

    private void UnregisterEventHandlers()
    {
        model.RemoveEventListener("EVENT_UPDATE_ANIMATION_AVATAR", OnUpdateHeadIcon);
        selfPlayer.RemoveEventListener("PlayerInfoChange", updatePlayerInfo);
        model.RemoveEventListener("EVENT_UPDATE_ATTRIBUTE", OnUpdateBaseStatus);

        selfPlayer.RemoveEventListener("PlayerSexChange", OnGenderChanged);
        selfPlayer.RemoveEventListener("NameChange", OnUpdatePlayerName);
        selfPlayer.RemoveEventListener("GameDataChange", OnGameDataChanged);
        selfPlayer.RemoveEventListener("PlayerIntroChanged", OnIntroChanged);
    }

    /// <summary>
    /// Returns early on a null event or an empty type. Other types fall through to the default case
    /// and do nothing.
    /// </summary>
    private void OnCatchEventHandler(IEvent e)
    {
        if (ReferenceEquals(e, null) || string.IsNullOrEmpty(e.type))
        {
            return;
        }
        switch (e.type)
        {
            case "TitleChange":
                UpdateRoleTitle();
                break;

            case "NameChange":
                UpdateRoleName();
                break;

            case "LevelChange":
                UpdateRoleLevel();
                break;

            default:
                break;
        }
    }

    private void OnSelfPlayerInfoChange(IEvent e)
    {
    }

    private void OnPlayerGameDataChange(IEvent e)
    {
    }

    private void DoShow()
    {
        // Without an injected model, nothing is subscribed and no request is sent.
        if (model != null)
        {
            RegisterEventHandlers();
            InitMainRoleWidgets();

            // The delegate passed with request 10009 shows the loading view.
            cs_10009 p = new cs_10009();
            Manager.Instance.socketManager.SendTimeoutCall(10009, p,
                10009,
                delegate()
                {
                    LoadingView.ShowLoadingView(true, "连接中", 5f);
                },
                0.3f);
        }
    }

    private void DoClose()
    {
    }

    private void InitMainRoleWidgets()
    {
    }    

    private void initConnectionButtons()
    {
        mToMainPageButton = this.Find<UIButton>("button1");
        mToMessageBoardButton = this.Find<UIButton>("button2");
        mToMomentsButton = this.Find<UIButton>("button3");
        // Both of these buttons, and the three social-status entries below, only show a fixed
        // message when clicked.
        UIEventListener.Get(mToMessageBoardButton.gameObject).onClick = (go) =>
        {
            GameUITools.ShowMsg("该系统暂未开放，敬请期待", false);
        };
        UIEventListener.Get(mToMomentsButton.gameObject).onClick = (go) =>
        {
            GameUITools.ShowMsg("该系统暂未开放，敬请期待", false);
        };
    }

    private void initSocialStatus()
    {
        socialStatus1 = Find("status1");
        socialStatus2 = Find("status2");
        socialStatus3 = Find("status3");
        UIEventListener.Get(socialStatus1).onClick = (go) =>
        {
            GameUITools.ShowMsg("该系统暂未开放，敬请期待", false);
        };
        UIEventListener.Get(socialStatus2).onClick = (go) =>
        {
            GameUITools.ShowMsg("该系统暂未开放，敬请期待", false);
        };
        UIEventListener.Get(socialStatus3).onClick = (go) =>
        {
            GameUITools.ShowMsg("该系统暂未开放，敬请期待", false);
        };
    }

    private void UpdateRoleTitle()
    {
    }

    private void UpdateRoleName()
    {

    }

    private void UpdateRoleLevel()
    {

    }

    private void showHeadPortrait()
    {
        // If no icon is created, the scale and position steps are skipped and mHeadIcon stays
        // null.
        mHeadIcon = HeadIcon.CreateHeadIcon(
            SelfPlayer.inst.animateAvatarInfo, "1", mHeadPortrait,
            100, 101, 102
        );
        if (mHeadIcon != null)
        {
            UIWidget widget = mHeadIcon.GetComponent<UIWidget>();
            // Scales the icon so that its widget covers sHeadIconSize in each axis, then offsets
            // it by the fixed adjust constants.
            mHeadIcon.transform.localScale = new Vector3(sHeadIconSize / widget.width, sHeadIconSize / widget.height);
            mHeadIcon.transform.localPosition = new Vector3(headIconXAdjust, headIconYAdjust);
        }
    }

    private void OnBtnClose(GameObject go)
    {
        Show(false);
    }

    private void OnUpdateHeadIcon(IEvent e)
    {
        // Assigns the player's current avatar info to the existing icon instead of creating a new
        // one.
        mHeadIcon.AvatarInfo = selfPlayer.animateAvatarInfo;
    }

    private void OnUpdatePlayerName(IEvent e = null)
    {
        playerName.text = selfPlayer.name ?? "";
    }

    private void OnUpdatePlayerLevel()
    {
        playerLevel.text = "" + selfPlayer[PlayerInfoType.Level];
    }

    private void OnUpdateExperience()
    {
        // The required experience comes from the grow template of the player's current level. For
        // example, 50 experience against a template value of 200 shows "50/200" and a bar value of
        // 0.25.
        int cexp = (int)selfPlayer[PlayerInfoType.Exp];
        int totlaExp = TemplateManager.inst.GetTemplate<GrowTemplate>((int)selfPlayer[PlayerInfoType.Level]).exp;
        experience.text = "" + cexp + "/" + totlaExp;
        experienceBar.value = ((float)cexp / totlaExp);
    }

    private void updatePlayerInfo(IEvent e)
    {
        // Only Level and Exp changes are handled. Any other PlayerInfoType is ignored.
        switch ((PlayerInfoType)e.eventData)
        {
            case PlayerInfoType.Level:
                OnUpdatePlayerLevel();
                break;
            case PlayerInfoType.Exp:
                OnUpdateExperience();
                break;
        }
    }

    /// <summary>
    /// Index of each attribute's row in status. Row base_dataN is stored at N-1.
    /// </summary>
    enum attribute_position
    {
        life = 0,
        damage = 1,
        attack = 2,
        defence = 3,
        criticalDamge = 4,
        criticalStrike = 5,
        armor = 6,
        agility = 7,
        criticalRes = 8
    }

    private void initBaseStatus()
    {
        // Rows are numbered 1 to 9 in the hierarchy, while list and tip indices run from 0 to 8.
        int count = 9; int i = 1;

        while (i <= count)
        {
            UILabel tmp = this.Find<UILabel>("roleStatus/content/base_data" + i + "/value");
            status.Add(tmp);
            // A per-iteration copy, so each handler reads its own row's tip and not the final
            // value of i.
            int index = i;
            UIEventListener.Get(tmp.transform.parent.gameObject).onPress = (go, b) =>
            {
                // On press, the shared tip label is moved to the pressed row, shifted by
                // TipPosition and given that row's text. On release, it is only hidden.
                if (b)
                {
                    tip.transform.position = go.transform.position;
                    tip.transform.localPosition += TipPosition;
                    tip.text = roleStaTip[index - 1];
                }
                tip.gameObject.SetActive(b);
            };
            i++;
        }
        OnUpdateBaseStatus();
    }
    private void initGameData()
    {
        // Row i shows PlayerGameDataType value i-1 and takes the label name and tip at index i-1.
        int count = 12; int i = 1;

        while (i <= count)
        {
            UILabel data = this.Find<UILabel>("gameStatus/content/data" + i + "/value");
            UILabel name = this.Find<UILabel>("gameStatus/content/data" + i + "/name");
            if (data != null)
            {
                mGameData.Add(data);
            }
            if (name != null)
            {
                name.text = gameStaLabelNames[i - 1];
            }
            data.text = "" + selfPlayer[(PlayerGameDataType)(i - 1)];
            int index = i;
            
            UIEventListener.Get(data.transform.parent.gameObject).onPress = (go, b) =>
            {
                if (b)
                {
                    tip.transform.position = go.transform.position;
                    tip.transform.localPosition += TipPosition;
                    tip.text = gameStaTip[index - 1];
                }
                tip.gameObject.SetActive(b);
            };
            i++;
        }
        // The average hit rate is first written as a raw number in the loop, then replaced with
        // its percent form here.
        changeAveHitToPercent();
    }
    /// <summary>
    /// Every label is indexed through attribute_position, so the order of these assignments does
    /// not matter.
    /// </summary>
    private void OnUpdateBaseStatus(IEvent e = null)
    {
        status[(int)attribute_position.life].text = "" + selfPlayer[AttributeType.Hp];
        status[(int)attribute_position.criticalDamge].text = "" + selfPlayer[AttributeType.Critical];
        status[(int)attribute_position.armor].text = "" + selfPlayer[AttributeType.Armor];
        status[(int)attribute_position.attack].text = "" + selfPlayer[AttributeType.Attack];
        status[(int)attribute_position.criticalStrike].text = "" + selfPlayer[AttributeType.CriticalInc];
        status[(int)attribute_position.agility].text = "" + selfPlayer[AttributeType.Agility];
        status[(int)attribute_position.defence].text = "" + selfPlayer[AttributeType.Deffence];
        status[(int)attribute_position.damage].text = "" + selfPlayer[AttributeType.Damage];
        status[(int)attribute_position.criticalRes].text = "" + selfPlayer[AttributeType.CriticalRes];
    }
    
    private void showMaleIcon(int male)
    {
        // Any value other than 1 shows the female icon, for example both 0 and 2.
        bool isMale = (male == 1);    //1 for male.
        maleIcon.gameObject.SetActive(isMale);
        femaleIcon.gameObject.SetActive(!isMale);
    }

    /// <summary>
    /// Tooltip texts for the twelve game-stat rows, in PlayerGameDataType order.
    /// </summary>
    private string[] gameStaTip =
	{
		"参加杯赛的总比赛次数",
		"参加杯赛比赛获胜的次数",
		"玩家参加杯赛获得的最高奖杯数",
		"玩家当前的奖杯数量",
		"参加杯赛的击败人总次数",
		"单场杯赛击败四个敌人的次数",
		"单场杯赛击败三个敌人的次数",
		"单场杯赛击败两个敌人的次数",
		"参加杯赛的平均命中率",
		"玩家获得最佳称号的次数",
		"玩家获得英魂称号的次数",
		"玩家获得神枪手称号的次数",
	};
    /// <summary>
    /// Offset added to the tip's local position after it is placed on the pressed row.
    /// </summary>
    private Vector3 TipPosition = new Vector3(-100, 30, 0);

    private string[] gameStaLabelNames =
{
		"总比赛次数:",
		"获胜次数:",
		"最高奖杯:",
		"当前奖杯:",
		"总击败次数:",
		"击败四人次数:",
		"击败三人次数:",
		"击败两人次数:",
		"平均命中率:",
		"最佳:",
		"英魂:",
		"神枪手:",
	};

    /// <summary>
    /// Tooltip texts for the nine base-attribute rows, in attribute_position order.
    /// </summary>
    private string[] roleStaTip =
	{
		"受到伤害会扣除生命，生命降为0则失败",
		"攻击敌人造成的基础伤害",
		"增加角色造成的伤害",
		"降低角色受到的伤害",
		"影响玩家暴击概率",
		"提高玩家暴击时造成的伤害",
		"影响对手对自己造成的伤害",
		"敏捷提高角色的初始速度和同等满行动力时的出手顺序",
		"降低对手对自己的暴击概率"
	};

    private void OnGenderChanged(IEvent e)
    {
        showMaleIcon((int)selfPlayer.sex);
    }

    private void OnGameDataChanged(IEvent e)
    {
        // eventData must hold a PlayerGameDataType. Its value picks the label in mGameData.
        PlayerGameDataType type = (PlayerGameDataType)e.eventData;
        mGameData[(int)type].text = "" + SelfPlayer.inst[type];
        // The raw value was just written, so the average hit rate has to be reformatted as a
        // percent again.
        if (type == PlayerGameDataType.averageHit)
        {
            changeAveHitToPercent();
        }
    }

    private string playerIntroDefaultString = "这个人很懒，什么也没留下...";

    /// <summary>
    /// An empty intro from the server leaves the input showing the default placeholder text.
    /// </summary>
    private void OnIntroChanged(IEvent e)
    {
        string s = (string)e.eventData;
        mPlayerIntro.value = s;
        if (mPlayerIntro.value == "") mPlayerIntro.defaultText = playerIntroDefaultString;
    }

    private void OnSendNewIntro(GameObject go, bool b)
    {
        // Runs on both selection and deselection, so the placeholder is refreshed either way.
        if (mPlayerIntro.value == "") mPlayerIntro.defaultText = playerIntroDefaultString;
        if (!b)
        {
            // Sent only on deselection (b false), carrying whatever text the input holds at that
            // moment.
            cs_10056 csInfo = new cs_10056();
            csInfo.introduction = mPlayerIntro.value;
            Manager.Instance.socketManager.Send(10056, csInfo);
        }
    }

    /// <summary>
    /// A press (b true) clears isDragging. A release while isDragging is still false selects the
    /// intro input.
    /// </summary>
    private void OnFocusIntro(GameObject go, bool b)
    {
        if (b) isDragging = false;
        if (!b && !isDragging)
        {
            mPlayerIntro.isSelected = true;
        }
    }

    private void OnClickIntro(GameObject go)
    {
        mPlayerIntro.isSelected = true;
    }

    private void OnChangeIntro()
    {
        // At 90 characters or more, only a message is shown. The value is left as typed and is
        // still sent on deselection.
        if (mPlayerIntro.value.Length >= 90)
        {
            GameUITools.ShowMsg("个性签名不的超过90个中文，修改失败", false);
        }
    }

    private string changeNumToPercent(long data)
    {
        // The value is treated as hundredths of a percent. For example, 1234 becomes 12.34, then
        // rounds to 12.3 and returns "12.3%".
        double percent = 100 * data / 10000f;
        percent = Math.Round(percent, 1);
        return percent + "%";
    }

    private void changeAveHitToPercent()
    {
        PlayerGameDataType type = PlayerGameDataType.averageHit;
        // Reads the value from the SelfPlayer singleton and writes it into the label at
        // averageHit's index in mGameData.
        mGameData[(int)type].text = changeNumToPercent(SelfPlayer.inst[type]);
    }    
}
