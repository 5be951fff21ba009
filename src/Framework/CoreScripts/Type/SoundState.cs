/// <summary>
/// Sound playback state: playing, paused or stopped.
/// </summary>
public enum SoundState
{
    Play,
    Pause,
    Stop
}
