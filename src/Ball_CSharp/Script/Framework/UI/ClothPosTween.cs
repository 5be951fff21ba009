/*
 * Slides the object in or out horizontally using two TweenPosition components found on it: the
 * first slides in and the second slides out. Each play starts from the current position. Its
 * duration is scaled by the remaining x distance over totL, so a partial slide takes
 * proportionally less time.
 */
using UnityEngine;

public class ClothPosTween : MonoBehaviour
{
    private TweenPosition tweenIn;
    private TweenPosition tweenOut;
    public float totL = 672f;
    private float mInTime = 1f;
    private float mOutTime = 1f;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        TweenPosition[] tweens = GetComponents<TweenPosition>();
        // The Do methods need at least two components here; with fewer, both tween fields stay
        // null.
        if (tweens != null && tweens.Length >= 2)
        {
            tweenIn = tweens[0];
            tweenIn.enabled = false;
            mInTime = tweenIn.duration;
            tweenOut = tweens[1];
            tweenOut.enabled = false;
            mOutTime = tweenOut.duration;
            // Both base times end up as 0.5 seconds, whatever durations the components held.
            mInTime = mOutTime = 0.5f;
        }
    }

    public void DoTweenIn()
    {
        tweenOut.enabled = false;
        tweenIn.enabled = true;
        tweenIn.SetStartToCurrentValue();
        tweenIn.ResetToBeginning();
        // Example: from.x -336 and to.x 0 give 0.5 * 336 / 672 = 0.25 seconds.
        tweenIn.duration = mInTime * Mathf.Abs(tweenIn.from.x - tweenIn.to.x) / totL;
        tweenIn.Play();
    }

    public void DoTweenOut(System.Action callBack = null)
    {
        tweenIn.enabled = false;
        tweenOut.enabled = true;
        tweenOut.SetStartToCurrentValue();
        tweenOut.ResetToBeginning();
        tweenOut.duration = mOutTime * Mathf.Abs(tweenOut.from.x - tweenOut.to.x) / totL;
        if (callBack != null)
            tweenOut.SetOnFinished(() => callBack());
        tweenOut.Play();
    }

    public void SetInEndCall(System.Action callBack = null)
    {
        if (callBack != null && tweenOut != null)
            tweenIn.SetOnFinished(() => callBack());
    }
}
