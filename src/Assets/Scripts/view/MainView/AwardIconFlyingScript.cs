/*
 * Flies an award icon along a Bezier path through mControlPosS over 0.7 seconds, using the scale
 * and alpha tweens already on the object, with their timing tied to the flight.
 * speedUpAnimationSpeed can swap in a shorter flight that continues from the current progress.
 */
using System;

using UnityEngine;

public class AwardIconFlyingScript : MonoBehaviour {

    /// <summary>
    /// Start, middle control and end points handed to TweenBezier; the icon is snapped to the first
    /// point before each flight.
    /// </summary>
    public Vector3[] mControlPosS = new Vector3[3]
    {
        new Vector3(-251.8f,13.64984f) ,
        new Vector3(-4.41f,139.2f) ,
        new Vector3(183.9f,20.3f)
    };

    private bool isSpeedUp = false;

    public void SetEndPos(float f0)
    {
        mControlPosS[3] = new Vector3(mControlPosS[3].x, f0, 0);
    }

    TweenPosition mPos1;
    TweenScale mScale2;
    TweenAlpha mNextFlagTween;

    /// <summary>
    /// Kept so that speedUpAnimationSpeed can attach it to the replacement tween.
    /// </summary>
    EventDelegate.Callback callBack = null;

    
        /// <summary>
        /// If the position or scale tween is missing here, FlyInTheSky skips the animation and
        /// calls its callback at once.
        /// </summary>
        void Awake()
    {
        mPos1 = base.GetComponent<TweenPosition>();
        mScale2 = base.GetComponent<TweenScale>();
        mNextFlagTween = base.GetComponent<TweenAlpha>();
    }

    TweenBezier tweenBezier = null;
    EventDelegate.Callback mBagCallBack = null;

        public void FlyInTheSky(EventDelegate.Callback callBack = null)
    {
        this.callBack = callBack;
        tweenBezier = null;
        isSpeedUp = false;
        if (mScale2 == null || mPos1 == null)
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            
            base.transform.localPosition = mControlPosS[0];
            var tweenBezier = TweenBezier.Begin(this.gameObject, 0.7f, mControlPosS);
            tweenBezier.animationCurve = mPos1.animationCurve;
            if (callBack != null) tweenBezier.SetOnFinished(callBack);

            this.tweenBezier = tweenBezier;

            mScale2.ResetToBeginning();
            // The scale tween covers the first half of the flight, 0.35 seconds for a 0.7-second
            // path.
            mScale2.duration = tweenBezier.duration / 2f;
            mScale2.Play();
            if (mNextFlagTween != null)
            {
                mNextFlagTween.enabled = true;
                // Makes the alpha tween end before the flight, for example 0.8 becomes 0.699, so
                // its finish handler runs before the flight callback.
                if(mNextFlagTween.duration >= tweenBezier.duration)
                   mNextFlagTween.duration = tweenBezier.duration - 0.001f;
                mNextFlagTween.ResetToBeginning();
                mNextFlagTween.SetOnFinished(() =>
                {
                    mNextFlagTween.enabled = false;
                    if (mBagCallBack != null) mBagCallBack();
                });
                mNextFlagTween.Play();
            }
        }
    }

    /// <summary>
    /// Runs at most once per flight, because FlyInTheSky resets isSpeedUp. Example: at factor 0.5
    /// of a 0.7-second path, the new tween lasts 0.21 seconds, starts at 0.5 and so needs about
    /// 0.105 seconds more. The old tween is destroyed first so that only the new one moves the icon
    /// and raises the callback.
    /// </summary>
    public void speedUpAnimationSpeed()
    {
        if (tweenBezier != null&&!isSpeedUp)
        {
            float factor = tweenBezier.tweenFactor;
            float duration = tweenBezier.duration;
            float speed = 0.3f;
            UnityEngine.Object.DestroyImmediate(tweenBezier);
            tweenBezier = null;
            var tweenBezier_m = TweenBezier.Begin(gameObject, duration * speed, mControlPosS);
            tweenBezier_m.tweenFactor = factor;
            tweenBezier_m.animationCurve = mPos1.animationCurve;
            if (callBack != null) tweenBezier_m.SetOnFinished(callBack);
            isSpeedUp = true;
        }

    }
}
