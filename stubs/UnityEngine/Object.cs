// Unity engine stand-in: UnityEngine.Object (null-equality of destroyed objects, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        // The engine's own state is kept in properties: reflection over a script's fields (RecycleUtil.ClearFields) must not reach it, as in Unity.
        internal bool destroyed { get; set; }
        // Objects that are neither GameObjects nor components (textures, materials, fonts...), for Resources.FindObjectsOfTypeAll.
        static readonly List<WeakReference<Object>> plainObjects = new List<WeakReference<Object>>();

        public Object()
        {
            if (!(this is GameObject) && !(this is Component)) lock (plainObjects) plainObjects.Add(new WeakReference<Object>(this));
        }

        internal static IEnumerable<Object> AllObjects(Type type)
        {
            foreach (Object o in EngineLoop.FindAll(type, true)) yield return o;
            var alive = new List<Object>();
            lock (plainObjects)
            {
                plainObjects.RemoveAll(w => !w.TryGetTarget(out Object o) || o.destroyed);
                foreach (var w in plainObjects) if (w.TryGetTarget(out Object o) && type.IsInstanceOfType(o)) alive.Add(o);
            }
            foreach (Object o in alive) yield return o;
        }

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // This stub ignores allowDestroyingAssets and destroys any object it is given. Unity
            // refuses to destroy an asset unless that argument is true.
            obj.DestroyNow();
        }

        // Destroys this object now (the end-of-frame step of Destroy).
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return CloneOf(original, null, false, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return CloneOf(original, null, false, t => { t.position = position; t.rotation = rotation; });
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneOf(original, null, false, null); }

        public static T FindObjectOfType<T>() where T : Object { foreach (Object o in EngineLoop.FindAll(typeof(T), false)) return (T)o; return null; }

        static Object CloneOf(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = EngineLoop.CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            EngineLoop.CopyFields(map);
            if (parent != null) clone.transform.SetParentQuiet(parent, worldPositionStays);
            place?.Invoke(clone.transform);
            if (clone.activeInHierarchy) EngineLoop.Activate(clone);
            return map[original];
        }

        // A copy of a plain (non-GameObject) object: Material, Texture, AudioClip...
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }

    }
}
