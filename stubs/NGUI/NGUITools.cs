// Stands in for NGUI's NGUITools, NGUIMath, RealTime and BetterList.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null) go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    /// One more than the highest widget depth under the object.
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
        }
        // The collider is sized from the object's own widget only; NGUI also sizes it from the
        // bounds of the child widgets when the object has no widget.
        UpdateWidgetCollider(go);
        return box;
    }

    /// Sizes the object's BoxCollider to its widget.
    public static void UpdateWidgetCollider(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        // An object without a UIWidget keeps its collider as it is here, unlike NGUI, which fits
        // the collider to the widgets under it.
        if (box == null || w == null) return;
        Vector3[] c = w.localCorners;
        box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, 0f);
        box.size = new Vector3(c[2].x - c[0].x, c[2].y - c[0].y, 0f);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        if (state) go.SetActive(true);
        else go.SetActive(false);
    }
}

public static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// Bounds of the active widgets under content, in relativeTo's local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 v = relativeTo.InverseTransformPoint(corner);
                if (!any)
                {
                    b = new Bounds(v, Vector3.zero);
                    any = true;
                }
                else b.Encapsulate(v);
            }
        }
        return b;
    }

    /// Moves a rect by whole pixels, anchored sides along with it.
    public static void MoveRect(UIRect rect, float x, float y)
    {
        int ix = Mathf.FloorToInt(x + 0.5f);
        int iy = Mathf.FloorToInt(y + 0.5f);
        rect.cachedTransform.localPosition += new Vector3(ix, iy, 0f);
        if (rect.leftAnchor.target) { rect.leftAnchor.absolute += ix; }
        if (rect.rightAnchor.target) { rect.rightAnchor.absolute += ix; }
        if (rect.bottomAnchor.target) { rect.bottomAnchor.absolute += iy; }
        // The anchors' absolute offsets are shifted, but the anchors are not updated afterwards,
        // unlike NGUI, whose MoveRect then calls UpdateAnchors.
        if (rect.topAnchor.target) { rect.topAnchor.absolute += iy; }
    }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// NGUI's list: a List<T> with NGUI's names (size, buffer access through the indexer).
public class BetterList<T> : IEnumerable<T>
{
    readonly List<T> mList = new List<T>();

    /// <summary>
    /// Size is a read-only property over a List here; NGUI's BetterList has public size and buffer
    /// fields, and code there can read the array directly.
    /// </summary>
    public int size { get { return mList.Count; } }

    public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }

    public void Add(T item) { mList.Add(item); }
    public bool Contains(T item) { return mList.Contains(item); }
    public bool Remove(T item) { return mList.Remove(item); }

    public IEnumerator<T> GetEnumerator() { return mList.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
}
