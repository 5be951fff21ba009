/// <summary>
/// Load request for a sound given by id; its type is always LoadType.SOUND.
/// </summary>
public class SoundLoadInfo : LoadInfo
{
    public int id;

    public override LoadType type
    {
        get { return LoadType.SOUND; }
    }

    public SoundLoadInfo()
    {
    }
}
