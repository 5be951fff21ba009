/*
 * Shows the local player's name, score, level, rank icon and animated head portrait in the main
 * view, and keeps them current from player events. Awake fills the fields and draws the initial
 * values from the SelfPlayer singleton. InjectOtherModels stores the main-role model and only then
 * subscribes, because the head-icon listener needs that model, and Dispose removes the same three
 * listeners. Pressing the score shows a tip that hides again on release, and clicking the portrait
 * asks the main-role model to open its view.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class MainViewHeadPortraitPanel : PopContainer
{
    public const float sHeadIconSize = 100f;//头像图标尺寸

    public const float headIconXAdjust = -3.31f;//头像图标偏移量
    public const float headIconYAdjust = 8.5f;//头像图标偏移量

    SelfPlayer selfPlayer;
    MainRoleModel mMainRoleModel;
    UILabel playerName;
    UILabel playerRankScore;
    UILabel playerLevel;
    public UILabel rankTip;
    GameObject mHeadPortrait;
    UISprite rankSprite;
    void Awake()
    {
        selfPlayer = SelfPlayer.inst;
        // AddMissingComponent reuses a label already on the found child or adds one, so later text
        // writes have a target.
        playerName = NGUITools.AddMissingComponent<UILabel>(Find("playerName"));
        playerRankScore = NGUITools.AddMissingComponent<UILabel>(Find("rankLabel"));
        playerLevel = NGUITools.AddMissingComponent<UILabel>(Find("level"));

        rankTip = NGUITools.AddMissingComponent<UILabel>(Find("tip"));
        rankSprite = NGUITools.AddMissingComponent<UISprite>(Find("rankIcon"));

        UIEventListener.Get(playerRankScore.gameObject).onPress = showRankTip;
        rankTip.gameObject.SetActive(false);

        mHeadPortrait = Find("headPortraitPlaceHolder");
        showHeadPortrait();
        UIEventListener.Get(mHeadPortrait).onClick = openRoleView;

        showRankIcon();
        updatePlayerRankScore();
        updatePlayerLevel();
        updatePlayerName();
    }

    public override void NotifyPopInVec()
    {
        // The rank icon is reloaded from its template each time this notification arrives.
        showRankIcon();
    }

    void updatePlayerName(IEvent e = null)
    {
        playerName.text = SelfPlayer.inst.name??"";
    }

    void updatePlayerRankScore()
    {
        playerRankScore.text = SelfPlayer.inst[PlayerInfoType.Score] + "";
    }

    void updatePlayerLevel()
    {
        playerLevel.text = SelfPlayer.inst[PlayerInfoType.Level] + "";
    }

    void listenEvents()
    {
        selfPlayer.AddEventListener("PlayerInfoChange", updatePlayerInfo);
        // mMainRoleModel must already be set here, which holds because this is called from
        // InjectOtherModels.
        mMainRoleModel.AddEventListener("EVENT_UPDATE_ANIMATION_AVATAR", OnUpdateHeadIcon);
        selfPlayer.AddEventListener("NameChange",updatePlayerName);
    }

    void unListenEvents()
    {
        selfPlayer.RemoveEventListener("PlayerInfoChange", updatePlayerInfo);
        mMainRoleModel.RemoveEventListener("EVENT_UPDATE_ANIMATION_AVATAR", OnUpdateHeadIcon);
        selfPlayer.RemoveEventListener("NameChange",updatePlayerName);
    }

    public override void Dispose()
    {
        unListenEvents();
        base.Dispose();
    }

    void updatePlayerInfo(IEvent e)
    {
        // eventData carries which player field changed. Kinds other than level and score are
        // ignored here, and name changes arrive through their own event.
        switch ((PlayerInfoType)e.eventData)
        {
            case PlayerInfoType.Level:
                updatePlayerLevel();
                break;
            case PlayerInfoType.Score:
                updatePlayerRankScore();
                break;
        }
    }

    void showRankTip(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            rankTip.gameObject.SetActive(true);
        }
        else
        {
            rankTip.gameObject.SetActive(false);
        }
    }

    HeadIcon mHeadIcon;
    void showHeadPortrait()
    {
        mHeadIcon = HeadIcon.CreateHeadIcon(SelfPlayer.inst.animateAvatarInfo, "1", mHeadPortrait, 100, 101, 102);
        if (mHeadIcon != null)
        {
            var widget = mHeadIcon.GetComponent<UIWidget>();

            // Scales the icon so that its widget spans sHeadIconSize units on each axis: a 200 by
            // 50 widget gets a scale of 0.5 by 2.
            mHeadIcon.transform.localScale = new Vector3(sHeadIconSize / widget.width, sHeadIconSize / widget.height);

            mHeadIcon.transform.localPosition = new Vector3(headIconXAdjust, headIconYAdjust, 0);
        }
    }

    void OnUpdateHeadIcon(IEvent e)
    {
        // Swaps the new avatar onto the existing icon instead of creating another one.
        mHeadIcon.AvatarInfo = selfPlayer.animateAvatarInfo;
    }

    void openRoleView(GameObject go)
    {
        mMainRoleModel.DispatchEvent(new CustomEvent("EVENT_OPEN_MAIN_ROLE_VIEW"));
    }

    void showRankIcon()
    {
        // The icon comes from the item template with id 20 and is loaded under "Icon_Goods".
        int id = 20;
        var temp = TemplateManager.inst.GetTemplate<ItemTemplate>(id);

        rankSprite.LoadIcon("Icon_Goods",temp.icon);
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { 16 };
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mMainRoleModel = modelsI[0] as MainRoleModel;
        // Subscribing here rather than in Awake ensures the main-role model exists before its
        // listener is added.
        listenEvents();
    }

}
