/// <summary>
/// An action described by a settable name and a Play or Stop state.
/// </summary>
public interface IActionInfo
{
    string ActionName { get; set; }
    ActionState ActionState { get; set; }
}
