/*
 * Moves its transform along a Bezier curve given by points. OnUpdate turns the tween factor into a
 * point with de Casteljau's algorithm on a copy of the points, and value writes that point to
 * world or local position depending on worldSpace. Begin sets up the tween and, for a duration at
 * or below zero, samples the end point and disables the component.
 */
using UnityEngine;

public class TweenBezier : UITweener
{
    public Vector3[] points;
    [HideInInspector]
    public bool worldSpace = false;
    private Transform mTrans;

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
            if (this.worldSpace)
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
        if ((this.points == null) || (this.points.Length == 0))
        {
            return;
        }
        // Works on a clone because each pass overwrites entries; with points A, B, C and factor
        // 0.5, the first pass gives (A+B)/2 and (B+C)/2 and the second leaves their midpoint in
        // temp[0].
        Vector3[] temp = (Vector3[])this.points.Clone();
        for (int n = temp.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                temp[i] = Vector3.Lerp(temp[i], temp[i + 1], factor);
            }
        }
        this.value = temp[0];
    }

    public static TweenBezier Begin(GameObject go, float duration, Vector3[] points, bool worldSpace = false)
    {
        TweenBezier bezier = UITweener.Begin<TweenBezier>(go, duration);
        bezier.points = points;
        bezier.worldSpace = worldSpace;
        if (duration <= 0f)
        {
            bezier.Sample(1f, true);
            bezier.enabled = false;
        }
        return bezier;
    }
}
