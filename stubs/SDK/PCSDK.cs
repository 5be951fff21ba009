// Stands in for the PC platform SDK (SDK_SPACE.PC_SDK): the account form's fields and the callback kinds it sends to the game.
namespace SDK_SPACE.PC_SDK
{
    public enum SDKCallback
    {
        NULL,
        LOAD_SDKVIEW,
        SHOW_VERIFY,
        UPDATE_VERIFY_TEXTURE,
        SHOW_ERR,
        FORBIDDEN_DIRECTLY,
        RECHECKLOGIN
    }

    public class PCSDK : SDK
    {
        public static string Account;
        public static string Pwd;
        public static string CaptchaID;
        public static string VerifyCode;

        // no captcha service behind the stand-in: the form never needs a code
        public static void IsNeedVerifyCodeThisTime()
        {
            GeneralSDK.Callback(SDKCallback.SHOW_VERIFY, false);
        }

        public static void RequestUpdateVerifyCode()
        {
            GeneralSDK.Callback(SDKCallback.UPDATE_VERIFY_TEXTURE, null);
        }
    }
}
