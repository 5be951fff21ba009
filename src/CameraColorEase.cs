/*
 * Adds a ScreenColorMix component to the camera and blends its color from the start to the end
 * value as the curve progress advances. TintTo must come before Play, because Play sets the start
 * color from the stored values.
 */
using UnityEngine;

/// <summary>
/// 镜头颜色渐变效果，通过AnimationCurve，调整镜头上的颜色混合脚本[ScreenColorMix.cs]
/// </summary>
public class CameraColorEase : ShaderCurveEffect
{
	private Color _from;

	private Color _to;

	private Camera _camera;

	private ScreenColorMix _script;

	public CameraColorEase(Camera camera)
	{
		_camera = camera;
	}

	public virtual void TintTo(Color from,Color to,float duration,AnimationCurve curve = null,bool stayAtEnd = false)
	{
		_from = from;
		_to = to;
		SetCurve(duration,curve,stayAtEnd);
	}

	public override void Play()
	{
		base.Play();
		// Reuses an existing ScreenColorMix on the camera if there is one.
		_script = NGUITools.AddMissingComponent<ScreenColorMix>(_camera.gameObject);
		_script.color = _from;
	}

	public override void Stop()
	{
		base.Stop();
		// With stayAtEnd, the component stays on the camera with the color from the last update.
		if (!_stayAtEnd)
		{
			Object.Destroy(_script);
		}
	}

	protected override void UpdateEffect(float progress)
	{
		// Component-wise lerp including alpha; from black to white at progress 0.5 gives mid grey.
		_script.color = _from + (_to - _from)*progress;
	}
}
