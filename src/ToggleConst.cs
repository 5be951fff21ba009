/// <summary>
/// Indices 0 to 2, the same numbers that end the same-named SystemModuleSet keys.
/// </summary>
public class ToggleConst
{
    public const int REFUSE_FRIEND_REQUEST = 0;
    public const int REFUSE_CUP_INVITATION = 1;
    public const int REFUSE_TEAM_INVITATION = 2;
}
