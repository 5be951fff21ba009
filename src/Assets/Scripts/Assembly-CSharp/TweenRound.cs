/*
 * Moves a transform along a circular arc. The offset from is rotated about the axis normal by a
 * growing share of angle degrees, center is added, and the result is written as the local or world
 * position.
 */
using System;
using UnityEngine;

public class TweenRound : UITweener
{
    public Vector3 center;
    public Vector3 normal;
    public Vector3 from;
    public float angle;
    [HideInInspector]
    public bool worldSpace = false;
    public bool reverse;
    private Transform mTrans;
    private UIRect mRect;

    public Transform cachedTransform
    {
        get
        {
            if (this.mTrans == null)
            {
                this.mTrans = base.transform;
            }
            return this.mTrans;
        }
    }

    public Vector3 value
    {
        get
        {
            if (this.worldSpace)
            {
                return this.cachedTransform.position;
            }
            return this.cachedTransform.localPosition;
        }
        set
        {
            // An anchored rect is not placed directly; it is moved through NGUIMath.MoveRect by
            // its difference from the current local position.
            if ((this.mRect != null) && (this.mRect.isAnchored && !this.worldSpace))
            {
                value -= this.cachedTransform.localPosition;
                NGUIMath.MoveRect(this.mRect, value.x, value.y);
            }
            else if (this.worldSpace)
            {
                this.cachedTransform.position = value;
            }
            else
            {
                this.cachedTransform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, center 0, normal (0,0,1), from (10,0,0), angle 90 and factor 0.5 rotate by
        // 45 degrees to about (7.07,7.07,0); with reverse set the result is (7.07,-7.07,0).
        this.value = (Quaternion.AngleAxis(this.angle * factor * (!this.reverse ? 1 : -1), this.normal) * this.from) + this.center;
    }

    public static TweenRound Begin(GameObject go, float duration, Vector3 center, Vector3 normal, Vector3 from, float angle, bool reverse = false)
    {
        TweenRound round = UITweener.Begin<TweenRound>(go, duration);
        round.center = center;
        round.normal = normal;
        round.from = from;
        round.angle = angle;
        round.reverse = reverse;
        if (duration <= 0f)
        {
            round.Sample(1f, true);
            round.enabled = false;
        }
        return round;
    }

    public override void SetStartToCurrentValue()
    {
        this.from = this.value;
    }

    public override void SetEndToCurrentValue()
    {
        // There is no end position field, because the end follows from center, from and angle, so
        // this call is refused.
        throw new NotSupportedException();
    }
}
