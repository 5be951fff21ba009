// Stands in for the SDK used in the Unity editor (SDK_SPACE.PCEditorSDK): it takes the account typed in the login panels as signed in.
namespace SDK_SPACE
{
    public class PCEditorSDK : SDK
    {
        public static PCEditorSDK Instance;

        public PCEditorSDK()
        {
            Instance = this;
        }

        public void Login(string account, string pwd, string platformId, string platformTag)
        {
            userName = account;
            suid = account;
            SDK.platformId = platformId;
            SDK.platformTag = platformTag;
            isLoginSucceed = true;
        }
    }
}
