/*
 * Plays an icon fly animation from two TweenScale and two TweenPosition components on the same
 * object, plus an optional TweenAlpha flag. FlyInTheSky starts the first scale tween and the
 * second position tween together. When the scale tween ends, the icon follows a Bezier path
 * through the control points, and the callbacks fire as the path and the flag tween finish.
 */
using UnityEngine;

public class IconFlyingScript : MonoBehaviour 
{
    TweenPosition mPos1;
    TweenPosition mPos2;
    TweenScale mScale1;
    TweenScale mScale2;

    Vector3[] mControlPosS;
    TweenAlpha mNextFlagTween;

    EventDelegate.Callback mBagCallBack = null;

    void Awake()
    {
        // At least two of each tween component must be present, or the indexing throws.
        TweenScale[] scales = this.GetComponents<TweenScale>();
        mScale1 = scales[0];
        mScale2 = scales[1];

        TweenPosition[] pos = this.GetComponents<TweenPosition>();
        mPos1 = pos[0];
        mPos2 = pos[1];

        mNextFlagTween = this.GetComponent<TweenAlpha>();
    }

    public void SetControlPos(Vector3[] posS)
    {
        mControlPosS = posS;
    }

    public void SetBagCallBack(EventDelegate.Callback bagCallBack = null)
    {
        mBagCallBack = bagCallBack;
    }

    public void FlyInTheSky(EventDelegate.Callback callBack = null)
    {
        if(mScale1 == null || mScale2 == null || mPos1 == null || mPos2 == null)
        {
            if (callBack != null)
                callBack();
            return; 
        }

        // SetControlPos must be called first, and the first control point is the start position.
        this.transform.localPosition = mControlPosS[0];
        mScale1.ResetToBeginning();
        mScale1.SetOnFinished(delegate()
        {
            TweenBezier bz = TweenBezier.Begin(gameObject, mPos1.duration, mControlPosS);
            // mPos1 is never played; it only supplies the duration and curve for the Bezier path.
            bz.animationCurve = mPos1.animationCurve;
            mScale2.ResetToBeginning();
            mScale2.duration = mPos1.duration;
            mScale2.Play();



            if (callBack != null)
                bz.SetOnFinished(callBack);

            if(mNextFlagTween != null)
            {
                mNextFlagTween.enabled = true;
                // The flag fade is capped to end just before the path: a 0.5 s path with a 0.6 s
                // flag gives 0.499 s.
                if (mNextFlagTween.duration >= bz.duration)
                    mNextFlagTween.duration = bz.duration - 0.001f;

                mNextFlagTween.ResetToBeginning();
                mNextFlagTween.SetOnFinished(delegate()
                {
                    mNextFlagTween.enabled = false;
                    if (mBagCallBack != null)
                        mBagCallBack();
                });
                mNextFlagTween.Play();
            }
        });
        mScale1.enabled = true;
        mScale1.Play();

        mPos2.ResetToBeginning();
        mPos2.duration = mScale1.duration;
        mPos2.Play();
    }
}
