// Unity engine stand-in: the player loop a host drives (EngineLoop.Frame), object registry, lifecycle, Instantiate copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // What a host calls: SetDataRoot/SetPersistentDataPath once, then Frame(deltaTime) once per frame
    // (Time, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame waits, Destroy, LoadLevel).
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> ticking = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();
        static float fixedAccumulator;
        static string pendingLevel;
        static int pendingLevelIndex;
        static HashSet<GameObject> oldLevel;

        sealed class Invocation { public MonoBehaviour target; public string method; public float due; public float rate; }

        // Where Debug.Log writes (the console by default; null for silence).
        public static System.IO.TextWriter LogOutput { get; set; } = Console.Out;

        // True once Application.Quit ran (OnApplicationQuit sent); the host stops its loop.
        public static bool HasQuit { get; private set; }

        // Folder that holds the game's data (Application.streamingAssetsPath/dataPath; relative WWW and bundle paths resolve here).
        public static void SetDataRoot(string path) { Application.dataRoot = System.IO.Path.GetFullPath(path); }
        // Folder for PlayerPrefs and other saved files (Application.persistentDataPath).
        public static void SetPersistentDataPath(string path)
        {
            Application.persistentRoot = System.IO.Path.GetFullPath(path);
            System.IO.Directory.CreateDirectory(Application.persistentRoot);
            PlayerPrefs.Reload();
        }

        // Runs one frame of deltaTime seconds.
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Catch-up stops after ten fixed steps a frame, and leftover time of more than one
            // step is then dropped; Unity instead bounds catch-up through Time.maximumDeltaTime,
            // which this loop does not read.
            for (int steps = 0; fixedAccumulator >= Time.fixedDeltaTime && steps < 10; steps++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Time.inFixedStep = false;
            }
            if (fixedAccumulator > Time.fixedDeltaTime) fixedAccumulator = 0f;
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Component c in ticking.ToArray()) if (!c.destroyed) ((IEngineTick)c).Tick(Time.deltaTime);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (pendingLevel != null) FinishLevelLoad();
            PlayerPrefs.Flush();
        }

        // Sends OnApplicationQuit to every behaviour and saves PlayerPrefs (Application.Quit does this).
        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        // The scene's objects (not the prefabs that asset bundles hold).
        internal static GameObject[] AllObjects() { return objects.FindAll(go => !go.IsAsset).ToArray(); }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go.IsAsset && !includeInactive) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type.Name + "' is not a component type");
                return null;
            }
            // [RequireComponent] is not looked at here, so no required component is added along
            // with the new one, unlike Unity's AddComponent.
            if (type == typeof(Transform) && go.transformComponent != null) return go.transformComponent;
            GameObject saved = Component.constructing;
            Component.constructing = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { Component.constructing = saved; }
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is IEngineTick) ticking.Add(c);
            return c;
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (c is AudioSource audio && audio.playOnAwake && audio.enabled) audio.Play();
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.enableCalled && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        // go has just become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform t in go.transformComponent.children.ToArray())
                if (!t.destroyed && t.gameObject.activeSelfFlag && t.gameObject.activeInHierarchy) Activate(t.gameObject);
        }

        // go has just become inactive in the hierarchy.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
            }
            foreach (Transform t in go.transformComponent.children.ToArray())
                if (!t.destroyed && t.gameObject.activeSelfFlag) Deactivate(t.gameObject);
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool value)
        {
            if (value && !mb.enableCalled)
            {
                if (!mb.awoken) { Wake(mb); return; }
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!value && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        // Calls a message method (private too) by name; an exception is logged and the caller goes on.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            return null;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
                if (m == null) continue;
                any = true;
                try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
                catch (ArgumentException e) { Debug.LogException(e, mb); }
            }
            return any;
        }

        // ---- coroutines ----

        // Runs a coroutine until its next wait (a yielded IEnumerator runs nested, then its caller goes on).
        internal static void StepCoroutine(Coroutine co)
        {
            co.lastStepFrame = Time.frameCount;
            co.waitFor = null;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.Stop(); return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    co.Stop();
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                co.waitFor = y;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.coroutines.Count == 0) continue;
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.done || (!endOfFrame && co.lastStepFrame == Time.frameCount)) continue;
                    object w = co.waitFor;
                    bool ready;
                    if (w is WaitForEndOfFrame) ready = endOfFrame;
                    else if (endOfFrame) ready = false;
                    else if (w is WaitForSeconds) ready = Time.time >= co.resumeTime;
                    else if (w is Coroutine other) ready = other.done;
                    else if (w is AsyncOperation op) ready = op.isDone;
                    else ready = true;
                    if (ready) StepCoroutine(co);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due) continue;
                if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
                if (Call(i.target, i.method) == null && FindMethod(i.target.GetType(), i.method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                    invokes.Remove(i);
                }
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value > Time.time) continue;
                destroyQueue.Remove(entry);
                if (!entry.Key.destroyed) entry.Key.DestroyNow();
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            List<Transform> all = new List<Transform>(go.transformComponent.AllInHierarchy());
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            Transform tr = go.transformComponent;
            if (tr.parentTransform != null) tr.parentTransform.children.Remove(tr);
            tr.parentTransform = null;
            foreach (Transform t in all)
            {
                GameObject g = t.gameObject;
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            Forget(c);
            c.owner.components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is IEngineTick) ticking.Remove(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
        }

        // ---- levels ----

        // The level changes at the end of the frame; the objects there at the call go (what the frame makes after it, as
        // loads finish at once here where Unity's take frames, belongs to the new level).
        internal static void LoadLevel(string name, int index)
        {
            if (pendingLevel == null) oldLevel = new HashSet<GameObject>(objects);
            pendingLevel = name ?? "";
            pendingLevelIndex = index;
            Application.isLoadingLevel = true;
        }

        static void FinishLevelLoad()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transformComponent.parentTransform == null && !go.keepOnLoad && !go.asset && oldLevel.Contains(go)) DestroyGameObject(go);
            AssetBundle.InstantiateScene(pendingLevel);
            Application.loadedLevel = pendingLevelIndex;
            pendingLevel = null;
            Application.isLoadingLevel = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 1);
                if (m == null) continue;
                try { m.Invoke(mb, new object[] { Application.loadedLevel }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            }
        }

        // ---- Instantiate ----

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone.isStatic = source.isStatic;
            clone.activeSelfFlag = source.activeSelfFlag;
            map[source] = clone;
            foreach (Component c in source.components.ToArray())
            {
                if (c.destroyed) continue;
                Component copy = CreateComponent(clone, c.GetType());
                if (copy is Transform t) clone.transformComponent = t;
                map[c] = copy;
            }
            foreach (Transform child in source.transformComponent.children.ToArray())
            {
                if (child.destroyed) continue;
                Transform ct = CloneHierarchy(child.gameObject, map).transformComponent;
                ct.parentTransform = clone.transformComponent;
                clone.transformComponent.children.Add(ct);
            }
            return clone;
        }

        // Copies the serialized fields (public or [SerializeField]) of every cloned component, as Unity does;
        // references into the cloned hierarchy are pointed at the clones.
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from)) continue;
                CopyObjectFields(from, pair.Value, from.GetType(), map, 0);
                if (from is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
            }
        }

        static void CopyObjectFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in SerializedFields(t))
                    if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out object value)) f.SetValue(to, value);
        }

        static List<FieldInfo> SerializedFields(Type t)
        {
            if (serializedFields.TryGetValue(t, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                if (Serializable(f.FieldType)) list.Add(f);
            }
            serializedFields[t] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Element types are checked recursively, so arrays of arrays and lists of lists count
            // as serialized here, while Unity's serializer skips such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Assembly == typeof(object).Assembly) return t == typeof(decimal);
            // Any struct outside the core library counts as serialized here with or without
            // [Serializable]; Unity needs that attribute on a user-defined struct before it
            // serializes the field.
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool TryCopy(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null value stays null in the copy, whereas Unity's serializer gives a field of a
            // [Serializable] class type a new instance rather than keeping null.
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object mapped)) result = mapped; return true; }
            Type t = v.GetType();
            // Structs are kept as whole values, so an Object reference inside a struct field still
            // points into the source hierarchy after cloning; Unity remaps such references too.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
            if (depth > 8) return false;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) { TryCopy(arr.GetValue(i), t.GetElementType(), map, depth + 1, out object e); copy.SetValue(e, i); }
                result = copy;
                return true;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) { TryCopy(item, t.GetGenericArguments()[0], map, depth + 1, out object e); copy.Add(e); }
                result = copy;
                return true;
            }
            if (!Serializable(t)) return false;
            object obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyObjectFields(v, obj, t, map, depth + 1);
            result = obj;
            return true;
        }
    }
}
