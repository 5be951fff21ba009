/*
 * Drives a Unity Animator from a MotionUnit: Setup applies the unit's current action and speed,
 * then subscribes to its pause, speed and action events. When the unit's action changes, the old
 * action is stopped and the new one is cross-faded in. Each frame, Update reads the animator
 * state, turns its normalized time into the action's progress, and stops the action once progress
 * reaches EndProgress. Stopping clears the unit's action only if the unit still holds that same
 * action, so a newer action set elsewhere is kept.
 */
using UnityEngine;
using Interface.Base;

public class MotionUnitView : MonoBehaviour, IDispose
{
	public const float EndProgress = 1;
	public const int MaxErrorFrame = 10;

	private MotionUnit 		mMotion;
	private Animator 		mAnimator;

	private MotionAction 	mAction;
	private float 			normalizedTime;
	private int 			playedTimes;
	private int 			errorFrame;

	public void Setup(MotionUnit motion)
	{
		mMotion = motion;
		mAnimator = GetComponent<Animator>();

		OnPropertyChange();
		Listen();
	}

	private void Listen()
	{
		mMotion.AddEventListener("PauseChange", SpeedChangeHandler);
		mMotion.AddEventListener("SpeedChange", SpeedChangeHandler);
		mMotion.AddEventListener("ActionChange", ActionChangeHandler);
	}

	private void UnListen()
	{
		mMotion.RemoveEventListener("PauseChange", SpeedChangeHandler);
		mMotion.RemoveEventListener("SpeedChange", SpeedChangeHandler);
		mMotion.RemoveEventListener("ActionChange", ActionChangeHandler);
	}

	private void OnPropertyChange()
	{
		ActionChangeHandler(null);
		SpeedChangeHandler(null);
	}

	private void ActionChangeHandler(IEvent e)
	{
		if (mAnimator != null && mAnimator.isActiveAndEnabled)
		{
			// An action that is already playing is left running rather than restarted.
			if (mAction != mMotion.action)
			{
				StopAction();
				PlayAction();
			}
		}
	}

	private void StopAction()
	{
		if (mAction != null)
		{
			mAction.state =  MotionActionState.Stop;
			bool self = mAction == mMotion.action;
			mAction = null;
			if (self) 
			{
				mMotion.action = null;
			}
		}
	}

	private void PlayAction()
	{
		if (mMotion.action != null)
		{
			mAction = mMotion.action;
			normalizedTime = 0;
			playedTimes = 1;
			errorFrame = 0;
          
			// A zero animator float named by the action type is taken as a missing animation. The
			// fallback sets the counters directly instead: for example, duration 2.5 gives
			// playedTimes 3 and normalizedTime 0.5.
			if (!Mathf.Approximately(mAnimator.GetFloat(mAction.type),0.0f))
			{
				// The action's current progress is used as the start offset. The fade is instant
				// when layer 0 is already in a transition.
				mAnimator.CrossFade(mAction.type, mAnimator.IsInTransition(0) ? 0 : mAction.inEase, 0, mAction.progress);
			}
			else
			{
			    DebugUtil.LogError("找不到动作: " + mAction.type + " " + mAnimator.name);
			    playedTimes = Mathf.CeilToInt(mAction.duration);
			    normalizedTime = mAction.duration + 1 - playedTimes;
			}
		}
	}

	private void SpeedChangeHandler(IEvent e)
	{
		if (mAnimator != null)
		{
			mAnimator.speed = mMotion.pause ? 0 : mMotion.speed;
		}
	}

	private void Update()
	{
		if (mMotion != null &&!mMotion.pause && mAction != null)
		{
			if (mAction.state == MotionActionState.Start)
			{
				bool inTransition = mAnimator.IsInTransition(0);
				// During a transition the incoming state is the one compared with the action.
				AnimatorStateInfo info = inTransition ? mAnimator.GetNextAnimatorStateInfo(0) : mAnimator.GetCurrentAnimatorStateInfo(0);
				bool isName = info.IsName(mAction.type);
				if(isName)
				{
					normalizedTime = info.normalizedTime;
					// normalizedTime counts whole passes, so 1.4 is the second pass. A non-looping
					// clip is restarted from 0 while the value is below duration.
					if (normalizedTime >= 1 && normalizedTime < mAction.duration)
					{
						playedTimes++;
						if (!info.loop)
						{
							mAnimator.Play(mAction.type, 0, 0);
						}
					}
				}
				// Example: duration 2, ex 0.5 and normalizedTime 1.5 give progress 0.6. The action
				// stops once normalizedTime reaches 2.5.
				mAction.progress = normalizedTime / (mAction.duration + mAction.ex);
				if (mAction.progress >= EndProgress)
				{
					StopAction();
				}
				else if(!isName && !inTransition && ++errorFrame == MaxErrorFrame)
				{
					mAnimator.CrossFade(mAction.type, mAction.inEase, 0, mAction.progress);
					errorFrame = 0;
				}
			}
			else
			{
				// An action whose state was moved away from Start elsewhere is dropped here.
				StopAction();
			}
		}
	}

	#region IDispose Members

	public void Dispose()
	{
		UnListen();
		mAnimator = null;
		mAction = null;
		normalizedTime = 0;
		playedTimes = 0;
		errorFrame = 0;
	}

	#endregion
}
