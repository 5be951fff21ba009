/*
 * Plays a scripted treasure-box sequence for a guide step. DoDropBoxAction loads a character model
 * and tweens it falling into place, then completes the current guide step when the fall ends.
 * DoGetBoxActionPrevLoadEffect later loads an effect, attaches it to the box's Bone01 bone and
 * plays the open animation. A timer then returns both objects to the resource manager and invokes
 * OpenGetSkillPanelAction. The box and effect objects live in fields shared by these steps, so the
 * open step does nothing unless the drop has set animationGo.
 */
using System;
using System.Linq;
using UnityEngine;

public class BoxChestAction
{
	GameObject animationGo;
	int modelId;
	GameObject animationEffect;
	Action openGetSkillPanelAction;

	public Action OpenGetSkillPanelAction {
		get {
			return openGetSkillPanelAction;
		}
		set {
			openGetSkillPanelAction = value;
		}
	}

	public void DoDropBoxAction(GuideSystemTemplate guideData, Vector3 playPos, GuideModel guideModel)
	{
		// The explore field must yield at least seven entries: model id, animation state, drop
		// height, drop time, then x, y and z offsets. The check below only catches a null or empty
		// result.
		string[] explorArr = TemplateUtil.ParseFieldToArray(guideData.explore, "");
		if(explorArr == null || explorArr.Length <= 0)
		{
			GameUITools.ShowMsg("请配置宝箱新手explore字段", false);
			return;
		}
		modelId = int.Parse(explorArr[0]);
		float dropH = float.Parse(explorArr [2]);
		float dropTime = float.Parse(explorArr [3]);

		float posX = float.Parse(explorArr [4]);
		float posY = float.Parse(explorArr [5]);
		float posZ = float.Parse(explorArr [6]);


		Manager.Instance.resourceManager.GetCharactor(modelId, delegate (UnityEngine.GameObject obj) {
			animationGo = obj;
			obj.SetActive (true);

			// The start height reduces to posY + dropH, whatever playPos.y is: with playPos.y 2,
			// posY 0.5 and dropH 5 the box starts at y 5.5, and the tween lands it at 2.5.
			obj.transform.localPosition = new Vector3 (playPos.x + posX, playPos.y + posY + (dropH - playPos.y), playPos.z);
			obj.transform.localRotation = Quaternion.Euler(new Vector3(16.81f, 138.7f, -14));
			obj.GetComponent<Animator>().CrossFade (explorArr [1], 0, 0,0.0f); 
			obj.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            obj.GetComponent<Animator>().speed = 1f;
			obj.name = "DropBoxModel";


            GameUITools.SetModelLayerRecursively(obj, 12);

			TweenPosition tp = NGUITools.AddMissingComponent<TweenPosition>(animationGo);
			tp.from = new Vector3(playPos.x + posX, playPos.y + posY + (dropH - playPos.y), playPos.z + posZ);
			tp.to = new Vector3(playPos.x + posX, playPos.y + posY, playPos.z + posZ);
			tp.method = UITweener.Method.EaseIn;
			tp.style = UITweener.Style.Once;
			tp.duration = dropTime;
			tp.ResetToBeginning();
			tp.PlayForward();

			// Ending the fall completes the current guide step, so the guide advances only once
			// the box has landed.
			tp.SetOnFinished(()=>{
				guideModel.CurrentGuideComplete(false, false);
			});
			
		});
		
	}

	public void DoGetBoxActionPrevLoadEffect(GuideSystemTemplate guideData, UnityEngine.Vector3 position, GuideModel guideModel)
	{
		// Runs only when no effect is held; a call while an effect is loaded does nothing, not
		// even opening the box.
		if(animationEffect == null)
		{
			Manager.Instance.resourceManager.GetEffect(int.Parse("11055"), delegate (UnityEngine.GameObject obj) {
				animationEffect = obj;
				GameUITools.SetModelLayerRecursively(animationEffect, 12);
				animationEffect.name = "boxOpenEffect";
				animationEffect.SetActive(true);

				Animator[] animators= obj.GetComponentsInChildren<Animator>(true);
				animators.ToList().ForEach(x=>x.applyRootMotion=false);

				EffectPlayInfo epi=NGUITools.AddMissingComponent<EffectPlayInfo>(obj);
				epi.state=EffectPlayInfo.EffectPlayState.Play;

				DoGetBoxAction(guideData, position, guideModel);

			});
		}
	}

	
	void DoGetBoxAction(GuideSystemTemplate guideData, UnityEngine.Vector3 position, GuideModel guideModel)
	{
		if(animationGo != null)
		{
			string act = guideData.explore;
			Animator animator = animationGo.GetComponent<Animator>();
			animator.CrossFade (act, 0.0f, 0, 0.0f);
			GameObject bone0 = GameUITools.FindChild (animationGo, "Bone01");

			animationEffect.transform.parent = bone0.transform;
			animationEffect.transform.localPosition = new Vector3(-0.12f,0.06f,0.05f);
			animationEffect.transform.localScale = new Vector3(0.4f,0.4f,0.4f);

			float ac = animator.GetFloat (act);
			// The delay is the animator float parameter named like the state.
			// OpenGetSkillPanelAction must be assigned before the callback runs.
			Timer.Add (ac, (t1, t2) => {
				DestroyEffect ();
				DestroyBox ();
				OpenGetSkillPanelAction ();
			}, 1);

		}
	}

	void DestroyBox()
	{
		// The null check and reset make repeated Dispose calls return each object once.
		if(animationGo != null)
		{
			Manager.Instance.resourceManager.ReturnCharactor(modelId, animationGo);
			animationGo = null;
		}
	}

	void DestroyEffect()
	{
		if(animationEffect != null)
		{
			Manager.Instance.resourceManager.ReturnEffect(11055, animationEffect);
			animationEffect = null;
		}
	}

	public void Dispose()
	{
		DestroyEffect ();
		DestroyBox ();
	}

}
