/*
 * Runs each frame after updates to keep the guide highlight matched to its target. It hides the
 * guide and moves to the next group item when the target is missing or inactive or its panel is
 * invalid, and shows it otherwise. While the guide view reports it is not yet stable, only its
 * position is updated that frame.
 */
using UnityEngine;

public class GuideTargetEnabelCheck : MonoBehaviour {

	public GameObject targetObject = null;
	public int hitDisbleCount = 0;
	public GuideModel guideModel;
	public GuideView guideView;
	// Use this for initialization
	void Start () {
	}

	private bool CanHit()
	{
		bool hitEnable = false;
		if (null != targetObject) {
			RaycastHit lastHit = UICamera.lastHit;
			Camera guiCamera = GameUITools.camera;
			Vector3 screenPos = guiCamera.WorldToScreenPoint (targetObject.transform.position);
			// Probes 10 pixels below the target's screen point, then restores UICamera.lastHit so
			// the probe leaves it unchanged for other code.
			screenPos.y = screenPos.y - 10;
			GameObject sometarget = UICamera.Raycast(screenPos) ? UICamera.lastHit.collider.gameObject : null;
			UICamera.lastHit = lastHit; 
			if (sometarget == targetObject) {
				hitEnable = true;
			} 
		}
		return hitEnable;
	}

	void LateUpdate () {
        if(null != guideView)
        {
            guideView.PanelShowDelayFrameSub();
        }

        if (null != guideView && !guideView.IsGuideStable())
        {
            guideView.UpdateGuidePos();
            return;
        }

		if (null != guideModel && -1 != guideModel.GetGuideId() &&
			null == targetObject && null != guideView) {
			guideView.SetSoftVisible(false, false);
            guideView.ChangeGuideGroupItem();
		}

		if (null != guideModel && null != targetObject && null != guideView) {
			if ((guideModel.GetGuideId () == -1)) {
			} else {
				if(!targetObject.activeInHierarchy || !guideView.IsCurGuidePanelValid()){
					guideView.SetSoftVisible(false, false);

						guideView.ChangeGuideGroupItem();
				}
				else{
					if(guideModel.GuidingHideHandRequie)
						guideView.SetHandVisible(false);
					
					if(guideModel.GuidingUsingSkillBlockVisible){
						guideView.SetSoftVisible(false, false);
						guideView.HideBtnEffect();
					}
					else
						guideView.SetSoftVisible(true, false);
					hitDisbleCount = 0;
				}
				
				// A count above 5 also hides the guide and advances it; a valid target resets the
				// count to zero above.
				if(hitDisbleCount > 5){
					guideView.SetSoftVisible(false, false);
					guideView.ChangeGuideGroupItem();
				}
			}
		}
	}
}
