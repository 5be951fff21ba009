/*
 * Play marks the effect Acting and adds it to the manager's tick list, and Stop reverses both;
 * subclasses put their per-tick work in Update.
 */
using Interface.Base;

/// <summary>
/// shader效果基类，播放时加入tick，停止时移出tick
/// </summary>
public class ShaderEffect : ITick
{
	public ShaderEffectState state = ShaderEffectState.Stop;

	public virtual void Play()
	{
		state = ShaderEffectState.Acting;
		Manager.Instance.tickManager.AddTick(this);
	}

	public virtual void Stop()
	{
		state = ShaderEffectState.Stop;
		Manager.Instance.tickManager.RemoveTick(this);
	}

	public virtual void Update(int count, float deltaTime)
	{
	}
}
