/*
 * Keeps the role's and the mount's materials in step with their ShaderInfo. Each Set call wraps
 * the entity in a ShaderWork and applies the current info at once; change events from shaderInfo
 * and mountShaderInfo then reapply it, and are ignored while no entity is set.
 */
using UnityEngine;
using Interface.Base;

/// <summary>
/// Shader功能视图代理
/// </summary>
public class ShaderView  
{
	private ISceneRole mSceneRole;
	
	private ShaderWork mWork;
	private ShaderWork mMountWork;

	public ShaderView(ISceneRole sceneRole){
		this.mSceneRole = sceneRole;
		this.Listen();
	}
	
	public void SetEntity (GameObject entity){
		mWork = new ShaderWork(entity);
		this.ShaderInfoChangeHandler(null);
	}

	public void DisgardEntity(){
		// Dispose restores the cached materials; calling this without a prior SetEntity throws.
		mWork.Dispose();
		mWork = null;
	}
	
	public void SetMountEntity(GameObject mountEntity){
		mMountWork = new ShaderWork(mountEntity);
		this.MountShaderInfoChangeHandler(null);
	}

	public void DisgardMountEntity(){
		this.mMountWork.Dispose();
		this.mMountWork = null;
	}

	private void Listen(){
		// Both events share one handler, which reapplies the whole info.
		this.mSceneRole.shaderInfo.AddEventListener("ShaderTypeChange",ShaderInfoChangeHandler);
		this.mSceneRole.shaderInfo.AddEventListener("PropertyChange",ShaderInfoChangeHandler);

		this.mSceneRole.mountShaderInfo.AddEventListener("ShaderTypeChange",MountShaderInfoChangeHandler);
		this.mSceneRole.mountShaderInfo.AddEventListener("PropertyChange",MountShaderInfoChangeHandler);
	}
	
	private void UnListen(){
		this.mSceneRole.shaderInfo.RemoveEventListener("ShaderTypeChange",this.ShaderInfoChangeHandler);
		this.mSceneRole.shaderInfo.RemoveEventListener("PropertyChange",this.ShaderInfoChangeHandler);

		this.mSceneRole.mountShaderInfo.RemoveEventListener("ShaderTypeChange",MountShaderInfoChangeHandler);
		this.mSceneRole.mountShaderInfo.RemoveEventListener("PropertyChange",MountShaderInfoChangeHandler);
	}
	
	private void ShaderInfoChangeHandler(IEvent e){
		if(this.mWork != null){
			this.mWork.UpdateShader(mSceneRole.shaderInfo);
		}
	}
	
	private void MountShaderInfoChangeHandler(IEvent e){
		if(this.mMountWork != null){
			this.mMountWork.UpdateShader(mSceneRole.mountShaderInfo);
		}
	}

	public void Dispose(){
		// Unsubscribes while mSceneRole is still set, since UnListen reads it.
		this.UnListen();
		this.mSceneRole = null;
	}
}
