/*
 * Animates a UIProgressBar's value from one fraction to another. The bar is looked for on this
 * object and then in its children, and is cached once found.
 */
using System;
using UnityEngine;

public class TweenProgress : UITweener
{
    [Range(0f, 1f)]
    public float from = 1f;
    [Range(0f, 1f)]
    public float to = 1f;
    private UIProgressBar bar;

    public UIProgressBar cachedBar
    {
        get
        {
            if (this.bar == null)
            {
                // The lookup repeats on each access until a bar is found, and a bar on this object
                // wins over one in a child.
                this.bar = base.GetComponent<UIProgressBar>();
                if (this.bar == null)
                {
                    this.bar = base.GetComponentInChildren<UIProgressBar>();
                }
            }
            return this.bar;
        }
    }

    public float value
    {
        get
        {
            return this.cachedBar.value;
        }
        set
        {
            this.cachedBar.value = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps factor to 0..1, so going from 0.2 to 0.8 at factor 0.5 gives 0.5.
        this.value = Mathf.Lerp(this.from, this.to, factor);
    }

    public static TweenProgress Begin(GameObject go, float duration, float value)
    {
        TweenProgress progress = UITweener.Begin<TweenProgress>(go, duration);
        // Starts from whatever the bar shows now. A zero or negative duration jumps straight to
        // value and disables the tween.
        progress.from = progress.value;
        progress.to = value;
        if (duration <= 0f)
        {
            progress.Sample(1f, true);
            progress.enabled = false;
        }
        return progress;
    }

    public override void SetStartToCurrentValue()
    {
        this.from = this.value;
    }

    public override void SetEndToCurrentValue()
    {
        this.to = this.value;
    }
}
