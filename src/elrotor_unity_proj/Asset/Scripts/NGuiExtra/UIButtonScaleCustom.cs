/*
 * Tweens a target transform's scale in response to NGUI hover, press and select messages,
 * multiplying a remembered base scale by the hover or pressed factors. Start fixes the target and
 * base scale once, and OnPress and OnHover call it themselves if it has not run, so they work even
 * before the first frame. When both shared curves in UITweenUtils are set, the curve is chosen by
 * direction; otherwise the tween uses EaseInOut. Disabling or destroying snaps any TweenScale on
 * the target back to the base scale and disables it.
 */
using UnityEngine;

public class UIButtonScaleCustom : MonoBehaviour
{
    public Vector3 hover = new Vector3(1f, 1f, 1f);
    public Vector3 pressed = new Vector3(0.9f, 0.9f, 0.9f);
    public float duration = 0.2f;
    public Transform tweenTarget;
    private bool mStarted = false;

    private Vector3 mScale;
       
    private void Start ()
	{
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null) tweenTarget = transform;
            // A base scale already supplied through SetOrgScale is kept; only a zero vector is
            // replaced by the target's current local scale.
            if (mScale == Vector3.zero) mScale = tweenTarget.localScale;
        }
    }

    public void SetOrgScale(Vector3 scale)
    {
        mScale = scale;
    }
    
    private void OnEnable ()
	{
        // Re-syncs the scale with the current highlight state when re-enabled, but only after
        // Start has captured the base scale.
        if (mStarted) OnHover(UICamera.IsHighlighted(gameObject));
    }

    private void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            AllTweenDisable();
        }
    }

    private void OnDestroy()
    {
        if (mStarted && tweenTarget != null)
        {
            AllTweenDisable();
        }
    }

    public void AllTweenDisable()
    {
        var tween = tweenTarget.GetComponent<TweenScale>();
        if (tween != null)
        {
            // Setting value before disabling leaves the target at the base scale instead of frozen
            // partway through a tween.
            tween.value = mScale;
            tween.enabled = false;
        }
    }
        
    private void OnPress(bool isPressed) 
	{
        if (enabled)
        {
            if (!mStarted) Start();			
			if (UITweenUtils.scaleCurve1!=null && UITweenUtils.scaleCurve2 != null)
			{
				// On release the scale returns to the hover scale if the object is still
				// highlighted, else to the base scale; e.g. base (2,2,2) pressed becomes
				// (1.8,1.8,1.8).
				TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale (mScale, pressed) 
					: (UICamera.IsHighlighted(gameObject) ? Vector3.Scale (mScale,hover) : mScale)).animationCurve = isPressed ? 
					UITweenUtils.scaleCurve1 : UITweenUtils.scaleCurve2;
			}
			else
			{
				TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale (mScale, pressed) 
					: (UICamera.IsHighlighted(gameObject) ? Vector3.Scale (mScale,hover) : mScale)).method = UITweener.Method.EaseInOut;
			}
        }
    }
	
	private void OnHover (bool isOver) 
	{
        if (enabled)
        {
            if (!mStarted) Start();
			if (UITweenUtils.scaleCurve1!=null && UITweenUtils.scaleCurve2 != null)
			{
				TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale (mScale,hover) : mScale).animationCurve = isOver ? 
					UITweenUtils.scaleCurve1 : UITweenUtils.scaleCurve2;
			}
			else
			{
            	TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale (mScale,hover) : mScale).method = UITweener.Method.EaseInOut;
			}
        }
	}
		
	private void OnSelect (bool isSelected) 
	{
        // Gaining selection counts as hover only under the controller scheme; losing selection
        // always restores the unhovered scale.
        if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
    }

    public void SimulatePress(bool isPressed)
    {
        OnPress(isPressed);
    }
}
