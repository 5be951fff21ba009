/*
 * Adds a RadialBlur component to the camera and interpolates its strength and width along the
 * curve. x drives blur strength and y drives blur width. StrengthTo must be called before Play.
 */
using UnityEngine;

/// <summary>
/// 镜头中心点模糊效果，通过AnimationCurve调整使用镜头中心点模糊的shader上的参数
/// </summary>
public class CameraRadialBlurEase : ShaderCurveEffect
{
	private Vector2 _from;

	private Vector2 _to;

	private Camera _camera;

	private RadialBlur _script;

	public CameraRadialBlurEase(Camera camera)
	{
		_camera = camera;
	}

	public virtual void StrengthTo(Vector2 from,Vector2 to,float duration,AnimationCurve curve = null,bool stayAtEnd = false)
	{
		_from = from;
		_to = to;
		SetCurve(duration,curve,stayAtEnd);
	}

	public override void Play()
	{
		base.Play();
		
		// Reuses an existing RadialBlur on the camera if there is one.
		_script = NGUITools.AddMissingComponent<RadialBlur>(_camera.gameObject);
		_script.blurStrength = _from.x;
		_script.blurWidth = _from.y;
	}

	public override void Stop()
	{
		base.Stop();
		// With stayAtEnd, the blur stays with the values from the last update.
		if (!_stayAtEnd)
		{
			Object.Destroy(_script);
		}
	}

	protected override void UpdateEffect(float progress)
	{
		// Each axis is lerped on its own; from (0,0) to (1,0.2) at 0.5 gives strength 0.5 and
		// width 0.1.
		_script.blurStrength = _from.x + (_to.x - _from.x) * progress;
		_script.blurWidth = _from.y + (_to.y - _from.y) * progress;
	}
}
