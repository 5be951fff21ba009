/*
 * Controls one effect from its root object. Setting state shows or hides the object and restarts
 * the clock. Pause and speed are pushed to every Animator beneath it. Update advances currTime by
 * frame time times speed and calls playOverAction once when a positive duration is reached.
 */
using System;
using UnityEngine;

/// <summary>
/// 特效播放信息，挂在特效根节点上，控制播放、停止、暂停、速度，并计时
/// </summary>
public class EffectPlayInfo : MonoBehaviour
{
    public enum EffectPlayState
    {
        Stop,
        Play
    }

    /// <summary>
    /// 特效时长，小于等于0为循环特效
    /// </summary>
    public float duration;

    /// <summary>
    /// 当前播放时间
    /// </summary>
    public float currTime;

    /// <summary>
    /// 特效缩放
    /// </summary>
    public Vector3 scale = Vector3.one;

    /// <summary>
    /// 播放结束回调
    /// </summary>
    public Action playOverAction;

    private EffectPlayState mState = EffectPlayState.Stop;
    private bool mPause;
    private float mSpeed = 1f;
    private bool mIsOver;

    /// <summary>
    /// 播放状态，先Stop再Play为重播
    /// </summary>
    public EffectPlayState state
    {
        get
        {
            return mState;
        }
        set
        {
            mState = value;
            currTime = 0;
            mIsOver = false;
            // Every set, even Play over Play, zeroes currTime and rearms the end callback, and an
            // inactive object gets no Update at all.
            gameObject.SetActive(mState == EffectPlayState.Play);
            UpdateAnimatorSpeed();
        }
    }

    public bool pause
    {
        get
        {
            return mPause;
        }
        set
        {
            mPause = value;
            UpdateAnimatorSpeed();
        }
    }

    public float speed
    {
        get
        {
            return mSpeed;
        }
        set
        {
            mSpeed = value;
            UpdateAnimatorSpeed();
        }
    }

    /// <summary>
    /// 播放进度 0~1，循环特效为0
    /// </summary>
    public float progress
    {
        get
        {
            return duration > 0 ? Mathf.Clamp01(currTime / duration) : 0;
        }
    }

    private void UpdateAnimatorSpeed()
    {
        Animator[] animators = GetComponentsInChildren<Animator>(true);
        foreach (Animator animator in animators)
        {
            // Pause wins over speed: a paused animator gets 0 whatever mSpeed holds.
            animator.speed = mPause ? 0 : mSpeed;
        }
    }

    void Update()
    {
        if (mState != EffectPlayState.Play || mPause)
            return;

        currTime += Time.deltaTime * mSpeed;
        // Example: with duration 2 and speed 1.5, the callback fires on the frame that passes
        // about 1.33 s. mIsOver stops repeats while currTime keeps growing, so progress stays
        // clamped at 1.
        if (!mIsOver && duration > 0 && currTime >= duration)
        {
            mIsOver = true;
            if (playOverAction != null)
                playOverAction();
        }
    }
}
