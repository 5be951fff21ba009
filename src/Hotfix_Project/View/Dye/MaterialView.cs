/*
 * Keeps Unity renderers in step with a MaterialInfo. Setup subscribes to its PropertyChange and
 * ShaderChange events and must come before Bind, which creates the renderer list's entries. Bind
 * snapshots a renderer and applies the current shader and every property to it. Each later event
 * pushes the change to all bound snapshots' current materials. RevertToOrigin copies values from a
 * renderer's original material back into the MaterialInfo.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;

public class MaterialView
{
    private MaterialInfo mInfo;
    private List<RendererSnapshot> mRenderers;

    public void Setup(MaterialInfo info)
    {
        if (mRenderers == null)
        {
            mRenderers = new List<RendererSnapshot>();
        }
        else
        {
            DebugUtil.LogError("already Setup");
        }

        mInfo = info;
        Listen();
    }

    public void Dispose()
    {
        UnListen();
        mRenderers.ForEach(r => r.Dispose());
        mRenderers.Clear();
    }

    public void Bind(Renderer r)
    {
        // Renderers are matched by reference, so binding the same renderer twice adds no second
        // snapshot.
        if (!mRenderers.Exists((e) => e.Renderer == r))
        {
            var ss = new RendererSnapshot(r);
            mRenderers.Add(ss);
            SetShader(ss);
            // Properties go on after SetShader, so they reach any material copy it swapped in.
            SetProperties(ss.Snapshot.Current);
        }
    }

    public void Unbind(Renderer m)
    {
        var mss = mRenderers.Find(r => r.Renderer == m);
        mss.Dispose();
        mRenderers.Remove(mss);
    }

    public void RevertToOrigin(Renderer m)
    {
        var ss = mRenderers.Find(r => r.Renderer == m);

        if (ss != null)
        {
            var originMat = ss.Snapshot.Origin;
            mInfo.Shader = originMat.shader;

            // Only keys the MaterialInfo already holds are restored, and only float or Color
            // values; a key missing from the original material keeps its value.
            foreach (var pair in mInfo.GetProperties())
            {
                if (originMat.HasProperty(pair.Key))
                {
                    if (pair.Value is float)
                    {
                        mInfo.SetProperty(pair.Key, originMat.GetFloat(pair.Key));
                    }
                    else if (pair.Value is Color)
                    {
                        mInfo.SetProperty(pair.Key, originMat.GetColor(pair.Key));
                    }
                }
            }
        }
    }

    private void SetShader(RendererSnapshot r)
    {
        // A null shader leaves each renderer's own shader alone.
        if (mInfo.Shader != null)
        {
            if (r.Snapshot.Current.shader != mInfo.Shader)
            {
                // The current material is copied with the new shader, made Current and assigned,
                // so later property writes reach what the renderer shows.
                r.Snapshot.Current = new Material(r.Snapshot.Current) { shader = mInfo.Shader };
                r.Renderer.material = r.Snapshot.Current;
            }
        }
    }

    private void UnListen()
    {
        mInfo.RemoveEventListener("PropertyChange", OnPropertyChange);
        mInfo.RemoveEventListener("ShaderChange", OnShaderInfoChange);
    }

    private void Listen()
    {
        mInfo.AddEventListener("PropertyChange", OnPropertyChange);
        mInfo.AddEventListener("ShaderChange", OnShaderInfoChange);
    }

    private void OnShaderInfoChange(IEvent obj)
    {
        mRenderers.ForEach(SetShader);
    }

    private void OnPropertyChange(IEvent obj)
    {
        // The event data is the property name; the value is read back from mInfo.
        var pair = new KeyValuePair<string, object>((string)obj.eventData, mInfo.GetProperty((string)obj.eventData));

        foreach (var r in mRenderers)
        {
            SetProperty(r.Snapshot.Current, pair);
        }
    }

    public void SetProperty(Material m, KeyValuePair<string, object> pair)
    {
        // Values that are neither float nor Color are ignored.
        if (pair.Value is float)
        {
            m.SetFloat(pair.Key, (float)pair.Value);
        }
        else if (pair.Value is Color)
        {
            m.SetColor(pair.Key, (Color)pair.Value);
        }
    }

    public void SetProperties(Material m)
    {
        if (m != null)
        {
            foreach (var pair in mInfo.GetProperties())
            {
                SetProperty(m, pair);
            }
        }
    }
}
