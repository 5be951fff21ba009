// Stands in for the mobile sign-in SDK (FNSdk): in place of its login screen it signs in the account named by sdk_account in the settings.
using SDK_SPACE;

public class FNSdk : SDK
{
    private static FNSdk instance;

    private string oauth = "";

    public static FNSdk Instance()
    {
        if (instance == null) instance = new FNSdk();
        return instance;
    }

    // the silent build has no account switching; the stand-in is the ordinary build
    public static bool IsSilentVersion()
    {
        return false;
    }

    public override void Login()
    {
        string account = UpdateConfig.Get("sdk_account");
        if (string.IsNullOrEmpty(account))
        {
            isLoginSucceed = false;
            message = "帐号登录失败: 设置中没有sdk_account";
            if (onLoginCancel != null) onLoginCancel();
            return;
        }
        userName = account;
        suid = account;
        isLoginSucceed = true;
        message = "登录成功";
        if (onAuthorize != null) onAuthorize();
    }

    public void LogLoginFinish(string suid)
    {
        GeneralSDK.Report("LogLoginFinish", suid);
    }

    public void SetOauth(string oauth)
    {
        this.oauth = oauth;
    }
}
