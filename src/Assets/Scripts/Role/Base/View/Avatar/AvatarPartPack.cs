/*
 * Wraps one avatar part's game object: it records the part's world scale at construction and binds
 * a MaterialView to the renderer directly under the part root. ResetMaterial later reverts that
 * material, and Dispose releases it.
 */
using UnityEngine;
using System;

public class AvatarPartPack
{
    public int Id;
    public GameObject GameObj;
    public AvatarPartsType PartsType;
    private Vector3 mOriginalScale;
    private Renderer mRenderer;
    private MaterialView mMaterialView;
    public AvatarPartPack(AvatarPartsType t, int id, GameObject g, IAvatarInfo avatarInfo)
    {
        PartsType = t;
        Id = id;
        GameObj = g;
        mOriginalScale = g.transform.lossyScale;
        // Inactive children are searched too, and only a renderer whose parent is the root itself
        // can match, so deeper renderers are skipped. With no match, no material view is created.
        mRenderer = Array.Find(g.GetComponentsInChildren<Renderer>(true), (r) =>
        {
            return r.transform.parent == GameObj.transform;
        });

        if (mRenderer != null)
        {
            mMaterialView = new MaterialView();
            mMaterialView.Setup(avatarInfo.GetMaterialInfo(t));
            mMaterialView.Bind(mRenderer);
        }
        else
        {
            DebugUtil.LogError(("no renderer found on model:") + id);
        }
    }

    public void ResetMaterial()
    {
        if (mMaterialView != null && mRenderer != null)
        {
            mMaterialView.RevertToOrigin(mRenderer);
        }
        else
        {
            DebugUtil.Log("ResetMaterial failed");
        }
    }

    public Vector3 OriginalScale
    {
        get
        {
            return mOriginalScale;
        }
    }

    public Renderer Renderer
    {
        get
        {
            return mRenderer;
        }
    }

    public void Dispose()
    {
        if (mMaterialView != null)
        {
            // The view is unbound from the renderer before it is disposed.
            mMaterialView.Unbind(mRenderer);
            mMaterialView.Dispose();
        }
        mMaterialView = null;
        mRenderer = null;
        GameObj = null;
    }
}
