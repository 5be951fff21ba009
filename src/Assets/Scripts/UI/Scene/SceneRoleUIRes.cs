/// <summary>
/// Maps a role type to its pooled UI prefab name; other types get an empty string, which SceneUI
/// treats as having no overlay.
/// </summary>
public class SceneRoleUIRes
{
    public const string View_ScenePlayerUI = "ScenePlayerView";
    public const string View_SceneRoleUI = "SceneRoleView";

    public static string GetViewName(RoleType type)
    {
        string result = "";
        switch (type)
        {
            case RoleType.Player:
                result = "ScenePlayerView";
                break;
            case RoleType.Item:
                result = "SceneRoleView";
                break;
        }
        return result;
    }
}
