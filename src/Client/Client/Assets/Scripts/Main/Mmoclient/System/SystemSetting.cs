/*
 * Keeps per-device on/off switches for system settings in Unity PlayerPrefs, stored as 1 or 0. It
 * also holds a model that raises events when the settings view should close or when the reject-cup
 * flag changes. Reads and writes pass each key through the same remapping, so both land on the
 * same stored entry.
 */
using Interface.Base;
using Interface.System;
using pb;
using ProtoBuf;
using UnityEngine;


    public class SystemSettingEvent : CustomEvent
    {
        public const string EVENT_OPEN_SYSTEM_SETTING_VIEW = "EVENT_OPEN_SYSTEM_SETTING_VIEW";
        public const string EVENT_CLOSE_SYSTEM_SETTING_VIEW = "EVENT_CLOSE_SYSTEM_SETTING_VIEW";

        public SystemSettingEvent(string type,object data = null):base(type,data)
        {
        }
    }

    public class SystemSettingModel : EventDispatcher, IModel
    {
        #region IModel

        public void Reset()
        {
		    // Resetting the model only tells listeners to close the settings view; the reject-cup
		    // flag keeps its current value.
		    this.DispatchEvent( new SystemSettingEvent(SystemSettingEvent.EVENT_CLOSE_SYSTEM_SETTING_VIEW,null));
        }

        public int Id { get { return (int)ModuleID.SystemSettingModel; } }
        private bool mInitRejectCup = false;

        public bool initRejectCup {
            get {
                return mInitRejectCup;
            }
            set {
                mInitRejectCup = value;
                // Fires on every assignment, even when the value is unchanged, with the new flag
                // as data under a literal event name that listeners must match exactly.
                DispatchEvent(new CustomEvent("Event_Change_Cup_Request_Setting_Success",mInitRejectCup));
            }
        }

        #endregion

        #region 系统设置的本地缓存

        public static bool GetSystemSetState(string key)
        {
            key = keyChange(key);
            if (!PlayerPrefs.HasKey(key))
            {
                // An unset key gets a default that is written back, so later reads see the same
                // value: 0 for these three keys after remapping, 1 for any other key.
                if (key == "SystemFeature_1" || 
                    key == "SystemFeature_0" ||
                    key == "SystemFeature_2")
                    PlayerPrefs.SetInt(key, 0);
                else
                    PlayerPrefs.SetInt(key, 1);
            }
            return PlayerPrefs.GetInt(key)==1;
        }

        public static void SetSystemSetState(string key, bool value)
        {
            key = keyChange(key);
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        private static string keyChange(string key)
        {
            switch (key)
            {
                case "SystemModuleSet_4":
                    key = "SystemModuleSet_PK_INVITE";
                    break;
            }
            return key;
        }

        #endregion
    }
