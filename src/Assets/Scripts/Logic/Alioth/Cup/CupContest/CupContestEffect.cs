/*
 * Shows one pooled effect, fetched by ID through a shared static resource manager that must be
 * assigned before PlayEffect, and attaches it as a child of this object. The load callback checks
 * a destroy flag, so if DestroyEffect was called before the effect arrives, the effect goes
 * straight back to the pool.
 */
using UnityEngine;
using System;
using System.Linq;
using Interface.Base;
using Utils;

class CupContestEffect : MonoBehaviour
{
    static ResourceManager _resourceManager;

    public static ResourceManager resourceManager
    {
        set
        {
            _resourceManager = value;
        }
    }

    int mEffectID = -1;
    GameObject mEffectOb;
    bool mIsDestroy = false;
    Action mCallback;

    public void PlayEffect(int effectID)
    {
        // mEffectID is never reset to -1, so once set, this component only accepts the same ID
        // again.
        if (mEffectID != -1 && mEffectID != effectID)
        {
            Debug.LogError("lzw Dont play different effect on the same cupcontesteffect");
            return;
        }
        else
        {
            DestroyEffect();
            // DestroyEffect has just set the flag, so it is cleared here, and only a later
            // DestroyEffect can cancel this load.
            mIsDestroy = false;
            mEffectID = effectID;
            _resourceManager.GetEffect(mEffectID, (obj) =>
            {
                mEffectOb = obj;
                if (mIsDestroy)
                {
                    DestroyEffect();
                }
                else
                {
                    var path = NGUITools.AddMissingComponent<EffectPlayInfo>(obj);

                    var anims = obj.GetComponentsInChildren<Animator>(true);
                    anims.ToList().ForEach((a) =>
                    {
                        a.applyRootMotion = false;
                    });

                    GameUITools.SetModelLayerRecursively(obj, 8);
                    obj.transform.parent = gameObject.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    obj.SetActive(true);

                    path.state = EffectPlayInfo.EffectPlayState.Stop;
                    path.state = EffectPlayInfo.EffectPlayState.Play;
                }
            });
        }
    }

    public void DestroyEffect()
    {
        // The flag is set even when nothing is held yet, so an effect whose load is still pending
        // is returned as soon as it arrives.
        mIsDestroy = true;
        if (mEffectOb != null && mEffectID != -1)
        {
            _resourceManager.ReturnEffect(mEffectID, mEffectOb);
            mEffectOb = null;
        }
    }
}
