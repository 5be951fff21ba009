// Stands in for the SDK front (SDK_SPACE.GeneralSDK): sets up the platform SDK, hands sign-in and sign-out to it, and takes the game's reports.
using System;
using SDK_SPACE.PC_SDK;
using UnityEngine;

namespace SDK_SPACE
{
    public class GeneralSDK
    {
        public static SDK Sdk;

        private static Action<SDKCallback, object> callback;

        // the platform SDK is ready at once: tell the game, which then asks for the sign-in
        public static void SetupSDK(Action<SDKCallback, object> cb)
        {
            callback = cb;
            Sdk = FNSdk.Instance();
            Callback(SDKCallback.NULL, null);
        }

        internal static void Callback(SDKCallback type, object obj)
        {
            if (callback != null) callback(type, obj);
        }

        public static void Login()
        {
            if (Sdk != null) Sdk.Login();
        }

        public static void Logout()
        {
            if (Sdk != null) Sdk.Logout();
        }

        public static void SwitchUser()
        {
            Logout();
            Login();
        }

        public static string DebugMsg()
        {
            return SDK.message;
        }

        // the stand-in has no exit dialog of its own: the game shows its own
        public static void ShowExitDialog(Action showGameDialog)
        {
            if (showGameDialog != null) showGameDialog();
        }

        public static void ReleaseSDKAndExitApp()
        {
            SDK.isLoginSucceed = false;
            Sdk = null;
        }

        // platform pages (float bar, customer service, account page): none behind the stand-in
        public static void ShowFloatBar()
        {
            Report("ShowFloatBar");
        }

        public static void ShowCustomService()
        {
            Report("ShowCustomService");
        }

        public static void AccountSetting()
        {
            Report("AccountSetting");
        }

        // data reports to the platform: written to the log
        public static void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
        {
            Report("LogCreateRole", roleId, roleName, serverId, serverName);
        }

        public static void LogSelectServer(string level, string userName, string serverId)
        {
            Report("LogSelectServer", level, userName, serverId);
        }

        public static void LogEnterGame(string roleId, string roleName, string level, string serverId, string serverName)
        {
            Report("LogEnterGame", roleId, roleName, level, serverId, serverName);
        }

        public static void LogRoleLevel(string level)
        {
            Report("LogRoleLevel", level);
        }

        public static void LogOnline(string state)
        {
            Report("LogOnline", state);
        }

        internal static void Report(string name, params string[] args)
        {
            Debug.Log("[SDK] " + name + "(" + string.Join(", ", args) + ")");
        }
    }
}
