/// <summary>
/// Names two kinds of UI load target, atlas and view, valued 0 and 1.
/// </summary>
public enum UILoadType
{
    ATLAS,
    VIEW
}
