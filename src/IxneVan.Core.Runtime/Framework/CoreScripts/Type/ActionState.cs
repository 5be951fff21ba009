/// <summary>
/// Action state: playing or stopped.
/// </summary>
public enum ActionState
{
	Play,
	Stop
}
