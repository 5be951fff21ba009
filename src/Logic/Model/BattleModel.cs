/*
 * Holds the client-side battle state and announces every change through DispatchEvent, so
 * listeners react to events instead of polling. The shared table is battleObjectDict, keyed by
 * obj_id. Turn checks, the lookups for the local player's object and the per-field Update methods
 * all read it, and it is matched to the local player by comparing unique_id with
 * SelfPlayer.inst.id. Incoming sc_ messages usually update the buff, skill or object tables first
 * and then dispatch an event carrying the message. The Send and presentation methods change no
 * state and only dispatch an event with their arguments as payload. InitBattleObjectDict rebuilds
 * the object table, and Reset clears most battle state.
 */
using System.Collections.Generic;
using UnityEngine;
using pb;
using System;
using Interface.Base;
using sc;

/// <summary>
/// 战斗模块
/// </summary>
public class BattleModel : EventDispatcher, IModel
{
    #region 常量
    public const float TOP_LINE = 10f;
    public const float BOTTOM_LINE = -10f;
    public const float LEFT_LINE = -10f;
    public const float RIGHT_LINE = 10f;
    public const float SCEBE_BACKGROUD_OFFSET = 5f;
    #endregion
    #region 模块需要

    public int Id { get { return 20; } }

    #endregion
    #region 模块逻辑变量和方法
    // 自动技能
    public int currentMySelectNormalSkillId = 0;
    public bool isAuto = false;

