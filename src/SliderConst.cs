/// <summary>
/// Zero-based indices 0 to 2 for music, sound effect and voice message.
/// </summary>
public class SliderConst
{
    public const int MUSIC = 0;
    public const int SOUND_EFFECT = 1;
    public const int VOICE_MESSAGE = 2;
}
