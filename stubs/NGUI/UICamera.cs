// Stands in for NGUI's UICamera (event state and delivery), UIEventListener and EventDelegate.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// Sends the UI events (OnPress, OnClick, OnDrag, OnSelect ...) to objects, as NGUI does through SendMessage.
/// A host puts fingers on the screen through Input.SetTouches (and names the control a finger lands on with touchTarget).
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Controller = 2 }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public bool dragStarted;
        internal GameObject clickObject;   // the last click, for the double-click rule
        internal float clickTime;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static int currentTouchID = -1;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    static GameObject mSelected;

    /// The selected object (an input being typed into); changing it sends OnSelect to both.
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject before = mSelected;
            mSelected = value;
            if (before != null) Notify(before, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    Camera mCam;

    public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    /// The camera that sends the UI events: the first UICamera's.
    public static Camera currentCamera { get { return mainCamera; } }

    public static Camera mainCamera { get { return list.Count > 0 ? list[0].cachedCamera : null; } }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches[id] = touch;
        }
        return touch;
    }

    public static bool IsPressed(GameObject go)
    {
        if (go == null) return false;
        foreach (MouseOrTouch t in mTouches.Values) if (t.pressed == go) return true;
        return false;
    }

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && hoveredObject == go;
    }

    /// Raycasts from the UI camera through a screen position; the topmost hit (by panel, then widget depth) goes to lastHit.
    public static bool Raycast(Vector3 inPos)
    {
        Camera cam = mainCamera;
        if (cam == null) return false;
        RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(inPos));
        int bestDepth = int.MinValue;
        bool found = false;
        foreach (RaycastHit hit in hits)
        {
            GameObject go = hit.collider.gameObject;
            UIWidget w = go.GetComponent<UIWidget>();
            UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
            int depth = (panel != null ? panel.depth * 1000 : 0) + (w != null ? w.depth : 0);
            if (!found || depth > bestDepth)
            {
                lastHit = hit;
                bestDepth = depth;
                found = true;
            }
        }
        return found;
    }

    /// Turns the fingers (Input touches) into UI events, as NGUI does on a phone: press on what the finger lands on,
    /// drag while it moves, release, then click (and double-click, the second click within 0.35 s) if it never dragged.
    void Update()
    {
        if (list.Count == 0 || list[0] != this) return;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch input = Input.GetTouch(i);
            MouseOrTouch t = GetTouch(i);
            currentTouchID = i;
            t.delta = input.phase == TouchPhase.Began ? Vector2.zero : input.position - t.pos;
            t.pos = input.position;
            if (input.phase == TouchPhase.Began)
            {
                GameObject go = touchTarget != null ? touchTarget : Raycast(t.pos) ? lastHit.collider.gameObject : null;
                touchTarget = null;
                t.pressed = t.current = hoveredObject = go;
                t.dragStarted = false;
                Notify(go, "OnPress", true);
                selectedObject = go;
            }
            else if (t.pressed != null && t.delta != Vector2.zero)
            {
                if (!t.dragStarted)
                {
                    t.dragStarted = true;
                    Notify(t.pressed, "OnDragStart", null);
                }
                Notify(t.pressed, "OnDrag", t.delta);
            }
            if ((input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled) && t.pressed != null)
            {
                GameObject go = t.pressed;
                t.pressed = t.current = null;
                Notify(go, "OnPress", false);
                if (t.dragStarted) Notify(go, "OnDragEnd", null);
                else
                {
                    Notify(go, "OnClick", null);
                    if (t.clickObject == go && t.clickTime + 0.35f > Time.time) Notify(go, "OnDoubleClick", null);
                    t.clickObject = go;
                    t.clickTime = Time.time;
                }
            }
        }
    }

    /// The control a host's finger lands on next (UICamera.touchTarget = go before the touch begins): the listings carry
    /// no layout, so the host names the control instead of the raycast finding it under the finger.
    public static GameObject touchTarget;

    /// Sends an event to an active object (every component's method of that name gets it).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// A callback kept in a list (onClick, onChange, onFinished ...): a delegate, or a method name on a target.
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCachedCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public bool Execute()
    {
        if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            for (System.Type t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null) mCachedCallback = (Callback)m.CreateDelegate(typeof(Callback), mTarget);
            }
        }
        if (mCachedCallback == null) return false;
        mCachedCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        EventDelegate del = obj as EventDelegate;
        if (del == null) return obj is Callback cb && Equals(mCachedCallback, cb);
        if (mCachedCallback != null) return Equals(mCachedCallback, del.mCachedCallback);
        return mTarget == del.mTarget && mMethodName == del.mMethodName;
    }

    public override int GetHashCode() { return 0; }

    /// Runs every delegate of the list; one-shot ones are taken off after running.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        if (callback != null) list.Add(new EventDelegate(callback));
    }
}
