/*
 * Ties a role's Rigidbody and collider to its ISceneRole. Setup caches the components, reports the
 * capsule height, subscribes to phyxUnit and moveUnit events and applies the disabled state;
 * phyxEnable then switches collider, gravity and trigger together. While enabled, FixedUpdate
 * folds the body's drift into the role's position every step and raycasts for the floor height
 * about every two seconds, with floor contacts updating it in between.
 */
using UnityEngine;
using Interface.Base;

/// <summary>
/// 物理功能视图(物理线程)
/// </summary>
public class PhyxUnitView : OperableView 
{
	private const float RayProjectDistance=100;
	private const float RayProjectInverval=2f;

	private ISceneRole mSceneRole;

    private bool mChargeMount = false;

	private Collider mCollider;
	private CapsuleCollider mCapsule;
	private Rigidbody mRigid;
	private Vector3 mRigidVelocity;

	private bool mPhyxEnable=false;
	private float mRayTick=0;
	
	public void Setup(ISceneRole sceneRole, bool chargeMount){
		this.mSceneRole = sceneRole;

        this.mChargeMount = chargeMount;

		this.mCollider = this.GetComponent(typeof(Collider)) as Collider;
		this.mCapsule = this.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		this.mRigid = this.GetComponent(typeof(Rigidbody)) as Rigidbody;
		
		this.mPhyxEnable=false;
		this.mRayTick=0;

        if (this.mChargeMount)
        {
            this.mSceneRole.phyxUnit.SyncMountHeight(this.mCapsule!=null?this.mCapsule.height:0);
        }
        else
        {
            // Without a capsule the mount reports 0 and the role 1.06.
            this.mSceneRole.phyxUnit.SyncRoleHeight(this.mCapsule!=null?this.mCapsule.height:1.06f);
        }

		this.Listen();

		// mPhyxEnable was just set false, so Setup always ends in OnPhyxDisable without disabling
		// the component; FixedUpdate therefore tests phyxEnable itself.
		if(this.mPhyxEnable){
			this.OnPhyxEnable();
		}else{
			this.OnPhyxDisable();
		}
	}
	
	private void Listen(){
		this.mSceneRole.moveUnit.AddEventListener("TeleportingChange",TeleportingChangeHandler);
		this.mSceneRole.phyxUnit.AddEventListener("PauseChange",GravityChangeHandler);
		this.mSceneRole.phyxUnit.AddEventListener("GravityChange",GravityChangeHandler);
		this.mSceneRole.phyxUnit.AddEventListener("TriggerChange",TriggerChangeHandler);
	}
	
	private void UnListen(){
        this.mSceneRole.moveUnit.RemoveEventListener("TeleportingChange", TeleportingChangeHandler);
		this.mSceneRole.phyxUnit.RemoveEventListener("PauseChange",GravityChangeHandler);
		this.mSceneRole.phyxUnit.RemoveEventListener("GravityChange",GravityChangeHandler);
		this.mSceneRole.phyxUnit.RemoveEventListener("TriggerChange",TriggerChangeHandler);
	}

	public bool phyxEnable{
		get{return this.mPhyxEnable;}
		set{
			if(this.mPhyxEnable != value)
			{
				// Also toggles the component, stopping FixedUpdate while physics is off.
				this.mPhyxEnable=this.enabled=value;
				if(this.mPhyxEnable){
					this.OnPhyxEnable();
				}else{
					this.OnPhyxDisable();
				}
			}
		}
	}

	private void OnPhyxEnable(){
		if(this.mCollider != null){
			this.mCollider.enabled=true;
		}
        if (this.mChargeMount)
        {
            this.mSceneRole.phyxUnit.SyncHeight(this.mSceneRole.phyxUnit.mountHeight);
        }
        else
        {
            this.mSceneRole.phyxUnit.SyncHeight(this.mSceneRole.phyxUnit.roleHeight);
        }
		// Runs after the flag is set, since both handlers read phyxEnable.
		this.OnPropertyChange();
		this.RayToProject();  //初始化矫正高度
		// Pinned roles snap to the floor height at once; NaN means no floor was found and the
		// height is kept.
		if(this.mSceneRole.phyxUnit.pin && !float.IsNaN(this.mSceneRole.phyxUnit.projectY))
		{
			Vector3 position=this.transform.position;
			position.y=this.mSceneRole.phyxUnit.projectY;
			this.transform.position=position;
		}
	}

