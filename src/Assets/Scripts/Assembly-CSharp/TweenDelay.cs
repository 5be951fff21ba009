/*
 * A tweener whose update does nothing, so playing it only lets its duration pass.
 */
using UnityEngine;

public class TweenDelay : UITweener
{
    protected override void OnUpdate(float factor, bool isFinished)
    {
    }
}
