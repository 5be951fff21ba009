/// <summary>
/// Preload request for a character by id, typed LoadType.CHARACTER.
/// </summary>
public class CharacterLoadInfo : LoadInfo
{
    public int id;

    public override LoadType type
    {
        get { return LoadType.CHARACTER; }
    }
}
