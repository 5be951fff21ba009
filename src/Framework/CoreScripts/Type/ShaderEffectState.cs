/// <summary>
/// Shader effect state: acting, paused or stopped.
/// </summary>
public enum ShaderEffectState
{
    Acting,
    Pause,
    Stop
}
