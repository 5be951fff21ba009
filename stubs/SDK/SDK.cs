// Stands in for the sign-in SDK's shared part (SDK_SPACE.SDK): the account state the game reads and the callbacks it sets.
using System;

namespace SDK_SPACE
{
    public class SDK
    {
        public static Action onAuthorize;
        public static Action onLoginCancel;
        public static Action onLoginOutSuccess;
        public static Action onGetLocationInfo;

        public static bool isLoginSucceed;
        public static string userName = "";
        public static string suid = "";
        public static string ext = "";
        public static string signStr = "";
        public static string platformId = "";
        public static string platformTag = "";
        public static string serverId = "";
        public static string serverName = "";
        public static string roleId = "";
        public static string roleName = "";
        public static string deviceInfo = "";
        public static string locationInfo = "";

        // the last sign-in message, read through GeneralSDK.DebugMsg
        internal static string message = "";

        public virtual void Login()
        {
        }

        public virtual void Logout()
        {
            isLoginSucceed = false;
            message = "注销成功";
            if (onLoginOutSuccess != null) onLoginOutSuccess();
        }
    }

    public class WebSDK : SDK
    {
    }
}
