/*
 * Drives one battle unit built from a server fight_object: Setup turns the object's fixed-point
 * coordinates into world units, builds the avatar view from its model list and places the unit.
 * Awake has to run before Setup, because FaceTo and the avatar view use the child, effect and
 * joint objects that Awake creates. As an ILaunchCarrier, the unit is parented under a launcher
 * with gravity off during OnLaunch and carries "normal" flying effects; OnLaunchEnd reverses both.
 * Each frame Update reports position changes, detects falls below the scene limit and advances any
 * MoveTo slide. Effect instances come from the resource manager's pool, are tracked by id in
 * effectDict, and are returned through RemoveEffect, ClearEffects or DoDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Utils;
using Interface;
using pb;

public class BattlePlayerUnit : MonoBehaviour, ILaunchCarrier
{
	/// <summary>
	/// Non-null only between OnLaunch and OnLaunchEnd; while set, SyncPostition sends nothing.
	/// </summary>
	private GameObject launcher = null;
	private System.Action<Vector2> launchFinishedCallBack = null;
	public BattleConst.BattleObjectAliveState aliveState;

	private SkillDisplay selfFlyingSkillDisplay = null;
	private sc_11008 selfSc = null;
	/// <summary>
	/// Ids of effects started by OnLaunch, so that OnLaunchEnd can remove exactly those.
	/// </summary>
	private List<int> selfFlyingEffectList = new List<int>();

	public fight_object selfFo;

	private BattleModel model;
	private GuideModel guideModel;
	private AnimateAvatarInfo info;
	private AvatarView view;
	private Rigidbody2D rb2d;
	private PolygonCollider2D pc2d;

	public GameObject GetCarrier()
	{
		return gameObject;
	}

	/// <summary>
	/// Rotates the flying effect to follow the flight vector. For example, x=-1 and y=1 give m=45,
	/// so the rotation is (-45, -90, 0), and (-45, 90, 0) when dir is 0. Nothing happens if that
	/// effect is not loaded.
	/// </summary>
	public void OnFlying(float x, float y)
	{
		EffectPlayInfo e = GetEffect(11059);
		if (e != null) {
			float pz = 0;
			float py = 0;
			float m = Mathf.Rad2Deg * Mathf.Atan2 (y, Mathf.Abs (x));
			py = - m;
			if (x >= 0) {
				pz = 90;
			} else {
				pz = - 90;
			}
			if (dir == 0) {
				pz = -pz;
			}
			e.transform.localEulerAngles = new Vector3(
				py,
				pz,
				0
			);
		}
	}

	void Awake()
	{
		innerChild = transform.FindChild("child").gameObject;
		effectBg = new GameObject("effect");
		effectBg.transform.parent = transform;
		effectBg.transform.localPosition = Vector3.zero;
		
		jointBg = new GameObject("joint");
		jointBg.transform.parent = transform;
		jointBg.transform.localPosition = Vector3.zero;


		rb2d = NGUITools.AddMissingComponent<Rigidbody2D>(gameObject);
		rb2d.fixedAngle = true;
		
		pc2d = NGUITools.AddMissingComponent<PolygonCollider2D>(gameObject);
	}

	/// <summary>
	/// A null launcher skips reparenting and gravity changes but still starts the flying effects.
	/// float.Parse and int.Parse throw if a configured string is not numeric.
	/// </summary>
	public void OnLaunch(GameObject l)
	{
		launcher = l;
		if (launcher != null) {
			transform.parent = launcher.transform;
			transform.localPosition = Vector3.zero;
			
			rb2d.gravityScale = 0;
		}

		if (selfFlyingSkillDisplay != null && selfSc != null) {
			for (int i=0; i<selfFlyingSkillDisplay.node.skill_base_effects.Count; i++) {
				if (selfFlyingSkillDisplay.node.skill_base_effects[i].effect_type == "normal") {
					string effectId = selfFlyingSkillDisplay.node.skill_base_effects[i].GetSkillDisplayBaseEffectId(selfSc.weapon.ToString(), selfSc.sex.ToString());
					Vector3 pos = new Vector3(
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].position_x),
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].position_y),
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].position_z)
					);
					Vector3 scale = new Vector3(
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].scale_x),
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].scale_y),
						float.Parse(selfFlyingSkillDisplay.node.skill_base_effects[i].scale_z)
					);
					PlayEffectStay(int.Parse(effectId), pos, scale, selfFlyingSkillDisplay.node.skill_base_effects[i].position_type);
					selfFlyingEffectList.Add(int.Parse(effectId));
				}
			}
		}
	}

	/// <summary>
	/// Detaching to the scene root and restoring gravity 1 hands the unit back to physics; only
	/// effects recorded in selfFlyingEffectList are removed.
	/// </summary>
	public void OnLaunchEnd()
	{
		launcher = null;
		transform.parent = null;
		
		rb2d.gravityScale = 1;

		for (int i=0; i<selfFlyingEffectList.Count; i++) {
			RemoveEffect(selfFlyingEffectList[i]);
		}
		selfFlyingEffectList.Clear();
	}

	private bool visible = true;
	private bool freeze = false;
	private System.Action actCallbackOnce = null;
	public int fightObjectId = 0;
	public int fightObjectType = 0;
	/// <summary>
	/// Set once a crash has been reported; it stops all later position syncs and crash reports from
	/// this unit.
	/// </summary>
	private bool crashed = false;
	/// <summary>
	/// Seconds accumulated since the last sync check in SyncPostition.
	/// </summary>
	private float timeInterval = 0.0f;
	/// <summary>
	/// Last position sent to the server, used as the baseline for the 0.1-unit change threshold.
	/// </summary>
	private Vector2 old = Vector2.zero;

	private GameObject innerChild = null;

	public bool flying = false;
	private float flyTime = 0.0f;
	private float flyX = 0;
	private float flyY = 0;
	private Vector3 launchPos = Vector3.zero;

	public void Setup(fight_object fo, BattleModel bm, GuideModel gm)
	{
		// Server coordinates are scaled down by 10000; for example, x=25000 becomes 2.5 world
		// units.
		Vector2 fit = new Vector2(fo.x / 10000f, fo.y / 10000f);

		this.selfFo = fo;

		gameObject.layer = 12;

		model = bm;
		guideModel = gm;
		this.fightObjectId = fo.obj_id;
		this.fightObjectType = fo.type;

		info = new AnimateAvatarInfo();
		this.aliveState = (BattleConst.BattleObjectAliveState)(fo.alive_state);
		
		// FaceTo writes info.ScaleRatio, so it must run after info is created.
		FaceTo(fo.dir);
		
		this.view = new AvatarView();
		this.view.Setup(info, this.innerChild);
		// Each model entry sets the avatar id and dye color for its part type; later entries with
		// the same type overwrite earlier ones.
		for (int i=0; i<fo.model_list.Count; ++i) {
			model_info_send m = fo.model_list[i];
			AvatarPartsType type = (AvatarPartsType)m.type;
			this.info[type] = m.avator_id;
			info.SetColor(type, ClothModel.GetDyeColorById(m.color_index));
		}
		// The listener is attached before the first Play, so later action callbacks see its state
		// changes.
		Listen();
		this.view.Play("CommonState.stand");
		transform.position = new Vector3(fit.x, fit.y, 0);
		UpdateAliveState();
		// Both of the last two calls stop the current action and restart the stand action.
		UpdateVisibleState(true);
		UpdateActionSpeed(1.0f);
	}

	/// <summary>
	/// Active effect instances keyed by effect id, so each id has at most one live instance on this
	/// unit.
	/// </summary>
	private Dictionary<int, EffectPlayInfo> effectDict = new Dictionary<int, EffectPlayInfo>();

	/// <summary>
	/// Channels are given as 0–255 and scaled to 0–1; for example, (255, 128, 0) becomes about (1,
	/// 0.502, 0). The tint shader is applied to every AvatarPartsType value.
	/// </summary>
	public void UpdateObjColor(float r, float g, float b)
	{
		if (info != null) {
			Type atype = typeof(AvatarPartsType);
			foreach (AvatarPartsType t in Enum.GetValues(atype)) {
				info.GetMaterialInfo(t).Shader = ShaderConst.Find("WarHero/Unlit (Color Tint)");
				info.GetMaterialInfo(t).SetProperty<Color>("_TintColor", new Color(r/255f, g/255f, b/255f));
			}
		}

	}

	public void RecoveryObjColor()
	{
		if( view != null)
			view.ResetAllMaterialView();
	}

	/// <summary>
	/// Any speed above 0.1 restarts the stand action; speeds of 0.1 or below change only the speed
	/// and leave the current action running.
	/// </summary>
	public void UpdateActionSpeed(float flag)
	{
		if (info != null)
		{
			info.AnimationSpeed = flag;
			if(info.AnimationSpeed > 0.1f){
				StopAction();
				PlayAction("CommonState.stand");
			}
		}
	}

	public void SetupFlyingSkillDisplay(SkillDisplay sd, sc_11008 sc)
	{
		this.selfFlyingSkillDisplay = sd;
		this.selfSc = sc;
	}

	public bool IsVisible()
	{
		return this.visible;
	}

	/// <summary>
	/// Hides or shows the avatar together with both effect containers; showing it also restarts the
	/// stand action.
	/// </summary>
	public void UpdateVisibleState(bool flag)
	{
		this.visible = flag;
		if (innerChild != null)
		    innerChild.SetActive(this.visible);
		if (effectBg != null)
			effectBg.SetActive(this.visible);
		if (jointBg != null)
			jointBg.SetActive(this.visible);
		if (flag) {
			StopAction();
			PlayAction("CommonState.stand");
		}
	}

	/// <summary>
	/// Only the dead state is handled: the collider is disabled and gravity and velocity are
	/// zeroed. Nothing here turns them back on.
	/// </summary>
	public void UpdateAliveState()
	{
		if (this.aliveState == BattleConst.BattleObjectAliveState.dead)
		{
			pc2d.enabled = false;
			rb2d.gravityScale = 0;
			rb2d.velocity = Vector2.zero;
		}
	}

	void Update()
	{
		SyncPostition();
		SyncMove();
	}

	private void SyncJointPosition()
	{
		if (jointBg != null)
		{
		}
	}
	
	void TestRayCast2D()
	{
		Vector3 p1 = new Vector3(transform.position.x, transform.position.y + 1, 0);
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(p1.x, p1.y), new Vector2(0, -1), 100, LayerConst.L(31));
		DebugUtil.Log(hit.collider);
		Debug.DrawLine(p1, new Vector3(hit.point.x, hit.point.y, 0));
		
		Vector3 p2 = new Vector3(transform.position.x + 1, transform.position.y + 1, 0);
		RaycastHit2D hit2 = Physics2D.Raycast(new Vector2(p2.x, p2.y), new Vector2(0, -1), 100, LayerConst.L(31));
		DebugUtil.Log(hit2.collider);
		Debug.DrawLine(p2, new Vector3(hit2.point.x, hit2.point.y, 0));
	}

	void SyncPostition()
	{
		if (this.launcher == null)
		{
			// Checks run about every 0.2 s of accumulated frame time, not every frame.
			if (timeInterval > 0.2)
			{
				timeInterval = 0;
				// Only units that are this player's own fight objects, or of type 2 or 3, report
				// their positions.
				if (!crashed && model != null && (model.IsMyFightObj(fightObjectId) || fightObjectType == 2 || fightObjectType == 3))
				{
					Vector2 v = new Vector2(transform.position.x, transform.position.y);
					float diff = 0.1f;
					// A sync is sent only when either axis has moved more than 0.1 since the last
					// sent position.
					if (Mathf.Abs(v.x - old.x) > diff || Mathf.Abs(v.y - old.y) > diff)
					{
						model.SendSyncPosition(fightObjectId, true, new Vector2(v.x, v.y));
						old = v;
					}
					if(this.aliveState == BattleConst.BattleObjectAliveState.alive && model != null){
						Vector4 limit = model.GetCurrentSceneLimit();
						// limit.z is used as the lowest allowed y; falling below it reports one
						// crash for a living unit.
						if(v.y < limit.z){
							crashed = true;
							model.SendPlayerCrash(fightObjectId);
						}
					}
				}
			}
			// The timer keeps counting even on frames that just reset it.
			timeInterval += Time.deltaTime;
		}
	}
	
	private bool moving = false;
	private float movingDeltaTime = 0;
	private float movingTotalTime = 0;
	private float movingDisX = 0;
	private float movingDeltaX = 0;
	/// <summary>
	/// Moves x by movingDeltaX * dt / movingTotalTime each frame; when the time runs out, it snaps
	/// to the stored target so that per-frame rounding cannot leave the unit short or past it. The
	/// countdown pauses while the unit is not alive.
	/// </summary>
	void SyncMove()
	{
		if (this.aliveState == BattleConst.BattleObjectAliveState.alive && moving)
		{
			movingDeltaTime -= Time.deltaTime;
			if (movingDeltaTime <= 0)
			{
				moving = false;
				PlayAction("CommonState.stand");
				this.transform.position = new Vector3(movingDisX, this.transform.position.y, this.transform.position.z);
				return;
			}
			float offsetX = movingDeltaX * (Time.deltaTime / movingTotalTime);
			this.transform.position = new Vector3(this.transform.position.x + offsetX, this.transform.position.y, this.transform.position.z);
		}
	}
	
	/// <summary>
	/// The target is computed from the current x; for example, MoveTo(3, 1.5) at x=2 slides to x=5
	/// at about 2 units per second. walk2 is not restarted if it is already playing.
	/// </summary>
	public void MoveTo(float deltaX, float time)
	{
		moving = true;
		movingDeltaTime = time;
		movingTotalTime = time;
		movingDeltaX = deltaX;
		movingDisX = transform.position.x + movingDeltaX;
		if(this.info != null && this.info.ActionName != "CommonState.walk2")
			PlayAction("CommonState.walk2");
	}

	private int dir = 0;
	/// <summary>
	/// When d is 0, the avatar is mirrored on X and both effect containers turn 180° around Y; any
	/// other value uses the unmirrored pose. dir is also read by OnFlying.
	/// </summary>
	public void FaceTo(int d)
	{
		dir = d;
		if (d == 0)
		{
			info.ScaleRatio = new Vector3(-1.2f, 1.2f, 1.2f);
			innerChild.transform.localEulerAngles = new Vector3(0, -135, 0);
			innerChild.transform.localPosition = new Vector3(0.2f, 0, 0);
			effectBg.transform.localEulerAngles = new Vector3(0, 180, 0);
			jointBg.transform.localEulerAngles = new Vector3(0, 180, 0);


		}
		else
		{
			info.ScaleRatio = new Vector3(1.2f, 1.2f, 1.2f);
			innerChild.transform.localEulerAngles = new Vector3(0, 135, 0);
			innerChild.transform.localPosition = new Vector3(-0.2f, 0, 0);

			effectBg.transform.localEulerAngles = new Vector3(0, 0, 0);
			jointBg.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}
	
	public void SetPostition(Vector2 v2)
	{
		transform.position = new Vector3(v2.x, v2.y, transform.position.z);
	}
	
	private void Listen()
	{
		if (info != null)
		{
			info.AddEventListener("StateChange", OnAnimationStateChange);
		}
		if (model != null)
		{
		}
	}
	
	/// <summary>
	/// Counterpart of Listen, called from DoDestroy so the disposed info no longer calls back into
	/// this unit.
	/// </summary>
	private void UnListen()
	{
		if (info != null)
		{
			info.RemoveEventListener("StateChange", OnAnimationStateChange);
		}
		if (model != null)
		{
		}
	}
	
	/// <summary>
	/// The one-shot callback is cleared before it runs, so a PlayAction inside the callback can
	/// register a new one without losing it.
	/// </summary>
	private void OnAnimationStateChange(Interface.Base.IEvent e)
	{
		if (actCallbackOnce != null){
			System.Action c = actCallbackOnce;
			actCallbackOnce = null;
			c();
		}
	}
	
	/// <summary>
	/// Always replaces any pending callback, even with null; nothing happens when view is null
	/// (before Setup or after DoDestroy).
	/// </summary>
	public void PlayAction(string actionType, System.Action cbo = null)
	{
		if (view != null){
			view.Play(actionType);
			actCallbackOnce = cbo;
		}
	}
	
	public void StopAction()
	{
		if (view != null){
			view.Stop();
			actCallbackOnce = null;
		}
	}

	/// <summary>
	/// Resets visibility, speed, color and effects, then plays the dead action. After 1.1 s it
	/// replaces every avatar part id with 0 except the body, faces forward, plays effect 11032 for
	/// the player's own object, and then plays walk followed 2 s later by idle.
	/// </summary>
	public void GoDie()
	{
		UpdateVisibleState(true);
		UpdateActionSpeed(1.0f);
		RecoveryObjColor();
		ClearEffects();
		StopAction();
		PlayAction("CommonState.dead");
		Timer.Add(1.1f, delegate(float t1, float t2){
			if (info != null)
			{
				Type atype = typeof(AvatarPartsType);
				foreach (AvatarPartsType t in Enum.GetValues(atype)) {
					info[t] = 0;
				}
				info[AvatarPartsType.Body] = 320013;
			}
			if (innerChild != null)
			{
				innerChild.transform.localEulerAngles = new Vector3(0, 180, 0);
				innerChild.transform.localPosition = new Vector3(0, 0, 0);
			}
			if (model.IsMyFightObj(fightObjectId))
			{
				PlayEffectOnce(11032, new Vector3(0, 1.5f, 0), new Vector3(2, 2, 2), "absolute");

			}
			if (view != null)
			{
				view.Play("CommonState.walk");
				System.Action<float, float> action = delegate(float t11, float t22)
				{
					if (view != null){
						view.Play("CommonState.idle");
					}
				};
				Timer.Add(2.0f, action, 1);
			}
		}, 1);
	}

	/// <summary>
	/// Skipped while the unit is hidden. If the id is already loaded, it restarts that instance and
	/// removes it when playback ends; otherwise it loads the effect asynchronously.
	/// </summary>
	public void PlayEffectOnce(int effectId, Vector3 pos, Vector3 scale, string positionType = "absolute")
	{
		if (!this.visible) return;
		if (this.effectDict.ContainsKey(effectId))
		{
			this.effectDict[effectId].state = EffectPlayInfo.EffectPlayState.Play;
			this.effectDict[effectId].playOverAction = delegate(){
				RemoveEffect(effectId);
			};
		}
		else
		{
			Manager.Instance.resourceManager.GetEffect(effectId, delegate(GameObject effect){
				// effectBg is null once DoDestroy has run, so an effect arriving after teardown
				// goes straight back to the pool.
				if (this.effectBg == null)
				{
					Manager.Instance.resourceManager.ReturnEffect(effectId, effect);
					return;
				}
				effect.SetActive(true);
				// "relative" parents the effect under jointBg; any other value uses effectBg.
				if (positionType == "relative")
				{
					effect.transform.parent = jointBg.transform;
				}
				else
				{
					effect.transform.parent = effectBg.transform;
				}
				effect.transform.localPosition = pos;
				effect.transform.localScale = scale;
				EffectPlayInfo eInfo = effect.GetComponent<EffectPlayInfo>(); 
				eInfo.state = EffectPlayInfo.EffectPlayState.Play;
				this.effectDict[effectId] = eInfo;


				//如果是新手引导，而且当前的指引是 释放技能
				if (guideModel != null && guideModel.GuidingUsingSkill)
				{
					guideModel.GuidingUsingSkillBlockVisible = true;
				}
				// When playback ends the effect is removed, and if a skill guide step is running,
				// that step is completed and its block is hidden.
				this.effectDict[effectId].playOverAction = delegate(){
					RemoveEffect(effectId);
					if (guideModel != null && guideModel.GuidingUsingSkill)
					{
						guideModel.GuidingUsingSkill = false;
						guideModel.GuidingUsingSkillBlockVisible = false;
						guideModel.CurrentGuideComplete(false, false);
					}
				};
			});
		}
	}

	/// <summary>
	/// Same loading path as PlayEffectOnce but with no end action and no visibility check, so the
	/// effect stays until RemoveEffect, ClearEffects or DoDestroy.
	/// </summary>
	public void PlayEffectStay(int effectId, Vector3 pos, Vector3 scale, string positionType = "absolute")
	{
		if (this.effectDict.ContainsKey(effectId))
		{
			this.effectDict[effectId].state = EffectPlayInfo.EffectPlayState.Play;
		}
		else
		{
			Manager.Instance.resourceManager.GetEffect(effectId, delegate(GameObject effect){
				if (this.effectBg == null)
				{
					Manager.Instance.resourceManager.ReturnEffect(effectId, effect);
					return;
				}
				effect.SetActive(true);
				if (positionType == "relative")
				{
					effect.transform.parent = jointBg.transform;
				}
				else
				{
					effect.transform.parent = effectBg.transform;
				}
				effect.transform.localPosition = pos;
				effect.transform.localScale = scale;
				EffectPlayInfo eInfo = effect.GetComponent<EffectPlayInfo>(); 
				eInfo.state = EffectPlayInfo.EffectPlayState.Play;
				this.effectDict[effectId] = eInfo;
			});
		}
	}

	/// <summary>
	/// Restores scale 1 and detaches the effect before pooling it so the next user gets a clean
	/// instance; unknown ids are ignored.
	/// </summary>
	public void RemoveEffect(int effectId)
	{
		if (this.effectDict.ContainsKey(effectId))
		{
			effectDict[effectId].gameObject.SetActive(false);
			effectDict[effectId].transform.localScale = new Vector3(1, 1, 1);
			effectDict[effectId].transform.parent = null;
			Manager.Instance.resourceManager.ReturnEffect(effectId, effectDict[effectId].gameObject);
			this.effectDict.Remove(effectId);
		}
	}

	/// <summary>
	/// Returns null while an effect is still loading or after it has been removed.
	/// </summary>
	public EffectPlayInfo GetEffect(int effectId)
	{
		if (this.effectDict.ContainsKey(effectId))
		{
			return this.effectDict[effectId];
		}
		return null;
	}
	
	/// <summary>
	/// Containers for effects: effectBg holds "absolute" effects and jointBg holds "relative" ones;
	/// both turn with FaceTo.
	/// </summary>
	private GameObject effectBg = null;
	private GameObject jointBg = null;

	/// <summary>
	/// Effects are cleared before their containers are destroyed, so pooled instances are detached
	/// and not destroyed with them. The unit's own GameObject is left in place, moved to layer 0.
	/// </summary>
	public void DoDestroy()
	{
		ClearEffects();
		if (effectBg != null)
		{
			effectBg.transform.parent = null;
			DestroyUtil.Destroy(effectBg);
		}
		if (jointBg != null)
		{
			jointBg.transform.parent = null;
			DestroyUtil.Destroy(jointBg);
		}
		gameObject.layer = 0;
		UnListen();
		if (view != null)
		{
			view.Dispose();
		}
		effectBg = null;
		jointBg = null;
		view = null;
		info = null;
	}
	/// <summary>
	/// Returns every tracked effect to the pool, then clears the dictionary after the loop, since
	/// it cannot be changed during the foreach.
	/// </summary>
	private void ClearEffects()
	{
		foreach (KeyValuePair<int, EffectPlayInfo> kvp in this.effectDict)
		{
			kvp.Value.gameObject.SetActive(false);
			kvp.Value.transform.localScale = new Vector3(1, 1, 1);
			kvp.Value.transform.parent = null;
			Manager.Instance.resourceManager.ReturnEffect(kvp.Key, kvp.Value.gameObject);
		}
		this.effectDict.Clear();
	}

}
