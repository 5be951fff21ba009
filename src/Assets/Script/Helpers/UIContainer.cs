/*
 * Wraps a UI GameObject with helpers for reaching its children. Indexed widgets come from a
 * WidgetMgr component on the same object. Named children are looked up through GameUITools, using
 * a path built from this object's ancestors up to the UI root. The range lookups turn a prefix and
 * an inclusive index range into names and return results in the same order. Teardown clears fields
 * through RecycleUtil before the base Dispose, and OnDestroy runs it only while playing and not
 * quitting.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class UIContainer : BaseView
{
    public object data;

    /// <summary>
    /// 隐藏/显示自身
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive(bool isActive)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(isActive);
        }
    }

    #region 从Widget中取出组件，每个窗口都有唯一一个挂有Widgetmgr的对象

    private WidgetMgr _widgetMgr;
    /// <summary>
    /// Lazily cached. If no WidgetMgr is attached, this returns null and GetComponent is tried
    /// again on every access.
    /// </summary>
    private WidgetMgr widgetMgr
    {
        get
        {
            if (null == _widgetMgr) _widgetMgr = gameObject.GetComponent<WidgetMgr>();
            return _widgetMgr;
        }
    }

    public GameObject GetWidgetObject(int index)
    {
        if (null != widgetMgr)
        {
            // The index goes straight into widgets with no bounds check here.
            Transform widget = widgetMgr.widgets[index];
            if (null != widget)
            {
                return widget.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when there is no WidgetMgr or the slot is empty. Otherwise it adds T if the
    /// widget lacks it, so a non-null result always carries the component.
    /// </summary>
    public T GetWidget<T>(int index) where T : Component
    {
        GameObject widget = GetWidgetObject(index);
        if (null != widget)
        {
            T component = widget.GetComponent<T>();
            if (null == component)
                component = widget.AddComponent<T>();
            return component;
        }
        else
            return null;
    }

    #endregion

    #region 名称定位

    private string mFullName;
    /// <summary>
    /// Walks up parents, prepending each name and a slash, then strips "(Clone)". Example: "Item"
    /// under "Panel(Clone)" under the root gives "Item/", then "Panel(Clone)/Item/", then
    /// "Panel/Item/". If the walk reaches a null parent before the root, the result is "", and
    /// because an empty value is not cached, it is rebuilt on every access.
    /// </summary>
    public string fullName
    {
        get
        {
            if (string.IsNullOrEmpty(mFullName))
            {
                mFullName = "";
                Transform root = GameUITools.uiRoot.gameObject.transform;
                Transform t = this.gameObject.transform;
                while (t != root)
                {
                    mFullName = t.name + "/" + mFullName;
                    t = t.parent;
                    if (t == null)
                    {
                        mFullName = "";
                        break;
                    }
                }
                mFullName = mFullName.Replace("(Clone)", "");
            }
            return mFullName;
        }
    }

    /// <summary>
    /// The lookup is scoped by fullName, so a container outside the UI root passes an empty path.
    /// </summary>
    public GameObject Find(string name)
    {
        return GameUITools.FindByName(gameObject, fullName, name);
    }

    public void RebuildNameMap()
    {
        GameUITools.RebuildNameMap(gameObject, fullName);
    }

    public T Find<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        if (go != null)
        {
            // NGUI's AddMissingComponent returns the existing T or adds one, so a found object
            // always yields a component.
            T t = NGUITools.AddMissingComponent<T>(go);
            return t;
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Adds one entry per name in argument order, including null for misses, so indices line up
    /// with the names passed in.
    /// </summary>
    public List<GameObject> Find(params string[] names)
    {
        List<GameObject> gos = new List<GameObject>();
        foreach (var name in names)
        {
            gos.Add(Find(name));
        }
        return gos;
    }
    public List<T> Find<T>(params string[] names) where T : Component
    {
        List<T> comps = new List<T>();
        foreach (var name in names)
        {
            comps.Add(Find<T>(name));
        }
        return comps;
    }

    /// <summary>
    /// The range is inclusive: ("Btn", 1, 3) looks up "Btn1", "Btn2" and "Btn3". If begin &gt; end,
    /// the result is an empty list.
    /// </summary>
    public List<GameObject> Find(string name, int begin, int end)
    {
        List<string> gos = new List<string>();
        for (var i = begin; i <= end; i++)
        {
            gos.Add(name + i);
        }
        return Find(gos.ToArray());
    }

    public List<T> Find<T>(string name, int begin, int end) where T : Component
    {
        List<string> gos = new List<string>();
        for (var i = begin; i <= end; i++)
        {
            gos.Add(name + i);
        }
        return Find<T>(gos.ToArray());
    }

    #endregion

    public void AddChild(GameObject go)
    {
        GameUITools.ToTop(gameObject, go, true);
        GameUITools.AddChild(gameObject, go);
    }

    #region 接管原有找子节点方法

    public GameObject FindChild(string name)
    {
        return GameUITools.FindChild(gameObject, name);
    }

    public T FindChild<T>(string name) where T : Component
    {
        return GameUITools.FindChild<T>(gameObject, name);
    }
    #endregion

    protected void ClearFields()
    {
        RecycleUtil.ClearFields(this);
    }

    /// <summary>
    /// RecycleUtil clears this container's fields before the base Dispose runs.
    /// </summary>
    public override void Dispose()
    {
        ClearFields();
        base.Dispose();
    }

    /// <summary>
    /// Set by OnApplicationQuit, which Unity sends before objects are destroyed at shutdown, so
    /// OnDestroy then skips Dispose.
    /// </summary>
    private bool isQuit = false;
    void OnDestroy()
    {
        // Also skips Dispose outside play mode, for example when objects are destroyed in the
        // editor.
        if (Application.isPlaying && !isQuit)
        {
            Dispose();
        }
    }

    void OnApplicationQuit()
    {
        isQuit = true;
    }
}
