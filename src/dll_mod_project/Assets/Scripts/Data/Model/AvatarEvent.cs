/// <summary>
/// Names the avatar change events and keeps shared, data-free instances for five of them, so those
/// can be dispatched without building a new event each time. PartsChange and ColorChange have no
/// shared instance and must be constructed, optionally with data.
/// </summary>
public class AvatarEvent : CustomEvent
{
    public AvatarEvent(string type, object data = null)
        : base(type, data)
    {
    }

    public const string PartsChange = "PartsChange";
    public const string LoadingStateChange = "LoadingStateChange";
    public const string ColorChange = "ColorChange";
    public const string LayerChange = "LayerChange";
    public const string ScaleChange = "ScaleChange";
    public const string BrightnessChange = "BrightnessChange";

    public const string AnimationSpeedChange = "AnimationSpeedChange";

    public static readonly AvatarEvent LoadingStateEvent = new AvatarEvent(LoadingStateChange);
    public static readonly AvatarEvent LayerChangeEvent = new AvatarEvent(LayerChange);
    public static readonly AvatarEvent ScaleChangeEvent = new AvatarEvent(ScaleChange);
    public static readonly AvatarEvent BrightnessChangeEvent = new AvatarEvent(BrightnessChange);
    public static readonly AvatarEvent AnimationSpeedChangeEvent = new AvatarEvent(AnimationSpeedChange);
}
