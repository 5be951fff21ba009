/// <summary>
/// Preload request for an effect by id, typed LoadType.EFFECT.
/// </summary>
public class EffectLoadInfo : LoadInfo
{
    public int id;

    public override LoadType type
    {
        get { return LoadType.EFFECT; }
    }
}
