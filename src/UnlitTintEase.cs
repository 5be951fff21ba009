/*
 * Tints the renderers under a GameObject by temporarily giving them copies of their materials that
 * use the tint shader. The constructor picks the renderers and caches their materials. Play swaps
 * in the tint copies set to the start color. UpdateEffect lerps _TintColor on every copy. Stop
 * restores the originals and destroys the copies unless stayAtEnd is set.
 */
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 正片叠底效果，使用WarHero/Unlit (Transparent Tint) shader
/// </summary>
public class UnlitTintEase : ShaderCurveEffect
{
	private const string PROPERTY_COLOR = "_TintColor";

	private Color _from;

	private Color _to;

	private GameObject _gameObject;

	private Renderer[] _renderers;

	private Material[] _materials;

	private Material[] _tintMaterials;

	public UnlitTintEase(GameObject gameObject)
	{
		_gameObject = gameObject;
	
		Regex regex = new Regex("^effect",RegexOptions.IgnoreCase);
		var effectInfos = new System.Collections.Generic.List<EffectPlayInfo>(_gameObject.GetComponentsInChildren<EffectPlayInfo>());

		//去掉effect开头的renderer和特效下的renderer,增加性能
		var exceptRenderers = new System.Collections.Generic.List<Renderer>();
		// Renderers on and under every EffectPlayInfo object are left out of the tint.
		effectInfos.ForEach(info => exceptRenderers.AddRange(info.gameObject.GetComponentsInChildren<Renderer>()));

		_renderers = _gameObject.GetComponentsInChildren<Renderer>();
		_renderers = new System.Collections.Generic.List<Renderer>(_renderers).FindAll(renderer=>
		{
			// Case-insensitive start match: "EffectFire" is excluded, "fireEffect" is kept.
			return !regex.IsMatch(renderer.gameObject.name)&&
				   exceptRenderers.IndexOf(renderer)==-1;
		}).ToArray();
		// Stores each renderer's own material instance, in the same order as _renderers, for
		// restoring later.
		_materials = new System.Collections.Generic.List<Renderer>(_renderers).ConvertAll(renderer =>renderer.material).ToArray();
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
		
		_tintMaterials = new System.Collections.Generic.List<Material>(_materials).ConvertAll<Material>(material=>
		{
			Material tintMaterial = new Material(ShaderConst.Find("WarHero/Unlit (Transparent Tint)"));
			// Each copy keeps the original's properties, so textures and settings carry over to
			// the tint shader.
			tintMaterial.CopyPropertiesFromMaterial(material);
			return tintMaterial;
		}).ToArray();
		
		// Index i pairs each renderer with the copy made from its own material.
		for (int i = _renderers.Length-1; i >= 0; i--)
		{
			_tintMaterials[i].SetColor(PROPERTY_COLOR,_from);
			_renderers[i].material = _tintMaterials[i];
		}
	}

	public override void Stop()
	{
		base.Stop();
		if (!_stayAtEnd)
		{
			// With stayAtEnd, the tint copies stay on the renderers and are not destroyed here.
			for (int i = _renderers.Length-1; i >= 0; i--)
			{
				_renderers[i].material = _materials[i];
				Object.Destroy(_tintMaterials[i]);
			}
			_tintMaterials = null;
		}
	}

	protected override void UpdateEffect(float progress)
	{
		Color color = _from + (_to - _from)*progress;
		// Every copy gets the same color, so all chosen renderers change together.
		foreach(Material material in _tintMaterials)
		{
			material.SetColor(PROPERTY_COLOR,color);
		}
	}
}
