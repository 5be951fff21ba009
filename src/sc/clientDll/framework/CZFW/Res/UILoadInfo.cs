/// <summary>
/// Load request for a UI item given by load kind and name; its type is always LoadType.UI.
/// </summary>
public class UILoadInfo : LoadInfo
{
    public UILoadType uiLoadType;
    public string name;

    public override LoadType type
    {
        get { return LoadType.UI; }
    }
}
