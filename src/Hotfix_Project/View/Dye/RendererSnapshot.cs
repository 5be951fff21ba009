/*
 * Holds a renderer together with a Snapshot of its material. Dispose restores the snapshot's
 * Origin onto the renderer, clears the snapshot and nulls both fields, so the object cannot be
 * used afterwards.
 */
using UnityEngine;

public class RendererSnapshot
{
    private Renderer mRenderer;
    private Snapshot<Material> mSnapshot;

    public RendererSnapshot(Renderer r)
    {
        mRenderer = r;
        mSnapshot = new Snapshot<Material>(r.material);
    }

    public Renderer Renderer
    {
        get 
        {
            return mRenderer;
        }
    }
    public Snapshot<Material> Snapshot
    {
        get 
        {
            return mSnapshot;
        }
    }

    public void Dispose()
    {
        mRenderer.material = mSnapshot.Origin;
        mSnapshot.Clear();
        mSnapshot = null;
        mRenderer = null;
    }
}
