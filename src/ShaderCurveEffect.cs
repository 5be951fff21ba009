/*
 * Base for effects that run for a fixed time along a 0..1 curve. SetCurve stores the duration, the
 * checked curve and stayAtEnd. While the state is Acting, Update adds up elapsed time and turns
 * elapsed/duration into a curve value for UpdateEffect. It calls Stop once the ratio passes 1.
 */
using UnityEngine;

public class ShaderCurveEffect : ShaderEffect
{
	protected float _duration;

	protected AnimationCurve _curve;

	protected bool _stayAtEnd;

	protected float _count;

	public ShaderCurveEffect()
	{
	}

	protected virtual void SetCurve(float duration, AnimationCurve curve = null, bool stayAtEnd = false)
	{
		_duration = duration;
		_curve = curve;
		if (_curve != null)
		{
			// A single key with time or value outside 0..1 throws out the whole curve, which then
			// falls back to the linear default below.
			for (int i = _curve.length - 1; i >= 0; i--)
			{
				if (_curve[i].time < 0 || _curve[i].time > 1 || _curve[i].value < 0 || _curve[i].value > 1)
				{
					DebugUtil.LogError("AnimationCurve帧值不合法，值和时间必须在0到1之间");
					_curve = null;
					break;
				}
			}
		}
		if (_curve == null)
		{
			_curve = new AnimationCurve();
			_curve.AddKey(0, 0);
			_curve.AddKey(1, 1);
		}
		_stayAtEnd = stayAtEnd;
	}

	public override void Update(int count, float deltaTime)
	{
		if (state == ShaderEffectState.Acting)
		{
			// With duration 2, a running total of 0.5 s gives 0.25. A duration of 0 yields
			// infinity or NaN, so the first tick goes straight to Stop.
			float pro = (_count += deltaTime) / _duration;
			if (pro <= 1)
			{
				UpdateEffect(_curve.Evaluate(pro));
			}
			else
			{
				// Stop runs without a final UpdateEffect(1), so the effect ends on the last value
				// applied at or below 1.
				Stop();
			}
		}
	}

	protected virtual void UpdateEffect(float progress)
	{
	}
}
