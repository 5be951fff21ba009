/*
 * Swaps the materials of an entity's direct-child renderers to other shaders and back. The
 * constructor caches each renderer's material as a baseline; on a type change UpdateShader or
 * MakeMeBeauty builds a new material with the target shader and the baseline's properties,
 * destroying any earlier replacement, and Original restores the baseline. Both share mCurrentType,
 * so a type set through one is not reapplied by the other. Entities carrying EffectPlayInfo are
 * left unchanged.
 */
using UnityEngine;

public class ShaderWork
{
	private GameObject mEntity;

	private bool mIsEffect;
	private Renderer[] mRenderers;
	private Material[] mMaterials;

	private ShaderType mCurrentType;

	public ShaderWork(GameObject entity)
	{
		this.mEntity = entity;
		this.mIsEffect = this.mEntity.GetComponent<EffectPlayInfo>() != null;
        this.mRenderers = this.mEntity.GetComponentsInChildren<Renderer>();
        // Keeps only renderers whose parent is the entity itself, so the entity's own renderer and
        // deeper ones are skipped; mMaterials stays index-aligned with mRenderers.
        this.mRenderers = System.Array.FindAll<Renderer>(this.mRenderers, each => each.transform.parent != null && each.transform.parent == entity.transform);
        this.mMaterials = System.Array.ConvertAll<Renderer, Material>(this.mRenderers, each => each.material);
        this.mCurrentType = ShaderType.Original;
	}
	
	public void MakeMeBeauty(ShaderInfo shaderInfo)
	{
		if(this.mIsEffect) return;
		// Shaders change only when the type changes; the tint colours below are set on every call.
		if(this.mCurrentType != shaderInfo.type)
		{
			this.mCurrentType = shaderInfo.type;
			string path = null;
			switch(this.mCurrentType)
			{
			case ShaderType.Unlit_Grey:
				path = "WarHero/Effect/Gray";
				break;
			case ShaderType.Unlit_Color:
				path = "Hidden/RX/Unlit/ColorBlend(Transparent)";
				break;
			case ShaderType.Original:
				this.Revert();
				break;
			}
			if(!string.IsNullOrEmpty(path))
			{
				for(int i = this.mRenderers.Length-1; i >= 0; --i)
				{
					// An earlier replacement is destroyed before the new one, so each renderer has
					// at most one extra material.
					if(this.mRenderers[i].material != this.mMaterials[i])
					{
						DestroyUtil.Destroy(this.mRenderers[i].material);
					}
					this.mRenderers[i].material = new Material(ShaderConst.Find(path));
					this.mRenderers[i].material.CopyPropertiesFromMaterial(this.mMaterials[i]);
				}
			}
		}
		
		switch(this.mCurrentType)
		{
		case ShaderType.Original:
		case ShaderType.Unlit_Color:
			foreach(Renderer each in this.mRenderers)
			{
				each.material.SetColor("_TintColor",shaderInfo.color);
				// styleColors needs at least three entries.
				each.material.SetColor("_TintColor1",shaderInfo.styleColors[0]);
				each.material.SetColor("_TintColor2",shaderInfo.styleColors[1]);
				each.material.SetColor("_TintColor3",shaderInfo.styleColors[2]);
			}
			break;
		}
	}
	
	public void UpdateShader(ShaderInfo shaderInfo)
	{
		if(this.mIsEffect) return;
		if(this.mCurrentType != shaderInfo.type)
		{
			this.mCurrentType = shaderInfo.type;
			string path = null;
			switch(this.mCurrentType)
			{
			case ShaderType.Unlit_Color:
				path = "WarHero/Unlit (Transparent Tint)";
				break;
			case ShaderType.Unlit_Grey:
				path = "WarHero/Effect/Gray";
				break;
			case ShaderType.Original:
				this.Revert();
				break;
			}
			if(!string.IsNullOrEmpty(path))
			{
				for(int i = this.mRenderers.Length-1; i >= 0; --i)
				{
					if(this.mRenderers[i].material != this.mMaterials[i])
					{
						DestroyUtil.Destroy(this.mRenderers[i].material);
					}
					this.mRenderers[i].material = new Material(ShaderConst.Find(path));
					this.mRenderers[i].material.CopyPropertiesFromMaterial(this.mMaterials[i]);
				}
			}
		}
		
		switch(this.mCurrentType)
		{
		case ShaderType.Unlit_Color:
			foreach(Renderer each in this.mRenderers)
			{
				each.material.SetColor("_TintColor",shaderInfo.color);
			}
			break;
		}
	}

	private void Revert(){
		for(int i = this.mRenderers.Length-1; i >= 0; --i)
		{
			// Only replacements are destroyed; the cached baseline is put back, not recreated.
			if(this.mRenderers[i].material != this.mMaterials[i])
			{
				DestroyUtil.Destroy(this.mRenderers[i].material);
				this.mRenderers[i].material = this.mMaterials[i];
			}
		}
	}

	public void Dispose()
	{
		// Reverts before dropping references so no replacement stays on a renderer.
		this.Revert();
		this.mRenderers = null;
		this.mMaterials = null;
		this.mCurrentType = ShaderType.Original;
		this.mEntity = null;
	}
}