	public void UpdateCurrentMySelectNormalSkillId(int id)
	{
        currentMySelectNormalSkillId = id;
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SELECT_CURRENT_NORMAL_SKILL));
	}

    public void SendMyAuto()
    {
        // Carries the opposite of isAuto without changing it. With isAuto false the event carries
        // true, but isAuto stays false until UpdateMyAuto runs.
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_MY_AUTO, !isAuto));
    }
    public void UpdateMyAuto(bool flag)
    {
        isAuto = flag;
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_MY_AUTO));
    }

	public void SomebodyDie(int id)
	{
	}

    public void ActiveBattleBuff(sc_11031 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_ACTIVE_BATTLE_BUFF,sc));
    }

    /// <summary>
    /// Creates the inner set the first time an object gets a buff, then marks each listed buff as
    /// true. Repeated ids only overwrite, so buff_list [3,3,7] for object 5 leaves {3:true,
    /// 7:true}. The table is updated before the event, so listeners can read it back through
    /// GetBattleBuffByObjId.
    /// </summary>
    public void AddBattleBuff(sc_11029 sc)
    {
        if (!battleBuffDict.ContainsKey(sc.obj_id))
        {
            battleBuffDict[sc.obj_id] = new Dictionary<int, bool>();
        }
        for (int i = 0; i < sc.buff_list.Count; i++)
        {
            battleBuffDict[sc.obj_id][sc.buff_list[i]] = true;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_ADD_BATTLE_BUFF,sc));
    }

    /// <summary>
    /// Unknown objects and unknown buff ids are skipped. An object's inner dictionary stays even
    /// after it becomes empty, and the event is dispatched even when nothing was removed.
    /// </summary>
    public void RemoveBattleBuff(sc_11030 sc)
    {
        if (battleBuffDict.ContainsKey(sc.obj_id))
        {
            for (int i = 0; i < sc.buff_list.Count; i++)
            {
                if (battleBuffDict[sc.obj_id].ContainsKey(sc.buff_list[i]))
                {
                    battleBuffDict[sc.obj_id].Remove(sc.buff_list[i]);
                }
            }
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_REMOVE_BATTLE_BUFF, sc));
    }

    public void ClearBattleBuff()
    {
        battleBuffDict.Clear();

    }
    /// <summary>
    /// For a known object this returns the stored inner dictionary itself, so a caller that changes
    /// it changes the model. For an unknown object it returns a new empty dictionary that is not
    /// stored.
    /// </summary>
    public Dictionary<int,bool> GetBattleBuffByObjId(int objId)
    {
        Dictionary<int, bool> buffIds = new Dictionary<int, bool>();
        if (battleBuffDict.ContainsKey(objId))
        {
            buffIds = battleBuffDict[objId];
        }
        return buffIds;
    }

    // 战斗系统相关
    private Dictionary<int, Dictionary<int, bool>> battleBuffDict = new Dictionary<int, Dictionary<int, bool>>();
    private int _battleSystem = 0;
    /// <summary>
    /// Dispatches on every assignment, even when the value does not change. The other event-raising
    /// setters in this class behave the same way.
    /// </summary>
    public int battleSystem
    {
        get
        {
            return _battleSystem;
        }
        set
        {
            _battleSystem = value;
            DispatchEvent(new CustomEvent(BattleModelEvent.EVNET_BATTLE_SYSTEM_CHANGE));
        }
    }



    // 技能特效表现
    private Dictionary<int, SkillDisplay> skillDisplayDict = new Dictionary<int, SkillDisplay>();
    // 解析技能特效
    public void ParseSkillDisplay()
    {
        // Adds or overwrites an entry per template id without clearing first, so a later template
        // with the same id wins. A null list leaves the table as it was. GetSkillDisplayById finds
        // nothing until this has run.
        List<SkillDisplayTemplate> skillDisplayTemplateList = TemplateManager.inst.GetTemplateList<SkillDisplayTemplate>();
        if (skillDisplayTemplateList != null)
        {
            for (int i = 0; i < skillDisplayTemplateList.Count; i++)
            {
                skillDisplayDict[skillDisplayTemplateList[i].id] = new SkillDisplay(skillDisplayTemplateList[i]);
            }
        }
        DebugUtil.Log("ParseSkillDisplay Ok");
    }
    // 根据ID获取SkillDisplay
    public SkillDisplay GetSkillDisplayById(int id)
    {
        if (skillDisplayDict.ContainsKey(id))
        {
            return skillDisplayDict[id];
        }
        else
        {
            DebugUtil.Log("Can't find SkillDisplay with id: " + id);
            return null;
        }
    }
    // 根据技能ID和displayId获取SkillDisplay
    public SkillDisplay GetSkillDisplayBySkillId(int skillId,int displayId)
    {
        SkillTemplate skillTemp = TemplateManager.inst.GetTemplate<SkillTemplate>(skillId);
        if (skillTemp != null)
        {
            // Each row's first field is a display id and its second is a SkillDisplay id. For
            // example, the row ["2","105"] with displayId 2 returns GetSkillDisplayById(105). The
            // first matching row wins, and a non-numeric field makes int.Parse throw
            // FormatException.
            List<string[]> strDisplayList = TemplateUtil.ParseFieldTo2DList(skillTemp.skill_display);
            for (int i = 0; i < strDisplayList.Count; i++)
            {
                if (int.Parse(strDisplayList[i][0]) == displayId)
                {
                    return GetSkillDisplayById(int.Parse(strDisplayList[i][1]));
                }
            }
        }
        // Reached when the template is missing or no row matches. A matching row whose
        // SkillDisplay is absent returns null earlier, through GetSkillDisplayById, with only that
        // method's plain log.
        DebugUtil.LogError("Can't find SkillTemplate with skill id: " + skillId + "displayId id: " + displayId);
        return null;
    }
    // 根据BuffId获取SkillDisplay
    public SkillDisplay GetSkillDisplayByBuffId(int buffId)
    {
        FightBuffTemplate buffTemp = TemplateManager.inst.GetTemplate<FightBuffTemplate>(buffId);
        if (buffTemp != null)
        {
            // The template's buff_display field is used directly as the SkillDisplay id.
            return GetSkillDisplayById(buffTemp.buff_display);
        }
        else
        {
            DebugUtil.LogError("Can't find SkillTemplate with buff id: " + buffId);
            return null;
        }
    }

    // 引导操作执行
	private bool _guidingBaseOpperation = false;
    /// <summary>
    /// A plain property with no change event, unlike the battle setters around it.
    /// </summary>
    public bool GuidingBaseOpperation
    {
        get
        {
            return _guidingBaseOpperation;
        }

        set
        {
            _guidingBaseOpperation = value;
        }
    }
    // AI队列
    public IAIAction currentAction = null;
    /// <summary>
    /// Acts as a FIFO queue: PushAIAction appends and PopAIAction takes from the front. Neither
    /// method sets currentAction.
    /// </summary>
    public List<IAIAction> aiActionList = new List<IAIAction>();

    public void PushAIAction(IAIAction i)
    {
        aiActionList.Add(i);
    }
    public IAIAction PopAIAction()
    {
        // Returns null when the queue is empty. RemoveAt(0) shifts every remaining entry forward.
        IAIAction ret = null;
        if (aiActionList.Count > 0)
        {
            ret = aiActionList[0];
            aiActionList.RemoveAt(0);
        }
        return ret;
    }

    // 场景限制边界
    public int myRoomId = 0;
	/// <summary>
	/// Stored and returned unchanged by the getter and setter. Reset does not touch it.
	/// </summary>
	private Vector4 sceneLimit = Vector4.zero;

    public bool isClickBattleUI = false;

	public Vector4 GetCurrentSceneLimit()
	{
        return sceneLimit;
	}
    public void SetCurrentSceneLimit(Vector4 l)
    {
        sceneLimit = l;
    }

    /// <summary>
    /// A lazily built static list shared by every instance. Every caller gets the same list object,
    /// so adding to it or changing it affects all later callers.
    /// </summary>
    private static List<Vector2> bornPointList = null;
    public static List<Vector2> GetBornPointList()
    {
        if (bornPointList == null)
        {
            bornPointList = new List<Vector2>();
            bornPointList.Add(new Vector2(-4.5f, 4.6f));
            bornPointList.Add(new Vector2(3.5f, 2.3f));
        }
        return bornPointList;
    }

    #endregion
    #region 战斗真实逻辑变量
    public int movingDir = 0;
	
	private int _battleType = 0;
	public int battleType
	{
		get
		{
			return _battleType;
		}
		set
		{
			_battleType = value;
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_BATTLE_TYPE_CHANGE));
		}
	}

    /// <summary>
    /// This backing field is public, and writing it directly, as Reset does, skips the
    /// object-change event that the property raises.
    /// </summary>
    public int _fightObjId = 0;
    public int fightObjId
    {
        get
        {
            return _fightObjId;
        }
        set
        {
            _fightObjId = value;
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_BATTLE_OBJECT_CHANGE));
        }
    }
    public int fightLastTime = 0;
    // 部分特殊处理
	public void UpdateBattleTypeAndTurn(sc_11004 sc)
	{

        // fightObjId and battleType go through their setters, so each raises its own change event
        // before the combined event. The result is three events, or four for player and monster
        // types. fightLastTime is written before battleType, so listeners of the type change
        // already see the new time.
        fightObjId = sc.obj_id;
        fightLastTime = sc.time;
        battleType = sc.type;
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN));

        if (battleType == (int)BattleConst.BattleType.player || battleType == (int)BattleConst.BattleType.monster)
        {
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CLEAR_OBJECT_SKILL_SHOW));
        }
	}

	public bool IsMyTurn()
	{
		bool isMyTurn = false;
        
		// Only the player type can be the local player's turn. Any other type, monster included,
		// returns false.
		if(battleType == (int)BattleConst.BattleType.player)
		{
			isMyTurn = IsMyFightObj(fightObjId);
		}
			
		return isMyTurn; 
	}
	public bool IsMyFightObj(int objId)
	{
		bool ret = false;
		// Unknown ids return false.
		if(battleObjectDict.ContainsKey(objId))
		{
            if (battleObjectDict[objId].unique_id == SelfPlayer.inst.id)
            {
                ret = true;
            }
		}
		return ret;
	}
	/// <summary>
	/// Scans every entry. If several match, the last one in dictionary enumeration order wins, and
	/// 0 is returned when none match.
	/// </summary>
	public int GetMyFightObjId()
	{
		int ret = 0;
		foreach(KeyValuePair<int,pb.fight_object> i in battleObjectDict)
		{
            if (i.Value.unique_id == SelfPlayer.inst.id)
            {
                ret = i.Key;
            }
		}
		return ret;
	}
    /// <summary>
    /// Uses the same scan as GetMyFightObjId and returns 0 when the local player has no entry.
    /// </summary>
    public int GetMyKillNum()
    {
        int ret = 0;
        foreach (KeyValuePair<int, pb.fight_object> i in battleObjectDict)
        {
            if (i.Value.unique_id == SelfPlayer.inst.id)
            {
                ret = i.Value.kill_num;
            }
        }
        return ret;
    }

	public pb.fight_object GetFightObj(int objId)
	{
		if(battleObjectDict.ContainsKey(objId))
		{
			return battleObjectDict[objId];
		}
		
		return null;
	}
    /// <summary>
    /// Returns the first name match in dictionary enumeration order, or null when none matches.
    /// </summary>
    public pb.fight_object GetFightObjByName(string name)
    {
        foreach (KeyValuePair<int, pb.fight_object> i in battleObjectDict)
        {
            if (i.Value.name == name)
            {
                return i.Value;
            }
        }
        return null;
    }


	private int _mapId = 0;
	/// <summary>
	/// This setter raises no event of its own. It resolves the map through
	/// Manager.Instance.templateManager and assigns battleSceneId: the scene_id, or 0 when the
	/// template is missing. That assignment dispatches the scene-change event every time, even when
	/// the scene id is unchanged.
	/// </summary>
	public int mapId
	{
		get
		{
			return _mapId;
		}
		set
		{
			_mapId = value;
			MapTemplate mapTemp=Manager.Instance.templateManager.GetTemplate<MapTemplate>(_mapId);
			if(mapTemp != null)
			{
				battleSceneId = mapTemp.scene_id;
			}
			else
			{
				battleSceneId = 0;
			}
		}
	}
    
    //是否可以破坏
    public bool IsMapCanDestroy()
    {
        // Destroyable is the default. Only map_special == 1 turns it off, and a missing template
        // still yields true.
        bool isCanDestroy = true;
        MapTemplate mapTemp= TemplateManager.inst.GetTemplate<MapTemplate>(mapId);
        if(mapTemp!=null)
        {
            if(mapTemp.map_special==1)
            {
                isCanDestroy = false;
            }
        }
        return isCanDestroy;
    }

    private int _battleSceneId = 0;
    public int battleSceneId
    {
        get
        {
            return _battleSceneId;
        }
        set
        {
            _battleSceneId = value;
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SCENE_CHANGE));
        }
    }
    #endregion

    #region 最核心的6个流程所用到的逻辑变量和方法

    #region 战斗对象

    // 战斗对象
    private Dictionary<int, pb.fight_object> battleObjectDict = new Dictionary<int, fight_object>();

    /// <summary>
    /// Merges into the table: entries with the same obj_id are replaced and all others are kept.
    /// One event follows the whole batch, and myRoomId is not updated here.
    /// </summary>
    public void AddBattleObjectDict(List<fight_object> fol)
    {
        DebugUtil.Log("get fight objects count = " + fol.Count);

        for (int i = 0; i < fol.Count; i++)
        {
            battleObjectDict[fol[i].obj_id] = fol[i];
            
            DebugUtil.Log("get fight object name = " + fol[i].name);

        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_ADD_PLAYERS));
    }
    /// <summary>
    /// Clearing first makes the list the complete new set of objects. If no entry belongs to the
    /// local player, myRoomId keeps its previous value.
    /// </summary>
    public void InitBattleObjectDict(List<fight_object> fol)
    {
        battleObjectDict.Clear();

        DebugUtil.Log("get fight objects count = " + fol.Count);

        for (int i = 0; i < fol.Count; i++)
        {
            battleObjectDict[fol[i].obj_id] = fol[i];
            
            DebugUtil.Log("get fight object name = " + fol[i].name);

            if (fol[i].unique_id == SelfPlayer.inst.id)
            {
                myRoomId = fol[i].room_id;
            }
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_INIT_PLAYERS));
    }
    public void UpdateBattleObjectDict(List<fight_object> fol)
    {
        for (int i = 0; i < fol.Count; i++)
        {
            battleObjectDict[fol[i].obj_id] = fol[i];
            DebugUtil.Log("update fight object name = " +  fol[i].name);
            // One event per object, tagged with the field value all. An empty list dispatches
            // nothing.
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.all, fol[i].obj_id }));
        }

    }
    /// <summary>
    /// alive_state 0 counts as alive, and TagRemoveBattleObject writes 1. The returned dictionary
    /// is new, but its values are the same objects stored in the model.
    /// </summary>
    public Dictionary<int,pb.fight_object> GetAliveBattleObjectDict()
    {
        Dictionary<int, pb.fight_object> ret = new Dictionary<int, pb.fight_object>();
        foreach (KeyValuePair<int,pb.fight_object> item in battleObjectDict)
        {
            if (item.Value.alive_state == 0)
            {
                ret[item.Key] = item.Value;
            }
        }
        return ret;
    }
    
	/// <summary>
	/// Marks the object dead instead of removing it, so lookups still find it. The event is
	/// dispatched even for an unknown id.
	/// </summary>
	public void TagRemoveBattleObject(int objId)
	{
		if(battleObjectDict.ContainsKey(objId))
		{
			battleObjectDict[objId].alive_state = 1;
		}
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_DEAD_PLAYER, objId));
	}

	/// <summary>
	/// Removes the entry outright. The event is dispatched whether or not the id existed.
	/// </summary>
	public void RemoveBattleObjectFromDict(int objId)
	{
		if(battleObjectDict.ContainsKey(objId))
		{
			battleObjectDict.Remove(objId);
		}
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_REMOVE_PLAYER, objId));
	}

    public void UpdateBattleObjectAttackAction(fight_action fa)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT_ATTACK_ACTION, fa));
    }


    #endregion

    private bool _isInBattle = false;
    public bool isInBattle
    {
        get
        {
            return _isInBattle;
        }
        set
        {
            // The event is dispatched before AfterIsInBattleChanged, so when the flag becomes
            // false, listeners still see the skill table before it is cleared.
            _isInBattle = value;

            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_IS_IN_BATTLE ));
            AfterIsInBattleChanged();
        }
    }
    public void AfterIsInBattleChanged()
    {
		if(isInBattle)
		{
		}
        else
        {
            ClearBattleSkills();
        }
    }
    #region 战斗技能
    
	/// <summary>
	/// Keyed by skill_id, so a later skill with the same id replaces the earlier one.
	/// </summary>
	private Dictionary<int,pb.fight_skill> battleSkillDict = new Dictionary<int, pb.fight_skill>();

    /// <summary>
    /// Merges the message's skills into the table without removing skills that are absent from the
    /// message.
    /// </summary>
    public void UpdateBattleSkills(sc_11021 sc)
    {
		for(int i = 0;i < sc.skill_list.Count;i++)
		{
			battleSkillDict[sc.skill_list[i].skill_id] = sc.skill_list[i];
		}
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_SKILL_INFOS));
    }
    public void ClearBattleSkills()
    {
        battleSkillDict.Clear();
    }

    /// <summary>
    /// Compares the stored int type with the enum's integer value and builds a new list on each
    /// call. Its order follows dictionary enumeration.
    /// </summary>
    public List<pb.fight_skill> GetBattleSkillByType(BattleConst.BattleSkillType bst)
    {
        List<pb.fight_skill> list = new List<fight_skill>();
        foreach (KeyValuePair<int, fight_skill> item in battleSkillDict)
        {
            if (item.Value.type == (int)bst)
            {
                list.Add(item.Value);
            }
        }
        return list;
    }
    #endregion

    public int windPower = 0;

	public void UpdateWindPower(int w)
	{
		windPower = w;
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_WIND_POWER ) );
	}



    #endregion

    #region 重置

    /// <summary>
    /// Assigns _fightObjId directly, so no object-change event is raised. Assigning isInBattle
    /// still dispatches its event and clears the skills a second time. battleType, mapId,
    /// battleSceneId, myRoomId, sceneLimit, isAuto, fightLastTime and the selected skill are left
    /// as they were.
    /// </summary>
    public void Reset()
    {
		battleBuffDict.Clear();
		_fightObjId = 0;
		windPower = 0;
		battleSkillDict.Clear();
		battleObjectDict.Clear();
		isInBattle = false;
		aiActionList.Clear();
		currentAction = null;
		movingDir = 0;
    }


    #endregion
    #region 请求
    public void RequestBattleInfo()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_REQUEST_BATTLE_INFO ) );
    }
    #endregion
    #region 自身逻辑驱动

    public void SendBattleInitPercent(float percent)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_BATTLE_INIT_PERCENT, percent));
    }
    public void BattleStart()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_START));
    }

    public void BattleEnd(sc_11099 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_END, sc));
    }

    public void BattleQuit()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_QUIT));
    }


    public void OpenBattleJoyStickView()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SHOW_BATTLE_VIEW));
    }
    public void CloseBattleJoyStickView()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CLOSE_BATTLE_VIEW));
    }

    
    public void SendPass()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_PASS));
    }

    public void SendLaunch(Vector2 dis)
    {
        dis = new Vector2(dis.x, dis.y);
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_LAUNCH,dis));
    }

    public void Launch(sc_11008 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_LAUNCH, sc));

    }
    //贴图技能
    public void ItemSkill(sc_11027 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_ITEM_SKILL, sc));
    }

    public void SendLaunchEnd(Vector2 dis,int laucherId,bool isBorder,int objId)
    {
        // Listeners read the payload by position: dis, laucherId, isBorder, objId.
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_LAUNCH_END, new object[] { dis, laucherId, isBorder, objId }));
    }
    public void SendQuitBattle()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_QUIT_BATTLE));
    }
    public void SendPlayerCrash(int objId)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_PLAYER_CRASH, objId));
    }

    public void SendBattleWarnings(string content)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_ADD_WARNINGS, content));
    }

    public void ChangeBattleParebola(Vector2 v2)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CHANGE_PARABOLA, v2));
    }

    public void ResetBattleParebola()
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_RESET_PARABOLA));
    }

    public void SendSyncPosition(int objId,bool isFall,Vector2 v2)
    {
        // Listeners read the payload by position: objId, isFall, v2.
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SYNC_POSITION, new object[] { objId, isFall, v2 }));
    }

    public void ControlMove(float dis)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CONTROL_MOVE, dis));
    }
    public void DoMove(sc_11010 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_DO_MOVE, sc));

    }
    /// <summary>
    /// Skips the event when the local player's object already faces dir. It sends when that object
    /// is not found. The stored dir is not changed here; DoFaceTo writes it.
    /// </summary>
    public void SendFaceTo(int dir)
    {
        bool sendFaceTo = true;
        pb.fight_object fo = GetFightObj(GetMyFightObjId());
        if (fo != null)
        {
            if (fo.dir == dir) sendFaceTo = false ;
        }
        if (sendFaceTo)
        {
            DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_FACE_TO, dir));
        }
    }

    /// <summary>
    /// Updates the stored direction only for a known object, but always dispatches [id, dir].
    /// </summary>
    public void DoFaceTo(int id, int dir)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.dir = dir;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_DO_FACE_TO, new object[] { id, dir }));
    }

    /// <summary>
    /// Writes the field only when the object exists, yet always dispatches the shared update-object
    /// event with [field, id]. Listeners use the field tag to tell fury, motion, hp, strength and
    /// kill updates apart. The Update methods below follow the same pattern.
    /// </summary>
    public void UpdateObjectFury(int id, int f)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.cur_fury = f;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.fury, id }));
    }

    public void UpdateObjectMotion(int id, int f)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.cur_act = f;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.motion, id }));
    }

    public void UpdateObjectHp(int id, int f)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.cur_hp = f;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.hp, id }));

    }
    public void UpdateObjectStrength(int id, int f)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.strength = f;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.strength, id }));

    }
    public void UpdateObjectKillNum(int id, int f)
    {
        pb.fight_object fo = GetFightObj(id);
        if (fo != null)
        {
            fo.kill_num = f;
        }
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, new object[] { BattleConst.BattleUpdateObjectField.killnum, id }));

    }

    public void Crash(sc_11016 sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CRASH, sc));
    }

    #endregion

    #region 战斗表现
    /// <summary>
    /// The methods in this region change no state and forward their argument as the event payload.
    /// </summary>
    public void SelectSkill(int skillId)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SELECT_SKILL, skillId));
    }
    public void SendAutoLaunch(AIAttack sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_AUTO_LAUNCH, sc));
    }

    public void SendAutoMove(AIMove sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_AUTO_MOVE, sc));
    }

    public void SendAutoFly(AIFly sc)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_SEND_AUTO_FLY, sc));
    }

    public void BattleCameraAutoMove(Vector3 tar)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CAMERA_AUTO_MOVE, tar));
    }
    public void BattleCameraAutoMoveToObject(int id)
    {
        DispatchEvent(new CustomEvent(BattleModelEvent.EVENT_BATTLE_CAMERA_AUTO_MOVE_TO_BOJECT, id));
    }

    #endregion
}
