/*
 * Keeps a role's shadow effect 0.1 above the floor below it. After a parent change it finds the
 * floor by raycast. Each Update it uses the physics unit's projectY instead, unless the role style
 * is still loading. A NaN height leaves the shadow where it is.
 */
using UnityEngine;

public class RoleShadowView : RoleEffectView
{
    private const float RayProjectDistance = 100.0F;
    public RoleShadowView(RoleShadow item, ISceneRole sceneRole, Utils.ResourceManager loader) : base(item, sceneRole, loader)
	{
	}

    protected override void OnParentChange()
    {
        base.OnParentChange();
        
        if (mEntity != null)
        {
            float projectY = float.NaN;
            RaycastHit hitInfo;
            // The ray starts 10 above the effect and runs 100, so floors from 10 above to 90 below
            // are found. Only layer 24 is hit, and only hits tagged FloorCollider count.
            if (Physics.Raycast(mEntity.transform.position + new Vector3(0,10,0), Vector3.down, out hitInfo, RayProjectDistance, 1 << 24))
            {
                if (hitInfo.transform.gameObject.tag == "FloorCollider")
                {
                    projectY = hitInfo.point.y;
                }
            }
            ProjectToY(projectY);
        }

    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        
		if( mSceneRole.style.state != SceneRoleStyleState.Loading )
		{
            ProjectToY(mSceneRole.phyxUnit.projectY);
		}
    }

    void ProjectToY(float projectY)
    {
        if (mEntity != null && !float.IsNaN(projectY))
        {
            var pos = mEntity.transform.position;
            pos.y = projectY + 0.1f;
            mEntity.transform.position = pos;

            // The adjusted local position is written back to the model.
            mItem.localPosition = mEntity.transform.localPosition;
        }
    }
}
