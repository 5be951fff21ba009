/*
 * Seats a role entity on its mount: once both objects are set, the entity is shifted so its anchor
 * bone lands on its parent's position and given the mount's rotation, every frame and right after
 * each setter.
 */
using Interface.Base;
using UnityEngine;

/// <summary>
/// 坐骑挂接点联结脚本
/// </summary>
public class MountLinker : MonoBehaviour
{
	private GameObject mEntity;
	private GameObject mMountEntity;
	private Transform mBone;
	
	public void SetEntity(GameObject entity)
	{
		this.mEntity = entity;
		this.mBone=this.mEntity.transform.Find("fuzhu");
        if (this.mBone == null)
        {
        	// Fallback anchor is the root bone of the first skinned mesh, inactive children
        	// included; with none, Update zeroes the local position instead.
        	SkinnedMeshRenderer[] skinMeshes=this.mEntity.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			SkinnedMeshRenderer skinMesh=skinMeshes!=null && skinMeshes.Length>0?skinMeshes[0]:null;
			this.mBone = skinMesh!=null?skinMesh.rootBone:null;
        }
		this.Update();
	}
	
	public void SetMountEntity(GameObject mountEntity)
	{
		this.mMountEntity = mountEntity;
		this.Update();
	}

	public void DisgardEntity()
	{
		this.mEntity = null;
		this.mBone = null;
	}
	
	public void DisgardMountEntity()
	{
		this.mMountEntity = null;
	}

	private void Update()
	{
		if(this.mEntity != null && this.mMountEntity != null)
	  	{
			if(this.mBone!=null){
	  			// E.g. parent (0,0,0) and bone (0,1.2,0) move the entity down 1.2, putting the
	  			// bone on the parent; the entity needs a parent here.
	  			this.mEntity.transform.position=this.mEntity.transform.parent.position+this.mEntity.transform.position-this.mBone.position;
			}else{
				this.mEntity.transform.localPosition=Vector3.zero;
			}
			this.mEntity.transform.rotation=this.mMountEntity.transform.rotation;
		 }
	}

	public void Dispose()
	{
	}
}
