/*
 * Builds a character from separately loaded part models under one container object and keeps them
 * in step with an avatar info object through its events. Setup stores the container and info,
 * subscribes to the info's events, then requests every part whose id is nonzero. Each part arrives
 * asynchronously from the resource manager, is stored in mParts and parented to the container or
 * to a joint on the body. When the last pending load finishes, the animators are collected and
 * state, layer, scale and brightness are applied again. Dispose unsubscribes and hands every held
 * part back, and mDisposed makes late load callbacks return their objects unused.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Interface.Base;
using Assets.Scripts.Data.Common.Role.Player;
public class AvatarView : IDispose
{
    /// <summary>
    /// Checked by the asynchronous load callback and by the action-end timer callback, which may
    /// both run after Dispose.
    /// </summary>
    private bool mDisposed = false;
    private GameObject mContainer;

    //avatar info
    private IAvatarInfo mInfo;
    /// <summary>
    /// One pack per part type, holding the id it was loaded with and its instance; every removal or
    /// replacement first returns the instance to the resource manager.
    /// </summary>
    private Dictionary<AvatarPartsType, AvatarPartPack> mParts;

    //animator record
    private Animator[] mAnimators;

    /// <summary>
    /// Part types with a load in flight; a type is added again if it is re-requested before its
    /// earlier load returns, and Remove drops one occurrence, so the post-load work runs only when
    /// every request has come back.
    /// </summary>
    private List<AvatarPartsType> mLoadingList;
    /// <summary>
    /// Body comes first because other parts are later parented under body joints, so SetGlobalScale
    /// sees the body's updated scale when it computes theirs.
    /// </summary>
    private static readonly AvatarPartsType[] ScaleSequence = new AvatarPartsType[]{AvatarPartsType.Body,
                                                                                    AvatarPartsType.Head,
                                                                                    AvatarPartsType.Hair,
                                                                                    AvatarPartsType.Jewelry,
                                                                                    AvatarPartsType.Weapon,
                                                                                    AvatarPartsType.Wing};

    /// <summary>
    /// Listen and UnListen call mInfo without a null check, so info must be non-null; subscribing
    /// before SetupParts means later PartsChange events are not missed.
    /// </summary>
    public void Setup(IAvatarInfo info, GameObject container)
    {
        mDisposed = false;
        mContainer = container;
        mParts = new Dictionary<AvatarPartsType, AvatarPartPack>();
        mLoadingList = new List<AvatarPartsType>();
        mInfo = info;
        Listen();
	    SetupParts();
    }

    /// <summary>
    /// we need to load parts from avatar if data is specified in info 
    /// otherwise our delegate will receive Parts_Change event,
    /// </summary>
    private void SetupParts()
    {
        if (mInfo != null)
        {
            foreach (AvatarPartsType t in mInfo.Parts)
            {
                // A part id of zero means no part is worn, so nothing is loaded for it.
                if (mInfo[t] != 0)
                {
                    OnPartsChange(t);
                }
            }
        }
    }
    
    /// <summary>
    /// Must follow Setup, since UnListen dereferences mInfo.
    /// </summary>
    public void Dispose()
    {
        UnListen();
        ClearReference();
        mDisposed = true;
    }

    private void ClearReference()
    {
        mContainer = null;
        if (mLoadingList != null)
        {
            mLoadingList.Clear();
            mLoadingList = null;
        }

        if (mParts != null)
        {
            foreach (var item in mParts)
            {
                // Each instance goes back to the resource manager before its pack is disposed.
                Manager.Instance.resourceManager.ReturnCharactor(item.Value.Id, item.Value.GameObj);
                item.Value.Dispose();
            }
            mParts.Clear();
            mParts = null;
        }
    }

    private void UnListen()
    {
        mInfo.RemoveEventListener("PartsChange", OnPartsChange);
        mInfo.RemoveEventListener("StateChange", OnAnimationStateChange);
        mInfo.RemoveEventListener("NameChange", OnAnimationStateChange);
        mInfo.RemoveEventListener("ColorChange", OnColorChange);
        mInfo.RemoveEventListener("LayerChange", OnLayerChange);
        mInfo.RemoveEventListener("ScaleChange", OnScaleChange);
        mInfo.RemoveEventListener("BrightnessChange", OnBrightnessChange);
        mInfo.RemoveEventListener("AnimationSpeedChange", OnAnimationSpeedChange);
    }

    private void Listen()
    {
        mInfo.AddEventListener("PartsChange", OnPartsChange);
        mInfo.AddEventListener("StateChange", OnAnimationStateChange);
        // NameChange shares the state handler, so renaming the action replays the animators with
        // the new name.
        mInfo.AddEventListener("NameChange", OnAnimationStateChange);
        mInfo.AddEventListener("ColorChange", OnColorChange);
        mInfo.AddEventListener("LayerChange", OnLayerChange);
        mInfo.AddEventListener("ScaleChange", OnScaleChange);
        mInfo.AddEventListener("BrightnessChange", OnBrightnessChange);
        mInfo.AddEventListener("AnimationSpeedChange", OnAnimationSpeedChange);
    }

    private void OnAnimationSpeedChange(IEvent obj)
    {
        ChangeAnimationSpeed();
    }

    private void ChangeAnimationSpeed()
    {
        // Speeds whose magnitude is below 0.001 count as zero: for example 0.0005 sets the state
        // to Stop, while 0.5 or -0.5 set it to Play.
        if (System.Math.Abs(mInfo.AnimationSpeed) < 0.001)
            Stop();
        else
            Play();
    }

    private void OnBrightnessChange(IEvent obj)
    {
        ChangeBrightness();
    }

    private void ChangeBrightness()
    {
        if (mInfo != null)
        {
            foreach (var pair in mParts)
            {
                // Parts still using the lightmap unlit shader are compared by shader name and
                // switched to the ModelUnlit shader, so that _Brightness can then be set through
                // the material info of every loaded part.
                if (pair.Value.Renderer.material.shader.name == ShaderConst.Find("Mobile/Unlit (Supports Lightmap)").name)
                {
                    mInfo.GetMaterialInfo(pair.Key).Shader = ShaderConst.Find("DD/Unlit/ModelUnlit");
                }
                mInfo.GetMaterialInfo(pair.Key).SetProperty<float>("_Brightness", mInfo.Brightness);
            }
        }
    }

    private void OnScaleChange(IEvent obj)
    {
        ChangeScale();
    }

    private void ChangeScale()
    {
        if (mInfo != null)
        {
             foreach (AvatarPartsType t in ScaleSequence)
             {
                 // Parts that are not loaded, or whose object is gone, are skipped; each loaded
                 // part gets its original scale multiplied by the info's ScaleRatio.
                 if (mParts.ContainsKey(t) && mParts[t].GameObj)
                 {
                      SetGlobalScale(mParts[t].GameObj.transform,
                                                   Vector3.Scale(mInfo.ScaleRatio, mParts[t].OriginalScale));
                 } 
             }
        }
    }

    /// <summary>
    /// Turns a desired world scale into a local one by multiplying the local scales of all
    /// ancestors and dividing by the product. Example: ancestors (2,2,2) and (1,0.5,1) give
    /// (2,1,2), so a wanted scale of (1,1,1) becomes localScale (0.5,1,0.5).
    /// </summary>
    private void SetGlobalScale(Transform t,Vector3 s)
    {
        Vector3 ts = Vector3.one;
        Transform parent = t.parent;
        while (parent != null)
        {
            ts = Vector3.Scale(parent.localScale,ts);
            parent = parent.parent;
        }
        ts = new Vector3(s.x / ts.x, s.y / ts.y, s.z / ts.z);
       t.localScale = ts;
    }

    /// <summary>
    /// Reads zero and ignores writes while no container is set, as after Dispose.
    /// </summary>
    public Vector3 avatarRotation
    {
        get
        {
            if (mContainer != null)
            return mContainer.transform.localEulerAngles;

            return Vector3.zero;
        }
        set
        {
            if (mContainer != null)
            mContainer.transform.localEulerAngles = value;
        }
    }

    private void OnLayerChange(IEvent obj)
    {
        ChangeLayer();
    }

    private void ChangeLayer()
    {
        if (mContainer != null && mInfo != null)
        {
            LayerHelper.SetLayer(mContainer, mInfo.Layer);
        }
    }

    private void OnColorChange(IEvent obj)
    {
        ChangeColor((ColorInfo)obj.eventData);
    }


    void ChangeColor(ColorInfo colorInfo)
    {
        // Only colorizable infos for parts that are already loaded are applied; other calls return
        // without effect.
        if (colorInfo != null && colorInfo.Colorize && mParts.ContainsKey(colorInfo.Parts))
        {
            AvatarPartPack p = mParts[colorInfo.Parts];
            Renderer[] rendererList = p.GameObj.GetComponentsInChildren<Renderer>(true);
            if (rendererList != null)
            {
                // Picks the first renderer that is a direct child of the part root and tints its
                // material; renderers on the root itself or deeper in the tree are not tinted.
                Renderer rd = System.Array.Find(rendererList, (r) =>
                {
                    return r.transform.parent == p.GameObj.transform;
                });

                if (rd != null && rd.material != null)
                {
                    rd.material.SetColor("_TintColor1", colorInfo.Color);
                }
            }
            else
            {
               DebugUtil.LogError(string.Format("lost mat on model :{0}",p.GameObj.name));
            }
        }
    }

    private void OnAnimationStateChange(IEvent obj)
    {
        // mAnimators stays null until the first full load finishes or a part is removed, so
        // earlier state changes are ignored.
        if (mAnimators != null)
        {
            if (mInfo.ActionState == ActionState.Play)
            {
                foreach (Animator a in mAnimators)
                {
                    // Speed is set before the cross-fade; a zero transition time on layer 0
                    // switches to the named state immediately.
                    a.speed = mInfo.AnimationSpeed;
                    try
                    {
                        a.CrossFade(mInfo.ActionName, 0, 0);
                    }
                    catch
                    {
                        DebugUtil.LogError("AvatarView CrossFade Error, name " + mInfo.ActionName);
                    }
                }

                System.Action<float, float> OnActionStateEnd = null;
                if (mAnimators.Length > 0)
                {
                    // The action length is read from an animator float parameter named after the
                    // action, and OnActionStateEnd is scheduled through Timer after that time.
                    float duration = mAnimators[0].GetFloat(mInfo.ActionName);
                    OnActionStateEnd = (t1, t2) =>
                    {
                        // loop starts true so the state is left alone unless the first animator
                        // has run past its end (normalizedTime >= 1) in a non-looping state; only
                        // then is the info's state set to Stop. After Dispose the check is
                        // skipped.
                        bool loop = true;
                        if (!mDisposed && mAnimators.Length > 0)
                        {
                            if (mAnimators[0].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                                loop = mAnimators[0].GetCurrentAnimatorStateInfo(0).loop;
                        }

                        if (loop == false)
                        {
                            mInfo.ActionState = ActionState.Stop;
                        }
                    };
                    Timer.Add(duration, OnActionStateEnd, 1);
                }
            }
            else if (mInfo.ActionState == ActionState.Stop)
            {
                // Stop freezes the animators by setting their speed to zero instead of changing
                // the playing state.
                foreach (Animator a in mAnimators)
                {
                    a.speed = 0;
                }
            }
        }
    }
    /// <summary>
    /// Returns and forgets the part, then collects the container's animators again; callers check
    /// that mContainer is set.
    /// </summary>
    void RemoveOldParts(AvatarPartsType p)
    {
        if (mParts.ContainsKey(p))
        {
             Manager.Instance.resourceManager.ReturnCharactor(mParts[p].Id, mParts[p].GameObj);
            mParts[p].Dispose();
            mParts.Remove(p);

            mAnimators = mContainer.GetComponentsInChildren<Animator>(true);
        }
    }

    private void OnPartsChange(AvatarPartsType p)
    {
        if (mInfo != null && mContainer!=null)
        {
            // A zero id here removes the part instead of loading one.
            if (mInfo[p] == 0)
            {
                RemoveOldParts(p);
            }
            else
            {

                //start to load new part
                mLoadingList.Add(p);
                mInfo.LoadState = AvatarLoadState.Load;
                // The requested id is kept so the callback can tell whether the info has moved to
                // another id meanwhile.
                int partsId = mInfo[p];
                Manager.Instance.resourceManager.GetCharactor(mInfo[p], (g) =>
                {
                    // Stale result: the loaded object is returned. Example: 101 is requested, then
                    // the id changes to 102 and raises PartsChange, so p is in the list twice;
                    // when 101 arrives one entry is removed, the count is 1 and 102 loads
                    // normally. If no new request is pending, the count is 0 and the part is
                    // requested again for the current id.
                    if (!mDisposed && mInfo[p] != partsId)
                    {
                        mLoadingList.Remove(p);
                        Manager.Instance.resourceManager.ReturnCharactor(partsId, g);
                        if (mLoadingList.Count == 0)
                            OnPartsChange(p);
                    }
                    else if (!mDisposed)
                    {
                        mLoadingList.Remove(p);
                        // Replacing an existing part hands its old instance back before the pack
                        // is overwritten.
                        if (mParts.ContainsKey(p))
                        {
                            Manager.Instance.resourceManager.ReturnCharactor(mParts[p].Id, mParts[p].GameObj);
                            mParts[p].Dispose();
                            mParts[p] = new AvatarPartPack(p, partsId, g, mInfo);
                        }
                        else
                        {
                            mParts.Add(p, new AvatarPartPack(p, partsId, g, mInfo));
                        }

                        //default social parenting
                        g.transform.parent = mContainer.transform;
                        // A new body resets its rotation, shares its controller with the head and
                        // then reattaches every part to its joints, because parts that were
                        // attached before hung on the old body. A head sits at the container
                        // origin and only takes over the body's controller.
                        if (p == AvatarPartsType.Body)
                        {
                            g.transform.localEulerAngles = Vector3.zero;
                            RetargetHead();
                            LinkJoint(p);
                        }
                        else if (p == AvatarPartsType.Head)
                        {
                            g.transform.localPosition = Vector3.zero;
                            g.transform.localEulerAngles = Vector3.zero;
                            RetargetHead();
                        }
                        else
                        {
                            LinkJoint(p);
                        }

                        // The final setup waits for the last pending load, so a model made of
                        // several parts is shown and animated only once it is complete.
                        if (mLoadingList.Count == 0)
                        {
                            foreach (var pair in mParts)
                            {
                                if (!pair.Value.GameObj.activeSelf) pair.Value.GameObj.SetActive(true);
                            }

                            //refresh animator display

                            if (mContainer != null && mContainer.activeSelf)
                            {
                                // Switching the active container off and on re-enables everything
                                // under it, which re-initializes the animators on the new
                                // hierarchy before they are collected.
                                mContainer.SetActive(false);
                                mContainer.SetActive(true);
                            }

                            mAnimators = mContainer.GetComponentsInChildren<Animator>(true);

                            // The event argument is not read by the handler, so null is passed to
                            // replay the current action on the fresh animators.
                            OnAnimationStateChange(null);

                            mInfo.LoadState = AvatarLoadState.Finish;

                            ChangeLayer();

                            ChangeScale();

                            ChangeBrightness();
                        }

                        // Color is applied to this part right away, even while other parts are
                        // still loading.
                        ChangeColor(mInfo.GetColorInfo(p));

                        //for some reason we cant match body id,blended with head, reset it now

                        if (mInfo[p] == 0)
                        {
                            // If the id turned to zero while the load ran, the part just stored is
                            // removed again.
                            RemoveOldParts(p);
                        }
                    }
                    else
                    {
                        // After Dispose the loaded object is handed straight back to the resource
                        // manager.
                        Manager.Instance.resourceManager.ReturnCharactor(partsId, g);
                    }
                });
            }
        }
    }

    /// <summary>
    /// The event overload takes the part type from eventData; a null event is ignored.
    /// </summary>
    private void OnPartsChange(IEvent obj)
    {
        if (obj != null)
        {
            OnPartsChange((AvatarPartsType)obj.eventData);
        }
    }

    /// <summary>
    /// Nothing is attached until a body instance exists; a new body reattaches every part type
    /// listed in the info, while any other part attaches only itself.
    /// </summary>
    private void LinkJoint(AvatarPartsType jointType)
    {
        if (mParts.ContainsKey(AvatarPartsType.Body) &&
            mParts[AvatarPartsType.Body].GameObj!=null)
        {
            if (jointType == AvatarPartsType.Body)
            {
                foreach(var p in mInfo.Parts)
                {
                    AttachPartsToBody(p);
                }
            }
            else
            {
                AttachPartsToBody(jointType);
            }
        }
    }

    /// <summary>
    /// The joint name comes from the template of the part's current id; parts other than body and
    /// head are moved under that named child of the body, then centered on it.
    /// </summary>
    private void AttachPartsToBody(AvatarPartsType p)
    {
        //place this item depends on the joint info
        AvatarTemplate avatarTemp = TemplateManager.inst.GetTemplate<AvatarTemplate>(mInfo[p]);

        if (mParts.ContainsKey(p))
        {
            mParts[p].GameObj.transform.localPosition = Vector3.zero;

            if (avatarTemp != null)
            {
                if (mParts[p].GameObj == null)
                {
                    Debug.LogError((AvatarPartsType)(mParts[p].Id + (int)mParts[p].PartsType));
                }
                else
                {
                    if (p != AvatarPartsType.Body && p != AvatarPartsType.Head)
                    {
                        mParts[p].GameObj.transform.parent = mParts[AvatarPartsType.Body].GameObj.transform.FindChild(avatarTemp.joint);
                    }

                    mParts[p].GameObj.transform.localPosition = Vector3.zero;

                    // The parent is null when the body has no child with the joint name, which is
                    // logged instead of resetting rotation.
                    if (mParts[p].GameObj.transform.parent != null)
                    {
                        mParts[p].GameObj.transform.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        Debug.LogError(string.Format("body: {0} joint not found:{1}  avatar config:{2}",
                            mParts[AvatarPartsType.Body].GameObj.name,
                             avatarTemp.joint,
                             mParts[p].Id));
                    }
                }
            }
            else
            {
                if (p != AvatarPartsType.Body && p != AvatarPartsType.Head)
                {
                    Debug.LogError("avatar config not found!  id:" + mParts[p].Id);
                }
            }
        }
    }

    /// <summary>
    /// reassign animator to head;
    /// </summary>
    private void RetargetHead()
    {
        // Gives the head the body's controller so both are driven by the same animator controller;
        // this needs both parts loaded and both carrying an Animator.
        if (mParts.ContainsKey(AvatarPartsType.Body) &&
            mParts.ContainsKey(AvatarPartsType.Head))
        {
            Animator body =
                mParts[AvatarPartsType.Body].GameObj.GetComponent<Animator>();
            Animator head =
                mParts[AvatarPartsType.Head].GameObj.GetComponent<Animator>();
            if (body != null && head != null)
            {
                head.runtimeAnimatorController = body.runtimeAnimatorController;
            }
        }
    }

    /// <summary>
    /// Changes only the info's state; this class updates the animators in OnAnimationStateChange,
    /// which listens to StateChange.
    /// </summary>
    public void Play()
    {
        if (mInfo != null)
        {
            mInfo.ActionState = ActionState.Play;
        }
    }

    public void Play(string actionType)
    {
        if (mInfo != null)
        {
            // The name is set before Play so the state change plays the new action.
            mInfo.ActionName = actionType;
            Play();
        }
    }

    public void Stop()
    {
        if (mInfo != null)
        {
            mInfo.ActionState = ActionState.Stop;
        }
    }

    /// <summary>
    /// reset material to origin view
    /// </summary>
    public void ResetAllMaterialView()
    {
        // Each part's material is reset first and its stored tint applied again afterwards, so the
        // reset does not drop the colorization.
        foreach (var temp in mParts)
        {
            temp.Value.ResetMaterial();
            ChangeColor(mInfo.GetColorInfo(temp.Key));
        }
    }

    public void ResetMaterialView(AvatarPartsType p)
    {
        if (mParts.ContainsKey(p))
        {
            mParts[p].ResetMaterial();
            ChangeColor(mInfo.GetColorInfo(p));
        }
    }

    /// <summary>
    /// Read from the info, so it reflects names set elsewhere too, not only through Play.
    /// </summary>
    public string ActionName
    {
        get
        {
            return mInfo.ActionName;
        }
    }
}
