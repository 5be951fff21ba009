/// <summary>
/// State of a map info request: asking, failed or succeeded.
/// </summary>
public enum RequireMapInfoState
{
    Asking,
    Failed,
    Success
}
