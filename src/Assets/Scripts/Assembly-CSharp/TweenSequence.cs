/*
 * Plays a chain of UITweeners one after another, forwards or backwards, and runs the chain once,
 * in a loop or as ping-pong according to style. Each appended tweener calls OnStepEnd when it
 * finishes. OnStepEnd moves current to the next or previous node and schedules PlayNext through
 * FrameSlicer.Delay. When current runs off either end, PlayNext applies style. Build the chain
 * with Append, then call Play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TweenSequence : MonoBehaviour
{
    public readonly LinkedList<UITweener> tweenList = new LinkedList<UITweener>();
    public LinkedListNode<UITweener> current;
    public bool Empty => tweenList.Count == 0;
    public Action OnFinish { get; private set; }
    public UITweener.Style style;
    public bool forwards { get; private set; }
    public bool finished { get; private set; }

    public UITweener this[int index] => tweenList.ElementAt(index);

    public TweenSequence Append(UITweener tweener)
    {
        // Steps start disabled and reset, so only the node at current runs. Setting
        // ignoreTimeScale to false ties the steps to Time.timeScale.
        tweener.enabled = false;
        tweener.ignoreTimeScale = false;

        tweener.ResetToBeginning();
        tweener.AddOnFinished(OnStepEnd);
        tweenList.AddLast(tweener);

        return this;
    }

    public TweenSequence ResetToBeginning()
    {
        // After a forward finish current is null, so the walk restarts at the last node; otherwise
        // it resets from current back to the first node.
        if (finished)
        {
            finished = false;
            current = tweenList.Last;
        }

        while (current != null)
        {
            current.Value.enabled = true;
            if (current.Value.direction == AnimationOrTween.Direction.Reverse)
            {
                current.Value.PlayForward();
            }
            current.Value.ResetToBeginning();
            current.Value.enabled = false;
            current = current.Previous;
        }
        return this;
    }

    public TweenSequence Play(bool forwards = true)
    {
        this.forwards = forwards;
        if (current == null)
        {
            // A non-null current is kept, so Play continues from that node instead of restarting.
            current = forwards ? tweenList.First : tweenList.Last;
        }
        PlayNext();
        return this;
    }

    public TweenSequence SetOnFinished(Action onfinish)
    {
        OnFinish = onfinish;
        return this;
    }

    void PlayNext()
    {
        if (current == null)
        {
            switch (style)
            {
                case UITweener.Style.Once: Finish(); break;
                case UITweener.Style.Loop:
                    Finish();
                    ResetToBeginning();
                    Play(forwards);
                    break;
                case UITweener.Style.PingPong:
                    // current is null here, so Play starts again from the opposite end, and this
                    // style never calls Finish.
                    Play(!forwards);
                    break;
                default:
                    Finish();
                    break;
            }
        }
        else if (forwards)
        {
            current.Value.PlayForward();
        }
        else
        {
            current.Value.PlayReverse();
        }
    }

    void OnStepEnd()
    {
        current = forwards ? current.Next : current.Previous;
        FrameSlicer.Delay(PlayNext);
    }

    void Finish()
    {
        if (OnFinish != null)
        {
            OnFinish();
        }
        // finished is set only after a forward run, and that is what makes ResetToBeginning start
        // again from the last node.
        if (forwards) { finished = true; }
    }

    internal void Clear()
    {
        current = null;
        tweenList.Clear();
        finished = false;
        forwards = true;
        OnFinish = null;
        style = UITweener.Style.Once;
    }

    internal UITweener First()
    {
        return tweenList.First != null ? tweenList.First.Value : null;
    }
}
