/*
 * Binds a RoleEffect model to a pooled effect object from the ResourceManager. Pause, speed, state
 * and time-limit events on the model are forwarded to the effect's EffectPlayInfo, and Update
 * copies the effect's progress back into the model. When the effect ends by itself, the model
 * state is set to Stop. Effect id changes load the new object asynchronously, and it is swapped in
 * only if its id is still current. mCurrentEffectId is -1 after Dispose and 0 when nothing is
 * loaded.
 */
using UnityEngine;
using Interface.Base;
using Utils;

public class RoleEffectView : BoxItemUnitView<RoleEffect, ISceneRole>
{
    private int mCurrentEffectId;

    private EffectPlayInfo mEffectPlayInfo;
    /// <summary>
    /// Stores the effect's own duration, read on load. It is used when no time limit applies and is
    /// restored before the object is pooled.
    /// </summary>
    private float mDefaultDuration;

    public RoleEffectView(RoleEffect item, ISceneRole sceneRole,ResourceManager loader) : base(item, sceneRole,loader)
	{
	}

    protected override void LoadEntity()
    {
        EffectIdChangeHandler(null);
    }

    protected override void OnPropertyChange()
    {
        base.OnPropertyChange();
        PauseChangeHandler(null);
        SpeedChangeHandler(null);
        StateChangeHandler(null);
        TimeLimitChangeHandler(null);
    }

    protected override void Listen()
    {
        base.Listen();
        mItem.AddEventListener("PauseChange", PauseChangeHandler);
        mItem.AddEventListener("SpeedChange", SpeedChangeHandler);
        mItem.AddEventListener("StateChange", StateChangeHandler);
        mItem.AddEventListener("EffectIdChange", EffectIdChangeHandler);
        mItem.AddEventListener("TimeLimitChange", TimeLimitChangeHandler);
    }

    protected override void UnListen()
    {
        base.UnListen();
        mItem.RemoveEventListener("PauseChange", PauseChangeHandler);
        mItem.RemoveEventListener("SpeedChange", SpeedChangeHandler);
        mItem.RemoveEventListener("StateChange", StateChangeHandler);
        mItem.RemoveEventListener("EffectIdChange", EffectIdChangeHandler);
        mItem.RemoveEventListener("TimeLimitChange", TimeLimitChangeHandler);
    }

    protected override void LocalScaleChangeHandler(IEvent e)
    {
        base.LocalScaleChangeHandler(e);
        if (mEffectPlayInfo != null)
        {
            mEffectPlayInfo.scale = mItem.localScale;
        }
    }

    private void PauseChangeHandler(IEvent e)
    {
        if (mEffectPlayInfo != null)
        {
            mEffectPlayInfo.pause = mItem.pause;
        }
    }

    private void SpeedChangeHandler(IEvent e)
    {
        if (mEffectPlayInfo != null)
        {
            mEffectPlayInfo.speed = mItem.speed;
        }
    }

    private void StateChangeHandler(IEvent e)
    {
        if (mEffectPlayInfo != null)
        {
            switch (mItem.state)
            {
                case RoleEffectState.Start:
                    mEffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
                    break;
                // Any other state leaves the effect unchanged.
                case RoleEffectState.Stop:
                    mEffectPlayInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                    break;
            }
        }
    }

    private void TimeLimitChangeHandler(IEvent e)
    {
        if (mEffectPlayInfo != null)
        {
            // Example: timeLimit 3 plays for 3, while a timeLimit of 0 or below falls back to
            // mDefaultDuration.
            mEffectPlayInfo.duration = mItem.timeLimit <= 0 ? mDefaultDuration : mItem.timeLimit;
        }
    }

    private void EffectIdChangeHandler(IEvent e)
    {
        if (mItem != null)
        {
            int loadEffectId = mItem.effectId;
            // Nothing loads after Dispose (-1), or when the id matches the loaded one. Because the
            // field starts at 0, an effectId of 0 never loads.
            if (mCurrentEffectId != -1 && mCurrentEffectId != loadEffectId)
            {
                mLoader.GetEffect(loadEffectId, (go) =>
                {
                    // The load is asynchronous. If the view was disposed or the id changed in the
                    // meantime, the object goes back to the pool and the handler reruns, which
                    // either loads the newer id or does nothing once disposed.
                    if (mCurrentEffectId == -1 || loadEffectId != mItem.effectId)
                    {
                        mLoader.ReturnEffect(loadEffectId, go);
                        EffectIdChangeHandler(null);
                    }
                    else
                    {
                        // The old effect is returned before its id is replaced, because
                        // RecycleEntity returns it by mCurrentEffectId.
                        RecycleEntity();
                        mCurrentEffectId = loadEffectId;

                        mEntity = go;
                        mEntity.SetActive(true);
                        mEntity.SetActive(false);

                        SceneUtil.SetLayer(mEntity, mSceneRole.layer);

                        mEffectPlayInfo = mEntity.GetComponent<EffectPlayInfo>();
                        mEffectPlayInfo.playOverAction = () => mItem.state = RoleEffectState.Stop;
                        mDefaultDuration = mEffectPlayInfo.duration;

                        OnParentChange();
                    }
                });
            }
        }
    }

    protected override void RecycleEntity()
    {
        if (mCurrentEffectId != 0 && mEntity != null)
        {
            // Restores the default duration so a pooled object does not keep this view's time
            // limit.
            mEffectPlayInfo.duration = mDefaultDuration;
            mEffectPlayInfo = null;
            mEntity.transform.parent = null;
            mLoader.ReturnEffect(mCurrentEffectId, mEntity);
        }
        mCurrentEffectId = 0;
        mEntity = null;
    }

    public override void Update(float deltaTime)
    {
        if (mEffectPlayInfo != null)
        {
            mItem.progress = mEffectPlayInfo.progress;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        // Set after base.Dispose so that -1 is the final value, which makes pending load callbacks
        // return their object.
        mCurrentEffectId = -1;
    }
}
