// Stands in for NGUI's UIPanel, UIRoot, UIDrawCall and UIAnchor (with the studio's static UIPanel.forceStatic).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, ConstrainButDontClip = 3 }

    public delegate void OnClippingMoved(UIPanel panel);

    public static List<UIPanel> list = new List<UIPanel>();

    /// The studio's switch: while set, panels don't rebuild (used while a popup animates).
    public static bool forceStatic;

    public OnClippingMoved onClipMove;
    public Clipping clipping = Clipping.None;
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public int depth
    {
        get { return mDepth; }
        set
        {
            mDepth = value;
            list.Sort(CompareFunc);
        }
    }

    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// The clip region moved by the clip offset (x, y centre; z, w size); a panel that doesn't clip sees the whole UI.
    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping != Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float h = root != null ? root.activeHeight : Screen.height;
            return new Vector4(0f, 0f, h * Screen.width / Screen.height, h);
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
            Transform t = cachedTransform;
            return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }

    public override void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }

    public static int CompareFunc(UIPanel a, UIPanel b)
    {
        if (a == b) return 0;
        if (a.mDepth < b.mDepth) return -1;
        if (a.mDepth > b.mDepth) return 1;
        return a.GetInstanceID() < b.GetInstanceID() ? -1 : 1;
    }

    /// Nothing is drawn by the stand-in, so there are no draw calls to rebuild.
    public void SetDirty() { }

    public void RebuildAllDrawCalls() { }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
        list.Sort(CompareFunc);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    /// The virtual screen height the UI is laid out for.
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            return manualHeight;
        }
    }

    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }

    /// Scales the UI so that activeHeight pixels fill the screen height of a camera with orthographic size 1.
    void Update()
    {
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}

/// NGUI's draw call: the stand-in draws nothing, so there are none to release.
public class UIDrawCall : MonoBehaviour
{
    public static void ReleaseInactive() { }
}

/// Keeps its object at a side or centre of a container widget (or of the screen).
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public GameObject container;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    void Update()
    {
        if (container == null) return;
        UIRect rect = container.GetComponent<UIRect>();
        Vector3[] c = rect != null ? rect.worldCorners : null;
        Vector3 p;
        if (c == null)
        {
            p = container.transform.position;
        }
        else
        {
            float fx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
                : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f;
            float fy = side == Side.BottomLeft || side == Side.BottomRight || side == Side.Bottom ? 0f
                : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
            fx += relativeOffset.x;
            fy += relativeOffset.y;
            p = new Vector3(Mathf.Lerp(c[0].x, c[2].x, fx), Mathf.Lerp(c[0].y, c[2].y, fy), transform.position.z);
        }
        transform.position = p;
        if (pixelOffset != Vector2.zero) transform.localPosition += (Vector3)pixelOffset;
        if (runOnlyOnce) enabled = false;
    }
}
