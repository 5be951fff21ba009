/// <summary>
/// Progress of a teleport path: still teleporting, succeeded or failed.
/// </summary>
public enum TeleportPathState
{
    Teleporting,
    Success,
    Failure
}