	private void OnPhyxDisable(){
		if(this.mCollider != null){
			this.mCollider.enabled=false;
		}
		this.OnPropertyChange();
	}
	
	private void OnPropertyChange(){
		this.GravityChangeHandler(null);
		this.TriggerChangeHandler(null);
	}

    private void TeleportingChangeHandler(IEvent e)
    {
        if (this.mRigid != null) //重置速度
        {
            this.mRigid.velocity = Vector3.zero;
        }
    }

	private void GravityChangeHandler(IEvent e){
		if(this.mRigid != null){
			bool value = this.phyxEnable && this.mSceneRole.phyxUnit.gravity && !this.mSceneRole.phyxUnit.pause;
			if(this.mRigid.useGravity != value)
			{
				if(!value)
				{
					// Velocity is stored only when gravity turns off and restored when it turns
					// on, e.g. falling at (0,-3,0) when paused resumes at (0,-3,0); kinematic
					// bodies keep theirs.
					this.mRigidVelocity=this.mRigid.velocity;
				}

				this.mRigid.useGravity=value;
				if(!this.mRigid.isKinematic)
				{
					if(value)
					{
						this.mRigid.velocity=this.mRigidVelocity;
					}
					else
					{
                        this.mRigid.velocity = Vector3.zero;
					}
				}
			}
		}
	}
	
	private void TriggerChangeHandler(IEvent e){
		if(this.mCollider != null && this.phyxEnable){
			this.mCollider.isTrigger=this.mSceneRole.phyxUnit.trigger;
		}
	}

	private void OnCollisionStay(Collision collision){
		GameObject collider = collision.gameObject;
		if(collider.CompareTag("FloorCollider") && this.mSceneRole!=null){
			if(collision.contacts.Length>0){
				// Only floor-tagged objects count, using the height of the last contact point.
				this.mSceneRole.phyxUnit.SyncProjectY(collision.contacts[collision.contacts.Length-1].point.y);
			}
		}
	}

	private void RayToProject(){
		float projectY=float.NaN;
		RaycastHit hit;
		// Casts from 10 above the body for 100 units on layer 24 only, e.g. from y 5 it covers 15
		// down to -85; a hit without the floor tag reports NaN.
		if(Physics.Raycast(this.transform.position+new Vector3(0,10,0),Vector3.down,out hit,RayProjectDistance,1 << 24))
		{
			if(hit.transform.gameObject.tag == "FloorCollider")
			{
				projectY=hit.point.y;
			}
		}
		this.mSceneRole.phyxUnit.SyncProjectY(projectY);
	}

	private void FixedUpdate(){
		if(phyxEnable && this.mSceneRole != null){
			if((this.mRayTick+=Time.fixedDeltaTime) > RayProjectInverval)
			{
				this.mRayTick=0;
				this.RayToProject();
			}


			this.SyncPosition();
		}
	}

	private void SyncPosition(){
		if(this.mSceneRole.style.state!= SceneRoleStyleState.Loading){
			// Skipped while the style is Loading. The body's world position, made local to the
			// grandparent when there is one, becomes the role's localPosition, and resetting the
			// body under its parent keeps drift from piling up.
			Transform parent=this.transform.parent.parent;
			this.mSceneRole.localPosition=parent!=null
				?parent.InverseTransformPoint(this.transform.position)
				:this.transform.position;
			this.mSceneRole.SyncPosition(this.transform.parent.position);
			this.transform.localPosition=Vector3.zero;
		}
	}
	
	public ISceneRole sceneRole{
		get{return mSceneRole;}
	}
	
	public void Dispose(){
		// Unsubscribes before mSceneRole is cleared, since UnListen reads it.
		this.UnListen();
		this.mCollider = null;
		this.mCapsule = null;
		this.mRigid = null;
		this.mSceneRole=null;
	}
}
