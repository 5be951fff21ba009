/*
 * Adds a PhyxUnitView to the role entity and another to the mount entity, and lets only one
 * simulate: the mount's when a mount is set, otherwise the role's.
 */
using UnityEngine;

/// <summary>
/// 物理功能视图代理
/// </summary>
public class PhyxView  
{
	private ISceneRole mSceneRole;
	
	private PhyxUnitView mPhyx;
	private PhyxUnitView mMountPhyx;

	public PhyxView(ISceneRole sceneRole){
		this.mSceneRole = sceneRole;
	}
	
	public void SetEntity (GameObject entity){
		this.mPhyx = entity.AddComponent<PhyxUnitView>();
        this.mPhyx.Setup(this.mSceneRole, false);
		this.OnEntityUpdate();
	}

	public void DisgardEntity(){
		// Disposing first unsubscribes while the component still has its role; each Disgard call
		// needs a prior Set call.
		this.mPhyx.Dispose();
		DestroyUtil.Destroy(this.mPhyx);
		this.mPhyx = null;
		this.OnEntityUpdate();
	}
	
	public void SetMountEntity(GameObject mountEntity){
        this.mMountPhyx = mountEntity.AddComponent<PhyxUnitView>();
        this.mMountPhyx.Setup(this.mSceneRole, true);
		this.OnEntityUpdate();
	}

	public void DisgardMountEntity(){
		this.mMountPhyx.Dispose();
		DestroyUtil.Destroy(this.mMountPhyx);
		this.mMountPhyx = null;
		this.OnEntityUpdate();
	}
	
	/// <summary>
	/// Discarding the mount turns role physics back on if the role entity is set.
	/// </summary>
	private void OnEntityUpdate(){
		if(this.mMountPhyx != null)
		{
			this.mMountPhyx.phyxEnable = true;
			if(this.mPhyx != null)
			{
				this.mPhyx.phyxEnable = false;
			}
		}
		else if(this.mPhyx != null)
		{
			this.mPhyx.phyxEnable = true;
		}
	}

	public void Dispose(){
		this.mSceneRole = null;
	}
}
