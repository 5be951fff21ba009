// Stands in for NGUI's layout and scrolling: UIGrid, UITable, UIScrollView, UIDragScrollView, UIDragObject, UICenterOnChild.
using System.Collections.Generic;
using UnityEngine;

/// Lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line).
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
        else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
        else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
        return list;
    }

    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            float depth = pos.z;
            if (arrangement == Arrangement.CellSnap)
            {
                if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
                if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
            }
            else
            {
                pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                    : new Vector3(cellWidth * y, -cellHeight * x, depth);
            }
            t.localPosition = pos;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft && arrangement != Arrangement.CellSnap)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }
            foreach (Transform t in list) t.localPosition -= new Vector3(fx, fy, 0f);
        }
        if (onReposition != null) onReposition();
    }
}

/// Lays its children out by their widget bounds, top to bottom (columns to a row when columns > 0).
public class UITable : UIWidgetContainer
{
    public enum Direction { Down }

    public int columns;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Always sorted by name here; NGUI's table keeps child order unless a sorting is chosen.
        list.Sort(UIGrid.SortByName);
        Bounds[] bounds = new Bounds[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
        }
        float xOffset = 0f, yOffset = 0f, rowHeight = 0f;
        for (int i = 0, col = 0; i < list.Count; i++)
        {
            Bounds b = bounds[i];
            Vector3 pos = list[i].localPosition;
            pos.x = xOffset + padding.x - b.min.x;
            pos.y = direction == Direction.Down ? -yOffset - padding.y - b.max.y : yOffset + padding.y - b.min.y;
            list[i].localPosition = pos;
            xOffset += b.size.x + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, b.size.y + padding.y * 2f);
            // With columns 0 each child starts a new row, one column; in NGUI 0 means unlimited
            // columns in one row. NGUI also aligns columns to their widest cell, while this just
            // adds each child's width.
            if (columns <= 0 || ++col >= columns)
            {
                col = 0;
                xOffset = 0f;
                yOffset += rowHeight;
                rowHeight = 0f;
            }
        }
    }
}

/// Moves its content (this object) under its panel's clip region, moving the clip offset the other way.
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public static List<UIScrollView> list = new List<UIScrollView>();

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;

    UIPanel mPanel;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    void Awake()
    {
        if (panel != null && panel.clipping == UIPanel.Clipping.None) panel.clipping = UIPanel.Clipping.ConstrainButDontClip;
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars();
    }

    /// Scrolls so that the given fraction of the content shows (0,0: top left; 1,1: bottom right).
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        Vector3 move = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
        if (move != Vector3.zero) MoveRelative(move);
        else if (updateScrollbars) UpdateScrollbars();
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }

    public void UpdateScrollbars()
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (horizontalScrollBar != null && b.size.x > clip.z)
            horizontalScrollBar.value = Mathf.Clamp01((clip.x - clip.z * 0.5f - b.min.x) / (b.size.x - clip.z));
        if (verticalScrollBar != null && b.size.y > clip.w)
            verticalScrollBar.value = Mathf.Clamp01((b.max.y - clip.y - clip.w * 0.5f) / (b.size.y - clip.w));
    }

    /// A drag on the content: moves it along the allowed axes.
    public void Drag(Vector2 delta)
    {
        // Moves by the delta at once; NGUI's scroll view drags with momentum and springs back
        // within the panel when restrictWithinPanel is set, a field this stub never reads.
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnDrag(Vector2 delta)
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (scrollView != null && enabled) scrollView.Drag(delta);
    }
}

public class UIDragObject : MonoBehaviour
{
    public Transform target;

    void OnDrag(Vector2 delta)
    {
        // The screen delta goes straight into localPosition; NGUI projects the drag onto a plane
        // through the target in world space and scales it by its drag movement.
        if (enabled && target != null) target.localPosition += (Vector3)delta;
    }
}

/// Centers the scroll view on one of this object's children.
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    GameObject mCenteredObject;

    public void CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null || target == null) return;
        Vector3[] corners = sv.panel.worldCorners;
        Vector3 center = (corners[2] + corners[0]) * 0.5f;
        Transform panelTrans = sv.transform;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(center);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        // Jumps at once; NGUI springs the panel there using springStrength, which this stub never
        // reads.
        sv.MoveRelative(-offset);
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}
