/// <summary>
/// Preload request for a font by name, typed LoadType.FONT.
/// </summary>
public class FontLoadInfo : LoadInfo
{
    public string name;

    public override LoadType type
    {
        get { return LoadType.FONT; }
    }
}
