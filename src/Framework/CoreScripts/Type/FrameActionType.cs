/// <summary>
/// Categories of frame actions, from public and load through to fight views.
/// </summary>
public enum FrameActionType
{
    Public,
    Load,
    Destroy,
    Sign,
    Bag,
    Fight,
    FightView,
}
