/// <summary>
/// States a path can report, such as Walking, Arrived, UnReachable or TargetLoss.
/// </summary>
public enum PathInfoState
{
    Walking,
    Arrived,
    UnReachable,
    BeBreaked,
    Repetition,
    TargetLoss,
    TeleportFail
}
