/*
 * Keeps a role effect on a character's skeleton. The effect is placed at the root bone of the
 * first SkinnedMeshRenderer under the entity, plus the offset, on every Update and on each local
 * position change.
 */
using UnityEngine;

public class RoleBodyEffectView : RoleEffectView
{
    GameObject targetTrans;
    public RoleBodyEffectView(RoleEffect item, ISceneRole sceneRole, GameObject entity, Utils.ResourceManager loader) : base(item, sceneRole,loader)
    {
        var mesh = entity.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        var skin = mesh != null && mesh.Length > 0 ? mesh[0] : null;
        var rootTrans = skin != null ? skin.rootBone : null;
		if( rootTrans != null )
	        targetTrans = rootTrans.gameObject;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        UpdatePosition();
    }

	protected override void LocalPositionChangeHandler(Interface.Base.IEvent obj)
	{
		UpdatePosition();
	}

	protected void UpdatePosition()
	{
		if( mEntity != null )
		{
			// Without a skinned mesh or root bone, the offset alone becomes the world position.
			if( targetTrans != null ) mEntity.transform.position = targetTrans.transform.position + GetOffset();
			else mEntity.transform.position = GetOffset();
		}
	}
}
