/// <summary>
/// State of a patrol unit: none, started or stopped.
/// </summary>
public enum PatrolUnitState
{
    None,
    Start,
    Stop,
}
