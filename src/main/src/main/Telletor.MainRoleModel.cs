/*
 * Applies server updates about the local player to the shared SelfPlayer: currency and progress
 * values, avatar parts, combat attributes, a rename result and game statistics. Most updates write
 * the new values first and then dispatch a MainRoleModelEvent so that views can refresh.
 * UpdateSelfPlayerInfo also shows pickup tips for values that grew. getDropItems and
 * getDropItemNumDelta apply the same growth test without writing anything, so they only give
 * useful results before the matching update is applied. The constructor publishes the instance
 * through Inst.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using pb;
using LuaInterface;
using SDK_SPACE;

public class MainRoleModel : EventDispatcher, Interface.Base.IModel
{
    /// <summary>
    /// Set by the constructor, so Inst returns the most recently constructed model, or null before
    /// any exists.
    /// </summary>
    private static MainRoleModel _inst;
    public Manager manager;

    public static MainRoleModel Inst
    {
        get
        {
            return _inst;
        }
    }

    public MainRoleModel()
    {
        _inst = this;
    }

    public void UpdateSelfPlayerInfo(sc_10010 sc,bool isOpeningChest)
    {

        if (SelfPlayer.inst == null || sc == null)
            return;
        List<user_info> list = sc.info_list;
        // Sorts the message's list in place by type in descending order, so types 3, 7 and 1 are
        // processed as 7, 3, 1.
        list.Sort(delegate(user_info a, user_info b) {
            if (a.type < b.type)
            {
                return 1;
            }
            else if (a.type == b.type)
            {
                return 0;
            }
            else return -1;
        });
        long expBefore = 0;
        long expAfter = 0;

        // Total experience is sampled before any entry is written and again after all of them, so
        // one tip covers the whole batch.
        if (SelfPlayer.inst != null) expBefore = SelfPlayer.inst.GetTotExp();
        
        for (int i = 0; i < list.Count; i++)
        {
            // Only entries of type 8 or below, other than 5, whose new value exceeds the stored
            // one produce a tip, and the amount shown is the increase: gold stored at 100 and
            // received as 150 shows 50. This check reads the old value, so it must stay before the
            // switch writes the new one.
            user_info info = list[i];
            // 物品入包提示消息
            if (info.type <= 8 && SelfPlayer.inst[(PlayerInfoType)info.type] < info.value && info.type != 5)
            {
                // Tips are suppressed while a chest is being opened.
                if (!isOpeningChest) BagModel.ShowNewGetTips(info.notice_type, info.type, info.value - SelfPlayer.inst[(PlayerInfoType)info.type]);
            }

            // Each listed type overwrites the stored value with the absolute value sent by the
            // server; types not listed here are not stored.
            switch (info.type)
            {
                case (int)PlayerInfoType.Diamond:
                    long diamondBefore = SelfPlayer.inst[PlayerInfoType.Diamond];
                    SelfPlayer.inst[PlayerInfoType.Diamond] = info.value;
                    break;
                case (int)PlayerInfoType.Gold:

                    long goldBefore = SelfPlayer.inst[PlayerInfoType.Gold];
                    SelfPlayer.inst[PlayerInfoType.Gold] = info.value;
                    break;
                case (int)PlayerInfoType.Score:

                    long scoreBefore = SelfPlayer.inst[PlayerInfoType.Score];
                    SelfPlayer.inst[PlayerInfoType.Score] = info.value;
                    break;
                case (int)PlayerInfoType.Exp:
                    SelfPlayer.inst[PlayerInfoType.Exp] = info.value;
                    break;
                case (int)PlayerInfoType.Lolly:

                    long lollyBefore = SelfPlayer.inst[PlayerInfoType.Lolly];
                    SelfPlayer.inst[PlayerInfoType.Lolly] = info.value;
                    break;
                case (int)PlayerInfoType.Achievement:

                    long achievementBefore = SelfPlayer.inst[PlayerInfoType.Achievement];
                    SelfPlayer.inst[PlayerInfoType.Achievement] = info.value;
                    break;
                case (int)PlayerInfoType.Cup:

                    long cupBefore = SelfPlayer.inst[PlayerInfoType.Cup];
                    SelfPlayer.inst[PlayerInfoType.Cup] = info.value;
                    break;

                case (int)PlayerInfoType.Level:

                    int levelBefore = (int)SelfPlayer.inst[PlayerInfoType.Level];
                    SelfPlayer.inst[PlayerInfoType.Level] = info.value;
                    // A previous level of 0 counts as the initial load, so it raises no level-up
                    // panel and no LevelChange event. The SDK is told about increases only.
                    if (levelBefore != 0 && levelBefore != info.value)
                    {
                        levelUpPanel.instance.addLevels(levelBefore, (int)info.value);
                        if (levelBefore < info.value) GeneralSDK.LogRoleLevel(info.value + "");
                        SelfPlayer.inst.DispatchEvent(new PlayerEvent("LevelChange", null));
                    }
                    // Dispatched for every Level entry, even when the level is unchanged.
                    DispatchEvent(new CustomEvent(MainRoleModelEvent.EVENT_MAIN_ROLE_LEVEL_CHANGE, null));
                    break;
                case (int)PlayerInfoType.stage:
                    long currentArea = SelfPlayer.inst[PlayerInfoType.stage];
                    SelfPlayer.inst[PlayerInfoType.stage] = info.value;
                    long changed = info.value - currentArea;
                    // AreaStageChange fires whenever the stage value moves, in either direction.
                    if (changed.CompareTo(0) != 0)
                    {
                        SelfPlayer.inst.DispatchEvent(new PlayerEvent("AreaStageChange", null));
                    }
                    break;
                case (int)PlayerInfoType.historyMaxStage:
                    SelfPlayer.inst[PlayerInfoType.historyMaxStage] = info.value;
                    break;

                case (int)PlayerInfoType.AchivePoint:
                    SelfPlayer.inst[PlayerInfoType.AchivePoint] = info.value;
                    break;
            }
        }
        if (SelfPlayer.inst != null) expAfter = SelfPlayer.inst.GetTotExp();
        // Only a net gain in total experience produces a tip; a loss or no change shows nothing.
        if (expAfter > expBefore)
        {
            if (!isOpeningChest) BagModel.ShowNewGetTips(2, (int)PlayerInfoType.Exp, expAfter - expBefore);
        }
    }

    public void UpdateSelfPlayerAvatar(sc_10011 sc)
    {
        // The whole update is skipped if the player, its avatar info, the message or its list is
        // missing.
        if (SelfPlayer.inst != null && SelfPlayer.inst.animateAvatarInfo != null && sc != null && sc.info_list != null)
        {

            AnimateAvatarInfo info = SelfPlayer.inst.animateAvatarInfo;
            for (int i = 0; i < sc.info_list.Count; i++)
            {
                model_info_send model = sc.info_list[i];
                // Each entry sets both the part's model id and its dye color, which is looked up
                // from the entry's color index.
                info[(AvatarPartsType)model.type] = model.avator_id;

                info.SetColor((AvatarPartsType)model.type, ClothModel.GetDyeColorById(model.color_index));
            }

            // One event is dispatched after all parts are written, so listeners see the complete
            // avatar.
            DispatchEvent(new CustomEvent(MainRoleModelEvent.EVENT_UPDATE_ANIMATION_AVATAR, null));


        }
    }

    public void UpdateSelfPlayerAttribute(attribute attr)
    {
        if (SelfPlayer.inst == null)
            return;

        // Every attribute is written before the single EVENT_UPDATE_ATTRIBUTE dispatch, so
        // listeners never see a partial set.
        SelfPlayer.inst[AttributeType.Hp] = attr.hp;
        SelfPlayer.inst[AttributeType.Damage] = attr.dmg;
        SelfPlayer.inst[AttributeType.Attack] = attr.atk;
        SelfPlayer.inst[AttributeType.Deffence] = attr.def;
        SelfPlayer.inst[AttributeType.Armor] = attr.armor;
        SelfPlayer.inst[AttributeType.Agility] = attr.agility;
        SelfPlayer.inst[AttributeType.Critical] = attr.crit;
        SelfPlayer.inst[AttributeType.CriticalRes] = attr.crit_res;
        SelfPlayer.inst[AttributeType.CriticalInc] = attr.crit_inc;
        SelfPlayer.inst[AttributeType.DamageInc] = attr.dmg_inc;
        SelfPlayer.inst[AttributeType.Fury] = attr.fury;
        SelfPlayer.inst[AttributeType.Strength] = attr.strength;
        SelfPlayer.inst[AttributeType.Radius] = attr.radius;

        SelfPlayer.inst[AttributeType.ActValue] = attr.act;
        SelfPlayer.inst[AttributeType.ActValueResumeRate] = attr.act_rate;


        DispatchEvent(new CustomEvent(MainRoleModelEvent.EVENT_UPDATE_ATTRIBUTE, null));
    }

    public void UpdateSelfPlayerCharacterName(sc_10012 sc)
    {
        // Only result 0 changes the stored name; every other result, unknown codes included, just
        // shows a failure message.
        switch (sc.result)
        {
            case 0:
                GameUITools.ShowMsg("修改名字成功", false);
                SelfPlayer.inst.name = sc.new_name;
                break;
            case 1:
                GameUITools.ShowMsg("修改名字失败", false);
                break;
            case 2:
                GameUITools.ShowMsg("名字长度不合法", false);
                break;
            case 3:
                GameUITools.ShowMsg("名字有敏感字符", false);
                break;
            case 4:
                GameUITools.ShowMsg("钻石不足", false);
                break;
            case 5:
                GameUITools.ShowMsg("名字已被使用", false);
                break;
            default:
                GameUITools.ShowMsg("修改名字失败", false);
                break;
        }
    }

    public void UpdateSelfPlayerGameData(game_data gd)
    {
        if (gd == null)
            return;

        // Copies each statistic straight into SelfPlayer; no event is dispatched for these.
        SelfPlayer.inst[PlayerGameDataType.arenaTimes] = gd.arena_times;
        SelfPlayer.inst[PlayerGameDataType.quadraKill] = gd.quadra_kill;
        SelfPlayer.inst[PlayerGameDataType.mvpTimes] = gd.mvp_times;
        SelfPlayer.inst[PlayerGameDataType.bestPrize] = gd.best_prize;
        SelfPlayer.inst[PlayerGameDataType.tripleKill] = gd.triple_kill;
        SelfPlayer.inst[PlayerGameDataType.loseMvpTimes] = gd.lose_mvp_times;
        SelfPlayer.inst[PlayerGameDataType.currentPrize] = gd.current_prize;
        SelfPlayer.inst[PlayerGameDataType.doubleKill] = gd.double_kill;
        SelfPlayer.inst[PlayerGameDataType.sharpShooter] = gd.sharpshooter;
        SelfPlayer.inst[PlayerGameDataType.totalKills] = gd.total_kill;
        SelfPlayer.inst[PlayerGameDataType.averageHit] = gd.average_hit;
        SelfPlayer.inst[PlayerGameDataType.winTimes] = gd.win_times;
    }

    /// <summary>
    /// Returns, in input order, the entries that would produce a pickup tip, using the same test as
    /// UpdateSelfPlayerInfo against the values stored now. Call it before the update is applied;
    /// afterwards, every type the update writes already holds its new value.
    /// </summary>
    public List<user_info> getDropItems(List<user_info> ui_list)
    {
        List<user_info> ret = new List<user_info>();
        foreach (user_info info in ui_list)
        {
            // type<=8 物品入包提示消息
            if (info.type <= 8 && SelfPlayer.inst[(PlayerInfoType)info.type] < info.value && info.type != 5)
            {
                DebugUtil.Log("type:" + info.type + " value:" + info.value);
                DebugUtil.Log("NoticeType: " + info.notice_type);
                ret.Add(info);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the increase for each entry that passes the same test, in the same order. For the
    /// same list and unchanged stored values, its items line up by index with getDropItems; for
    /// example, stored 100 and new 150 yield 50.
    /// </summary>
    public List<long> getDropItemNumDelta(List<user_info> ui_list)
    {
        List<long> ret = new List<long>();
        long delta;
        foreach (user_info info in ui_list)
        {
            // info.type<=8 物品入包提示消息
            if (info.type <= 8 && SelfPlayer.inst[(PlayerInfoType)info.type] < info.value && info.type != 5)
            {
                delta = info.value - SelfPlayer.inst[(PlayerInfoType)info.type];
                ret.Add(delta);
            }
        }
        return ret;
    }

    public void OpenMainRoleView()
    {
        // Only dispatches the open event; opening the view is left to its listeners.
        DispatchEvent(new CustomEvent(MainRoleModelEvent.EVENT_OPEN_MAIN_ROLE_VIEW, null));
    }
    #region 接口
    public void Reset()
    {
        if (SelfPlayer.inst != null)
        { }
    }

    public int Id
    {
        // Identifies this model by its ModelType value.
        get { return (int)ModelType.MainRoleModel; }
    }
    #endregion
}

public class MainRoleModelEvent : CustomEvent
{
    public const string EVENT_OPEN_MAIN_ROLE_VIEW = "EVENT_OPEN_MAIN_ROLE_VIEW";
    public const string EVENT_CLOSE_MAIN_ROLE_VIEW = "EVENT_CLOSE_MAIN_ROLE_VIEW";
    public const string EVENT_UPDATE_ATTRIBUTE = "EVENT_UPDATE_ATTRIBUTE";
    public const string EVENT_UPDATE_ANIMATION_AVATAR = "EVENT_UPDATE_ANIMATION_AVATAR";
    public const string EVENT_SEND_CONTENT_TO_CHAT_CHANNEL = "EVENT_SEND_CONTENT_TO_CHAT_CHANNEL";
    public const string EVENT_MAIN_ROLE_LEVEL_CHANGE = "EVENT_MAIN_ROLE_LEVEL_CHANGE";
    public const string EVENT_CLOSE_CHANGE_NAME_VIEW = "EVENT_CLOSE_CHANGE_NAME_VIEW";
    public const string EVENT_FIRST_TIME_CHANGE_NAME = "EVENT_FIRST_TIME_CHANGE_NAME";
    public const string EVENT_RECEIVE_RANDOM_NAME = "EVENT_RECEIVE_RANDOM_NAME";
    public MainRoleModelEvent(string type, object data = null)
        : base(type, data)
        { }
}
