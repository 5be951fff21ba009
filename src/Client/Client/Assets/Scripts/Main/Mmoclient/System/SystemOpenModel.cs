/*
 * Tracks which game systems are available to the player and which red-point markers should be
 * shown, and routes requests to open a system as events. Static helpers read each system's
 * template and compare its level condition with the player's level. They also build the "not
 * opened" message and dispatch open or close events through the single instance stored in a static
 * field by the constructor. Socket messages 10500 and 10501 fill the opened-system dictionary, and
 * SetRedPointDic caches server red-point updates, firing a change event per affected entry.
 */
using Interface.Base;
using Interface.System;
using pb;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace SystemOpenModule
{
    public class SystemOpenModel : EventDispatcher, IModel
    {
        /// <summary>
        /// Event names dispatched by this model; listeners subscribe to them on the instance.
        /// </summary>
        public const string EVENT_SYSTEM_OPEN_UPDATED = "EVENT_SYSTEM_OPEN_UPDATED";
        public const string EVENT_OPEN_SYSTEM_BY_ID = "EVENT_OPEN_SYSTEM_BY_ID";
        public const string EVENT_CLOSE_NON_RESIDENT_SYSTEM = "EVENT_CLOSE_NON_RESIDENT_SYSTEM";
        public const string EVENT_SYSTEM_REDPOINT_STATE_CHANGE = "EVENT_SYSTEM_REDPOINT_STATE_CHANGE";

        public const string SYSTEM_OPEN_TIP = "SYSTEM_OPEN_TIP";
        public const string EVENT_UPDATE_SKILL_STATE = "EVENT_UPDATE_SKILL_STATE";
        public const string EVENT_UPDATE_SMITHY_STATE = "EVENT_UPDATE_SMITHY_STATE";
        public const string EVENT_UPDATE_MAIL_STATE = "EVENT_UPDATE_MAIL_STATE";
        public const string EVENT_UPDATE_EQUIP_STATE = "EVENT_UPDATE_EQUIP_STATE";
        public const string EVENT_UPDATE_GUILD_STATE = "EVENT_UPDATE_GUILD_STATE";


        /// <summary>
        /// Keys of the first column of a parsed open_condition row; only the level key affects the
        /// checks below.
        /// </summary>
        private const string CONDITION_LEVEL = "1";
        private const string CONDITION_ACCEPT_TASK = "2";
        private const string CONDITION_COMPLETE_TASK = "3";
        
        /// <summary>
        /// Replaces the opened-system dictionary with a new empty one, discarding all server-sent
        /// open flags.
        /// </summary>
        public void Reset() 
        {
            m_systemOpenDict = new Dictionary<int, bool>();
        }

        public int Id { get { return (int)ModuleID.SystemOpenModel; } }

        /// <summary>
        /// Registers this instance as the static target used by IsSystemOpened,
        /// CloseNonResidentUISystem and OpenSystemByID; a later construction replaces the earlier
        /// one.
        /// </summary>
        public SystemOpenModel()
        {
            s_systemOpenModel = this;
            Reset();
        }

        /// <summary>
        /// Red-point cache keyed by "sysId_subId", holding the last received update object for each
        /// sub-system.
        /// </summary>
        private Dictionary<string,pb.sys_update> systemRedPointDic = new Dictionary<string,pb.sys_update>();

        //红点状态缓存及刷新
        public void SetRedPointDic(List<pb.sys_update> list)
        {
            // Keys are built as sys_id + "_" + sub_id, e.g. sys_id 3 and sub_id 0 give "3_0", the
            // same format IsSubSystemRedPointShow expects.
            for (int i = 0; i < list.Count; i++)
            {
                pb.sys_update sys = list[i];
                string id = sys.sys_id.ToString() + "_" + sys.sub_id.ToString();

                if (systemRedPointDic.ContainsKey(id))
                {
                    // An existing entry is mutated in place rather than replaced, and the event
                    // fires only when visual actually changed, carrying the cached object.
                    pb.sys_update data = systemRedPointDic[id];
                    if (sys.visual != data.visual)
                    {
                        data.visual = sys.visual;
                        this.DispatchEvent(new CustomEvent(EVENT_SYSTEM_REDPOINT_STATE_CHANGE, data));
                    }
                }
                else
                {
                    // A first-seen entry is stored and announced even if its visual flag is false.
                    systemRedPointDic[id] = sys;
                    this.DispatchEvent(new CustomEvent(EVENT_SYSTEM_REDPOINT_STATE_CHANGE, sys));
                }
            }
        }

        public bool IsSubSystemRedPointShow(string subSysId)
        {
            // Unknown keys count as hidden.
            if (systemRedPointDic.ContainsKey(subSysId))
            {
                pb.sys_update sys = systemRedPointDic[subSysId];
                return sys.visual;
            }

            return false;
        }

        /// <summary>
        /// 手动修改红点状态,主要用于比如额外的红点效果
        /// </summary>
        /// <param name="subSysId"></param>
        /// <param name="visual"></param>
        public void SetSubSystemRedPoint(string subSysId,bool visual)
        {
            if (systemRedPointDic.ContainsKey(subSysId))
            {
                pb.sys_update data = systemRedPointDic[subSysId];
            }
        }

        #region 系统开启信息 redpoint


        public static bool IsSystemOpened(SystemOpenID p_systemID)
        {
            int systemID = (int)p_systemID;
            // Without a constructed model every system reports closed.
            if (null == s_systemOpenModel)
            {
                return false;
            }
            
            bool isOpened = true;

            // A system with no template is treated as open.
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>(systemID);
            if (null != template)
            {
                // Each condition row becomes a key/value pair; rows with fewer than two fields are
                // skipped and a repeated key keeps its last value.
                var p_conditionArray = TemplateUtil.ParseFieldTo2DList(template.open_condition);
		        int count = p_conditionArray.Count;
		        var p_conditionDict = new Dictionary<string, string>(count);
		for (int i = 0; i < count; i++)
		{
			if (p_conditionArray[i].Length > 1)
				p_conditionDict[p_conditionArray[i][0]] = p_conditionArray[i][1];
		}

		// Only the level condition is compared; task conditions keyed "2" or "3" are parsed but do
		// not change the result. E.g. required "20" with player level 15 returns false.
		if (p_conditionDict.ContainsKey(CONDITION_LEVEL))
		{
			if (int.Parse(p_conditionDict[CONDITION_LEVEL]) > SelfPlayer.inst[PlayerInfoType.Level])
			{
				return false;			
			}
		}
            }

            return isOpened;
        }

        /// <summary>
        /// Same check as IsSystemOpened, plus a player-facing message when the system is closed.
        /// </summary>
        public static bool IsSystemOpenedWithTip(SystemOpenID p_systemID)
        {
            bool isOpened = IsSystemOpened(p_systemID);
           
            if (!isOpened)
            {
                GameUITools.ShowMsg(GetSystemNotOpenedMessage(p_systemID), false);
            }
            
            return isOpened;
        }

        public static int GetSystemOpenLv(SystemOpenID systemID)
        {
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>((int)systemID);
            if (template != null)
            {
                // Whitespace is stripped, then the text after "{1" and one separator is read up to
                // the next "}": "{1,20}" gives start 3, end 5, and Substring(3, 2) yields 20.
                string txt = template.open_condition.Replace(" ","").Replace("\n","").Replace("\t","");
                int start = txt.IndexOf("{1")+3;
                int end = txt.IndexOf("}", start);
                int lvl = int.Parse(txt.Substring(start, end - start));
                return lvl ;
            }
            // Without a template, 999 is returned as the level.
            return 999;
        }


        public static string GetSystemNotOpenedMessage(SystemOpenID soi)
        {
            string openErrMsg = "";
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>((int)soi);
            if (null != template)
            {
                var p_conditionArray = TemplateUtil.ParseFieldTo2DList(template.open_condition);
		        int count = p_conditionArray.Count;
		        var p_conditionDict = new Dictionary<string,string>(count);
        		for (int i = 0; i < count; i++)
		        {
			        if (p_conditionArray[i].Length > 1)
				        p_conditionDict[p_conditionArray[i][0]] = p_conditionArray[i][1];
		        }
        		// 转换颜色
               
                string color1 = "[90ff00]";
                string color2 = "[-]";
                var systemName = color1 + template.system_name + color2;
                var levelName = "";
		        if (p_conditionDict.ContainsKey(CONDITION_LEVEL))
				        levelName = color1 + p_conditionDict[CONDITION_LEVEL] + color2;
                
                

                // 此处condition直接当作level解析

                if (p_conditionArray.Count == 1)
                {
                    if(!string.IsNullOrEmpty(levelName))
                        openErrMsg = systemName + "系统开启需要玩家" + levelName + "级";
                }
            }
            return openErrMsg;
        }

        public static string GetSystemIcon(SystemOpenID soi)
        {
            string iconName = "";
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>((int)soi);
            if (null != template)
            {
                iconName = template.icon;
            }
            return iconName;
        }

        public static string GetSystemName(SystemOpenID soi)
        {
            string systemName = "";
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>((int)soi);
            if (null != template)
            {
                systemName = template.system_name;
            }
            return systemName;
        }

        public static SystemOpenID ConvertIntToSystemOpenID(int systemOpenID)
        {
            // Enum.ToObject does not check that the value is a defined member, so any int
            // converts.
            return (SystemOpenID)Enum.ToObject(typeof(SystemOpenID), systemOpenID);
        }

        /// <summary>
        /// Broadcasts a request for listeners to close non-resident UI; does nothing when no model
        /// instance exists.
        /// </summary>
        public static void CloseNonResidentUISystem(object[] paramArray = null)
        {
            if (null != s_systemOpenModel)
                s_systemOpenModel.DispatchEvent(new CustomEvent(EVENT_CLOSE_NON_RESIDENT_SYSTEM, paramArray));
        }

        /// <summary>
        /// The two public entry points differ only in the isDirectly flag, which OpenSystemByID
        /// accepts but does not put into the event data.
        /// </summary>
        public static bool OpenSystemDirectly(SystemOpenID soi, object[] paramArray = null)
        {
            return OpenSystemByID(soi, true, paramArray);
        }

        public static bool OpenSystemWithPathFinding(SystemOpenID soi, object[] paramArray = null)
        {
            return OpenSystemByID(soi, false, paramArray);
        }

        private static bool OpenSystemByID(SystemOpenID soi, bool isDirectly, object[] paramArray)
        {
            
            // A closed system shows the not-opened message and no event is dispatched.
            if (!IsSystemOpened(soi))
            {
                GameUITools.ShowMsg(GetSystemNotOpenedMessage(soi), false);
                return false;
            }

            if (null == paramArray)
                paramArray = new object[0];

            // Event data is the system ID followed by the caller's parameters, e.g. soi with [a,
            // b] yields [soi, a, b], and a null array yields [soi].
            var datas = new List<object>(1 + paramArray.Length);
            datas.Add(soi);
            for (int i = 0; i < paramArray.Length; i++)
                datas.Add(paramArray[i]);



            s_systemOpenModel.DispatchEvent(new CustomEvent(SystemOpenModel.EVENT_OPEN_SYSTEM_BY_ID, datas));
            return true;
        }

       

        #endregion



        #region Socket

        public void OnReceiveSocketMsg(int cmdCode, object proto)
        {
            // Message 10500 carries the full opened list, so the dictionary is cleared before
            // refilling.
            if (10500 == cmdCode)
            {
                m_systemOpenDict.Clear();
                pb.sc_10500 sc = proto as pb.sc_10500;
                for (int i = 0; i < sc.opened_list.Count; ++i)
                    m_systemOpenDict[sc.opened_list[i]] = true;

                this.DispatchEvent(new CustomEvent(EVENT_SYSTEM_OPEN_UPDATED, null));
            }
            else if (10501 == cmdCode)
            { 
                // Message 10501 only adds newly opened systems to the existing entries.
                pb.sc_10501 sc = proto as pb.sc_10501;
                for (int i = 0; i < sc.open_list.Count; ++i)
                    m_systemOpenDict[sc.open_list[i]] = true;

                this.DispatchEvent(new CustomEvent(EVENT_SYSTEM_OPEN_UPDATED, null));
            }
        }

        #endregion

        /// <summary>
        /// Set by the constructor; the static helpers reach the instance's event dispatcher through
        /// it.
        /// </summary>
        private static SystemOpenModel s_systemOpenModel = null;

        /// <summary>
        /// Server-reported opened system IDs mapped to true; created in Reset.
        /// </summary>
        private Dictionary<int, bool> m_systemOpenDict;
    }
}
