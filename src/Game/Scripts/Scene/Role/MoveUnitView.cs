/*
 * Drives a role along its current PathInfo in fixed steps. PathChangeHandler runs at Setup and on
 * each path change: it clears any active segment, plans a route with PathUtil when the given path
 * is empty and the goal is on another map or outside stopDistance, then pops the first queued
 * segment. FixedUpdate advances the active nav, teleport or collect segment, rechecks the goal and
 * pops the next segment once the active one clears, while the moving, teleporting and collecting
 * flags on moveUnit track what is active.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;

/// <summary>
/// 寻路功能视图(寻路线程)
/// </summary>
public class MoveUnitView : MonoBehaviour
{
	private ISceneRole mSceneRole;

	private PathInfo mCurrentPathInfo = null;
	private NavPath mNavPath = null;
	private TeleportPath mTeleportPath = null;
	private CollectPath mCollectPath=null;
	private int mCurrentMapId;
	private Vector3 mCurrentTo;
	
	public void Setup(ISceneRole sceneRole){
		this.mSceneRole=sceneRole;
		// Subscribes first, then evaluates whatever path is already set.
		this.Listen();
		this.OnPropertyChange();
	}
	
	private void Listen(){
		this.mSceneRole.moveUnit.AddEventListener("PathInfoChange",PathChangeHandler);
	}
	
	private void UnListen(){
		this.mSceneRole.moveUnit.RemoveEventListener("PathInfoChange",PathChangeHandler);
	}
	
	private void OnPropertyChange(){
		this.PathChangeHandler(null);
	}
	
	private void PathChangeHandler(IEvent e){
		ClearNavPath();
		ClearTeleportPath();
		ClearCollectPath();
		
		// Flags stay false unless a route is planned here; for segments already queued, the
		// TryUpdate methods raise them on the next step.
		bool moving = false;
		bool teleporting = false;
		bool collecting=false;

		this.mCurrentPathInfo=this.mSceneRole.moveUnit.path;
		if(this.mCurrentPathInfo!=null)
		{
			this.mCurrentMapId=this.mSceneRole.mapId;
            this.mCurrentTo = this.mCurrentPathInfo.approach;

			// A mapId of -1 skips the map test so only distance decides; within stopDistance on
			// the same map nothing is queued and all three flags end false.
			if((this.mCurrentPathInfo.mapId!=-1 && this.mCurrentPathInfo.mapId!=this.mCurrentMapId) 
				|| SceneUtil.DistanceXZ(this.mSceneRole.localPosition,this.mCurrentTo)>this.mCurrentPathInfo.stopDistance)
			{
				// Routes are planned only for an empty PathInfo; segments the caller already
				// queued are used as they are.
				if(this.mCurrentPathInfo.Count == 0)
				{	
					this.ChargeCurrentPath();
					if(this.mCurrentPathInfo.Count > 0)
					{
						PathType tp = this.mCurrentPathInfo.Peek().type;
						moving = tp==PathType.NavMesh;
						teleporting = tp==PathType.Teleport;
						collecting=tp==PathType.Collect;
					}
					else
					{
						// No route found: UnReachable is never stepped, since FixedUpdate only
						// steps Walking paths.
						this.mCurrentPathInfo.state = PathInfoState.UnReachable;
					}
				}

				if(this.mCurrentPathInfo != null && this.mCurrentPathInfo.Count > 0)
				{
					this.TryPopPath();
				}
			}
		}
		
		this.mSceneRole.moveUnit.moving=moving;
		this.mSceneRole.moveUnit.teleporting=teleporting;
		this.mSceneRole.moveUnit.collecting=collecting;
	}

	private void ChargeCurrentPath(){
		// No route is planned while a level is loading, which leaves the path empty.
		if (!Application.isLoadingLevel)
        {
			List<BasePath> paths=PathUtil.inst.Find(this.mSceneRole.mapId, this.mSceneRole.localPosition,
                this.mCurrentPathInfo.mapId, this.mCurrentTo, this.mCurrentPathInfo.stopDistance);
            if(paths.Count>0)
            {
                // Pushed from last to first; with Push and Pop behaving as a stack, paths[0] is
                // popped first.
                for(int i= paths.Count-1; i >= 0; i--)
                {
                    this.mCurrentPathInfo.Push(paths[i]);
                }
            }
        }
	}

	private void FixedUpdate(){
		if(this.mCurrentPathInfo!=null && this.mCurrentPathInfo.state== PathInfoState.Walking){
			if(!this.mSceneRole.moveUnit.pause){
				// All timers and movement use speed * fixedDeltaTime, e.g. speed 2 with a 0.02 s
				// step gives 0.04.
				float deltaTime=this.mSceneRole.moveUnit.speed*Time.fixedDeltaTime;
				this.TryUpdateNavPath(deltaTime);
				this.TryUpdateTeleportPath(deltaTime);
				this.TryUpdateCollectPath(deltaTime);

				// A teleport failure can end Walking in this step, so the recheck and pop are
				// skipped then.
				if(this.mCurrentPathInfo.state== PathInfoState.Walking)
				{
					this.RegularInvalidCheck(deltaTime);
					this.TryPopPath();
				}
			}
		}
	}

	private void RegularInvalidCheck(float deltaTime){
		// Skipped while teleporting, so no replan starts mid-teleport.
		if(!this.mSceneRole.moveUnit.teleporting)
		{
			bool invalid=false;
			if(this.mCurrentMapId!=this.mSceneRole.mapId)
			{
				this.mCurrentMapId=this.mSceneRole.mapId;
				invalid=true;
			}
			if(this.mCurrentPathInfo.target != null && !this.mCurrentPathInfo.target.expired)
			{
				// With a live target, once more than 0.5 scaled seconds pass the cached goal is
				// compared with approach; a moved target triggers a replan.
				if((this.mCurrentPathInfo.invalidTick+=deltaTime)>0.5f)
				{
                    this.mCurrentPathInfo.invalidTick = 0;
					invalid=this.mCurrentTo!=this.mCurrentPathInfo.approach;
				}
			}
			if(invalid)
			{
				this.mCurrentMapId=this.mSceneRole.mapId;
                this.mCurrentTo = this.mCurrentPathInfo.approach;
				
				this.ClearNavPath();
				this.ClearTeleportPath();
				this.ClearCollectPath();
				// Replanning drops every queued segment; if the role is already within
				// stopDistance nothing is pushed and the next TryPopPath marks the path Arrived.
				this.mCurrentPathInfo.Clear();
				if(SceneUtil.DistanceXZ(this.mSceneRole.localPosition,this.mCurrentTo)>this.mCurrentPathInfo.stopDistance)
				{
					this.ChargeCurrentPath();
				}
			}
		}
	}

	private void TryPopPath(){
		if(this.mNavPath == null && this.mTeleportPath == null && this.mCollectPath == null)
		{
			if(this.mCurrentPathInfo.Count > 0)
			{
				this.mCurrentPathInfo.Pop();
				// currentPath is read as the segment Pop advanced to; a type outside the three
				// cases leaves all slots empty, so the next step pops again.
				BasePath path=this.mCurrentPathInfo.currentPath;
				switch(path.type)
				{
					case PathType.NavMesh:
						this.mNavPath =	path as NavPath;
						break;
					case PathType.Teleport:
						this.mTeleportPath =	path as TeleportPath;
						break;
					case PathType.Collect:
						this.mCollectPath =	path as CollectPath;
						break;
				}
			}
			else
			{
				this.ClearNavPath();
				this.ClearTeleportPath();
				this.ClearCollectPath();

				// Queue empty and nothing active: the walk is complete.
				this.mCurrentPathInfo.state = PathInfoState.Arrived;
				this.mSceneRole.moveUnit.moving=false;
				this.mSceneRole.moveUnit.teleporting=false;
				this.mSceneRole.moveUnit.collecting=false;
			}
		}
	}

	private void TryUpdateNavPath(float deltaTime){
		if(this.mNavPath != null)
		{
			if(!this.mSceneRole.moveUnit.moving)
			{
				this.mSceneRole.moveUnit.moving=true;
			}
			// The segment ends early once the role is within its stopDistance of the end point.
			if(SceneUtil.DistanceXZ(this.mSceneRole.localPosition,this.mNavPath.to) <= this.mNavPath.stopDistance)
			{
				this.ClearNavPath();
				this.mSceneRole.moveUnit.moving=false;
			}
			else
			{
				int totalStep=this.mNavPath.navMeshPath.corners.Length;
				Vector3 nextStep=this.mNavPath.navMeshPath.corners[this.mNavPath.step];
				// A corner within 0.1 counts as reached and the index moves on; passing the last
				// corner ends the segment.
				if(SceneUtil.DistanceXZ(this.mSceneRole.localPosition,nextStep) <= 0.1f)
				{
					this.mNavPath.step+=1;
					if(this.mNavPath.step >= totalStep)
					{
						this.ClearNavPath();
						this.mSceneRole.moveUnit.moving=false;
					}
					else
					{
						nextStep=this.mNavPath.navMeshPath.corners[this.mNavPath.step];
					}
				}

				Vector3 direction=nextStep-this.mSceneRole.localPosition;
				Vector3 directionXZ=new Vector3(direction.x,0,direction.z);
				if(directionXZ!=Vector3.zero)
				{
					Quaternion lookRotation=Quaternion.LookRotation(directionXZ,Vector3.up);
					Quaternion currentRotation=Quaternion.Euler(this.mSceneRole.localEulerAngles);
					// Turns 360° per scaled second when more than 23° off the heading, else 90°:
					// with deltaTime 0.02 that is 7.2° or 1.8° per step.
					this.mSceneRole.localEulerAngles=Quaternion.RotateTowards(currentRotation,lookRotation,(Quaternion.Angle(currentRotation,lookRotation)>23f?360f:90f)*deltaTime).eulerAngles;
					// Moves moveSpeed per scaled second along the full 3D direction, e.g.
					// moveSpeed 5 and deltaTime 0.02 give 0.1 units; a corner straight above or
					// below gives no movement.
					this.mSceneRole.localPosition+=direction.normalized*this.mSceneRole.moveUnit.moveSpeed*deltaTime;
				}
			}
		}
	}
	
	private void TryUpdateTeleportPath(float deltaTime){
		if(this.mTeleportPath != null)
		{
			// The first step hands the segment to moveUnit; later steps wait until its state
			// leaves Teleporting.
			if(this.mSceneRole.moveUnit.teleportPath != this.mTeleportPath)
			{
				this.mSceneRole.moveUnit.teleportPath=this.mTeleportPath;
				this.mSceneRole.moveUnit.teleporting=true;
			}
			else if(this.mTeleportPath.state != TeleportPathState.Teleporting)
			{
				// Failure sets TeleportFail, which stops FixedUpdate stepping this path; any other
				// finished state just frees the slot.
				if(this.mTeleportPath.state == TeleportPathState.Failure)
				{
					this.mCurrentPathInfo.state = PathInfoState.TeleportFail;
				}
				this.ClearTeleportPath();
				this.mSceneRole.moveUnit.teleportPath=null;
				this.mSceneRole.moveUnit.teleporting=false;
			}
		}
	}
	
	private void TryUpdateCollectPath(float deltaTime){
		if(this.mCollectPath != null)
		{
			//同步采集进度
			this.mSceneRole.moveUnit.collectProgress=this.mCollectPath.tick/this.mCollectPath.interval;
			// Progress is published before the tick advances, so it trails one step, and the first
			// step only raises collecting; interval 2 with deltaTime 0.02 then takes 100 more
			// steps, interval 0 ends on the second.
			if(!this.mSceneRole.moveUnit.collecting)
			{
				this.mSceneRole.moveUnit.collecting=true;
			}
			else if((this.mCollectPath.tick+=deltaTime) >= this.mCollectPath.interval)
			{
				this.ClearCollectPath();
				this.mSceneRole.moveUnit.collecting=false;
			}
		}
	}
	
	private void ClearNavPath(){
		if(this.mNavPath != null)
		{
			this.mNavPath = null;
		}
	}
	
	private void ClearTeleportPath(){
		if(this.mTeleportPath != null)
		{
			this.mTeleportPath = null;
		}
	}
	
	private void ClearCollectPath(){
		if(this.mCollectPath != null)
		{
			this.mCollectPath = null;
		}
	}
	
	public void Dispose(){
		// Unsubscribes before mSceneRole is cleared, since UnListen reads it.
		this.UnListen();

		this.mCurrentPathInfo = null;
		this.mNavPath = null;
		this.mTeleportPath = null;
		this.mCollectPath = null;
		this.mSceneRole=null;
	}
}
