// Unity engine stand-in: UnityEngine.AssetBundle, AssetBundleRequest, Resources. A bundle file is a text listing:
//
//   # a comment
//   LoginView : LoginView UIPanel                  a GameObject path, then ':' and the component types to add
//   LoginView/btnOk : UIButton BoxCollider size=200,60,0
//   LoginView/panel : TweenPosition TweenPosition  a type named twice adds a second component of it
//   LoginView/btnOk/Label : UILabel text="Sign in"
//   LoginView/tip active=false                     settings with no component apply to the GameObject (active, layer, tag)
//   @Texture2D icon_1 width=64 height=64           a non-GameObject asset: @Type name [settings]
//   @Scene 1001                                    the roots become level "1001" on Application.LoadLevel("1001")
//
// A path line makes the GameObject (and any missing parents); quote a path that has spaces ("UI Root/Camera"). Types are looked up by name (or full name) in every loaded
// assembly, so game and NGUI components work. A setting name=value sets the first of the line's components (else the
// GameObject) that has a public or [SerializeField] field, or a property, of that name. Values: numbers, true/false, enum
// names, "quoted text" (\n, \", \\), comma lists for Vector2/3/4, Rect and Color (';' between the items of an array of them),
// and for an Object reference the path of a
// GameObject of this bundle (its component of the field's type) or an @asset name. The first root or asset listed is
// mainAsset. The GameObjects are prefabs: never active, not in the scene; Instantiate makes live copies.
// A missing bundle gives a placeholder: a blank Texture2D when its path names a texture, else an empty GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        static Dictionary<string, Type> types;
        readonly List<Object> assets = new List<Object>();
        readonly Dictionary<string, GameObject> paths = new Dictionary<string, GameObject>();
        string sceneName;

        public Object mainAsset { get { return assets.Count > 0 ? assets[0] : null; } }

        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Find(name, type) }; }
        public Object[] LoadAll() { return LoadAll(typeof(Object)); }
        public Object[] LoadAll(Type type)
        {
            var list = new List<Object>();
            foreach (Object a in assets) { Object o = As(a, type); if (o != null) list.Add(o); }
            return list.ToArray();
        }

        Object Find(string name, Type type)
        {
            string shortName = Path.GetFileNameWithoutExtension(name ?? "");
            foreach (Object a in assets)
                if (string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(a.name, shortName, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = As(a, type);
                    if (o != null) return o;
                }
            return null;
        }

        static Object As(Object a, Type type)
        {
            if (type.IsInstanceOfType(a)) return a;
            if (a is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        // Unload(true) also destroys what the bundle made (copies made by Instantiate stay).
        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects)
                foreach (Object a in assets) DestroyImmediate(a);
            DestroyImmediate(this);
        }

        internal static AssetBundle Placeholder(string url)
        {
            string name = Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]);
            Debug.LogWarning("AssetBundle missing, using a blank placeholder: " + url);
            var bundle = new AssetBundle { name = name };
            string lower = (url ?? "").ToLowerInvariant();
            if (lower.Contains("texture") || lower.EndsWith(".png") || lower.EndsWith(".jpg")) bundle.assets.Add(new Texture2D(8, 8) { name = name });
            else bundle.assets.Add(bundle.MakeObject(name));
            loaded.Add(bundle);
            return bundle;
        }

        internal static AssetBundle FromListing(string text, string url)
        {
            var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]) };
            var pending = new List<KeyValuePair<object, List<string>>>();
            int lineNo = 0;
            foreach (string raw in text.Split('\n'))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { bundle.ReadLine(line, pending); }
                catch (Exception e) { Debug.LogWarning("AssetBundle " + url + " line " + lineNo + ": " + e.Message); }
            }
            foreach (var p in pending)
                foreach (string setting in p.Value)
                    try { bundle.Apply(p.Key, setting); }
                    catch (Exception e) { Debug.LogWarning("AssetBundle " + url + ": " + setting + ": " + e.Message); }
            if (bundle.assets.Count == 0) bundle.assets.Add(bundle.MakeObject(bundle.name));
            loaded.Add(bundle);
            return bundle;
        }

        void ReadLine(string line, List<KeyValuePair<object, List<string>>> pending)
        {
            List<string> tokens = Tokens(line);
            if (line.StartsWith("@"))
            {
                string typeName = tokens[0].Substring(1);
                if (typeName == "Scene") { sceneName = tokens.Count > 1 ? tokens[1] : name; return; }
                Type t = Resolve(typeName, typeof(Object));
                if (t == null) throw new Exception("unknown asset type " + typeName);
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = tokens.Count > 1 ? tokens[1] : typeName;
                assets.Add(asset);
                pending.Add(new KeyValuePair<object, List<string>>(asset, tokens.GetRange(Math.Min(2, tokens.Count), Math.Max(0, tokens.Count - 2))));
                return;
            }
            GameObject go = MakeObject(tokens[0]);
            var settings = new List<string>();
            var components = new List<Component>();
            for (int i = 1; i < tokens.Count; i++)
            {
                string tok = tokens[i];
                if (tok == ":") continue;
                if (tok.Contains("=")) { settings.Add(tok); continue; }
                Type t = Resolve(tok, typeof(Component));
                if (t == null) { Debug.LogWarning("AssetBundle " + name + ": unknown component " + tok); continue; }
                Component have = t == typeof(Transform) ? go.transform : go.GetComponent(t);
                components.Add(have != null && !components.Contains(have) ? have : go.AddComponent(t));
            }
            if (settings.Count > 0) pending.Add(new KeyValuePair<object, List<string>>(new LineTarget { go = go, components = components }, settings));
        }

        // The objects a setting of one line may land on.
        sealed class LineTarget { public GameObject go; public List<Component> components; }

        GameObject MakeObject(string path)
        {
            path = path.Trim('/');
            if (paths.TryGetValue(path, out GameObject found)) return found;
            int slash = path.LastIndexOf('/');
            GameObject parent = slash >= 0 ? MakeObject(path.Substring(0, slash)) : null;
            var go = new GameObject(path.Substring(slash + 1));
            if (parent == null)
            {
                go.asset = true;
                assets.Add(go);
            }
            else go.transform.SetParentQuiet(parent.transform, false);
            paths[path] = go;
            return go;
        }

        static List<string> Tokens(string line)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '\\' && i + 1 < line.Length) { char n = line[++i]; sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n); }
                    else if (c == '"') quoted = false;
                    else sb.Append(c);
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (char.IsWhiteSpace(c)) { if (sb.Length > 0 || any) list.Add(sb.ToString()); sb.Clear(); any = false; }
                else if (c == ':' && sb.Length > 0 && list.Count == 0 && !line.Substring(0, i).Contains("=")) { list.Add(sb.ToString()); list.Add(":"); sb.Clear(); }
                else sb.Append(c);
            }
            if (sb.Length > 0 || any) list.Add(sb.ToString());
            return list;
        }

        static Type Resolve(string name, Type baseType)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                if (types == null || pass == 1)
                {
                    types = new Dictionary<string, Type>();
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] all;
                        try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                        foreach (Type t in all)
                        {
                            if (t == null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract) continue;
                            types[t.FullName] = t;
                            if (!types.ContainsKey(t.Name) || t.Namespace == "UnityEngine") types[t.Name] = t;
                        }
                    }
                }
                if (types.TryGetValue(name, out Type found) && baseType.IsAssignableFrom(found)) return found;
            }
            return null;
        }

        void Apply(object target, string setting)
        {
            int eq = setting.IndexOf('=');
            string key = setting.Substring(0, eq), value = setting.Substring(eq + 1);
            if (target is LineTarget line)
            {
                foreach (Component c in line.components) if (TrySet(c, key, value)) return;
                GameObject go = line.go;
                switch (key)
                {
                    case "active": go.activeSelfFlag = bool.Parse(value); return;
                    case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); return;
                    case "tag": go.tag = value; return;
                    case "name": go.name = value; return;
                }
                if (TrySet(go.transform, key, value)) return;
                throw new Exception("no field or property " + key);
            }
            if (!TrySet(target, key, value)) throw new Exception("no field or property " + key);
        }

        bool TrySet(object target, string key, string value)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = t.GetField(key, flags);
                if (f != null && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return true;
                }
                PropertyInfo p = t.GetProperty(key, flags);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType));
                    return true;
                }
            }
            return false;
        }

        object Convert(string value, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsPrimitive) return System.Convert.ChangeType(value, type, inv);
            if (type.IsArray && type.GetElementType().IsValueType)
            {
                string[] items = value.Split(';');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            float[] n = null;
            if (type.IsValueType) n = Array.ConvertAll(value.Split(','), s => float.Parse(s.Trim(), inv));
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n.Length > 2 ? n[2] : 0f, n.Length > 3 ? n[3] : 0f);
            if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            if (type == typeof(Color32)) return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (paths.TryGetValue(value.Trim('/'), out GameObject go))
                    return type.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                foreach (Object a in assets) if (a.name == value && type.IsInstanceOfType(a)) return a;
                throw new Exception("no object " + value + " in this bundle");
            }
            throw new Exception("can't set a " + type.Name);
        }

        // Application.LoadLevel(name): live copies of the roots of the loaded bundles that hold that level.
        internal static void InstantiateScene(string level)
        {
            foreach (AssetBundle b in loaded.ToArray())
                if (b.sceneName == level)
                    foreach (Object a in b.assets)
                        if (a is GameObject go)
                        {
                            var copy = (GameObject)Instantiate(go);
                            copy.name = go.name;
                        }
        }
    }

    public static class Resources
    {
        // The engine's built-in resources, loaded from the start as in Unity.
        static readonly Object[] builtin = { new Font("Arial") };

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            GC.KeepAlive(builtin);
            return new List<Object>(Object.AllObjects(type)).ToArray();
        }
        /// <summary>
        /// Only runs a .NET garbage collection and returns a new operation; Unity also unloads the
        /// assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { GC.Collect(); return new AsyncOperation(); }
    }
}
