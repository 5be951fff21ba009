// Unity engine stand-in: colliders, rigidbodies, Physics/Physics2D raycasts (box, polygon and edge tests), 2D triggers.
// Bodies are not simulated; a raycast hits the enabled colliders of active objects that lie on its line. After each
// fixed step a 2D trigger that newly touches another 2D collider (one of the two on a Rigidbody2D, their layers not
// ignoring each other) sends OnTriggerEnter2D to both objects; a trigger that moved is tested along its way too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionZ = 8,
        FreezeRotation = 112, FreezeAll = 126
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Hit of the ray in world space, or false.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Intersect(ray, out float distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { m_Point = ray.GetPoint(distance), m_Distance = distance, m_Collider = this };
            return true;
        }

        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }

        // A box in this collider's local space, tested in that space and measured in world space.
        internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out float distance)
        {
            distance = 0f;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            if (d.sqrMagnitude < 1E-12f) return false;
            if (!new Bounds(center, size).IntersectRay(new Ray(o, d), out float localDistance)) return false;
            Vector3 localHit = o + d.normalized * localDistance;
            Vector3 worldHit = t.TransformPoint(localHit);
            distance = Vector3.Distance(ray.origin, worldHit);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(m_Size, transform.lossyScale)); } }
        internal override bool Intersect(Ray ray, out float distance) { return IntersectLocalBox(ray, m_Center, m_Size, out distance); }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f, m_Height = 2f;
        [SerializeField] int m_Direction = 1;
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>
        /// A ray that clips a corner of this box but misses the rounded ends still hits here,
        /// unlike Unity, which tests the capsule's true shape.
        /// </summary>
        Vector3 BoxSize { get { Vector3 s = Vector3.one * m_Radius * 2f; s[Mathf.Clamp(m_Direction, 0, 2)] = Mathf.Max(m_Height, m_Radius * 2f); return s; } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(BoxSize, transform.lossyScale)); } }
        // Tested as its bounding box.
        internal override bool Intersect(Ray ray, out float distance) { return IntersectLocalBox(ray, m_Center, BoxSize, out distance); }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // Closed outline in world space (a circle answers through its own test).
        internal virtual List<Vector2[]> WorldPaths() { return new List<Vector2[]>(); }
        internal virtual bool Closed { get { return true; } }

        internal Vector2[] ToWorld(Vector2[] local)
        {
            var w = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) w[i] = transform.TransformPoint(local[i]);
            return w;
        }

        internal virtual bool Intersect(Vector2 origin, Vector2 dir, out float distance)
        {
            distance = float.MaxValue;
            bool any = false;
            foreach (Vector2[] path in WorldPaths())
            {
                if (Closed && Physics2D.Inside(path, origin)) { distance = 0f; return true; }
                int n = path.Length, count = Closed ? n : n - 1;
                for (int i = 0; i < count; i++)
                {
                    Vector2 a = path[i], b = path[(i + 1) % n];
                    if (Physics2D.Segment(origin, dir, a, b, out float t) && t < distance)
                    {
                        distance = t; any = true;
                    }
                }
            }
            return any;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override List<Vector2[]> WorldPaths()
        {
            Vector2 h = m_Size * 0.5f;
            return new List<Vector2[]> { ToWorld(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };
        public Vector2[] points { get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; } set { m_Paths = new List<Vector2[]> { (Vector2[])(value ?? new Vector2[0]).Clone() }; } }
        public void CreatePrimitive(int sides, Vector2 scale) { CreatePrimitive(sides, scale, Vector2.zero); }
        // A regular polygon of radius 1 (scaled), as Unity makes it.
        public void CreatePrimitive(int sides, Vector2 scale, Vector2 offset)
        {
            if (sides < 3) { Debug.LogWarning("Cannot create a 2D polygon primitive collider with less than three sides."); return; }
            var p = new Vector2[sides];
            for (int i = 0; i < sides; i++)
            {
                float a = 2f * Mathf.PI * i / sides;
                p[i] = new Vector2(Mathf.Cos(a) * scale.x + offset.x, Mathf.Sin(a) * scale.y + offset.y);
            }
            points = p;
        }
        internal override List<Vector2[]> WorldPaths()
        {
            var list = new List<Vector2[]>();
            foreach (Vector2[] p in m_Paths) if (p.Length >= 3) list.Add(ToWorld(p));
            return list;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        internal override bool Closed { get { return false; } }
        internal override List<Vector2[]> WorldPaths() { return new List<Vector2[]> { ToWorld(m_Points) }; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool freezeRotation { get; set; }
        // Unity 4 name
        public bool fixedAngle { get { return freezeRotation; } set { freezeRotation = value; } }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        public Vector3 point { get { return m_Point; } }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;
        internal Collider m_Collider;
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        internal Vector2 m_Point;
        internal float m_Distance;
        internal Collider2D m_Collider;
        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider2D collider { get { return m_Collider; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<int> ignored = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        /// <summary>
        /// Hits come back sorted nearest first here, unlike Unity's RaycastAll, whose order is not
        /// defined, so code that relies on this order can pass here and fail in Unity.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Object o in EngineLoop.FindAll(typeof(Collider), false))
            {
                var c = (Collider)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<int> ignored = new HashSet<int>();
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool queriesHitTriggers { get; set; } = true;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Object o in EngineLoop.FindAll(typeof(Collider2D), false))
            {
                var c = (Collider2D)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                if (!c.Intersect(origin, dir, out float d) || d > distance) continue;
                if (d == 0f && !queriesStartInColliders) continue;
                Vector2 p = origin + dir * d;
                hits.Add(new RaycastHit2D { m_Collider = c, m_Point = p, m_Distance = d });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<Collider2D, Vector2> lastPlace = new Dictionary<Collider2D, Vector2>();

        /// <summary>
        /// Only entry is reported here, unlike Unity, which also sends OnTriggerStay2D on each step
        /// a pair still touches and OnTriggerExit2D when they part.
        /// </summary>
        internal static void Step()
        {
            var all = new List<Collider2D>();
            foreach (Object o in EngineLoop.FindAll(typeof(Collider2D), false))
                if (((Collider2D)o).enabled) all.Add((Collider2D)o);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D t in all)
            {
                if (!t.isTrigger) continue;
                Vector2 here = t.transform.position;
                Vector2 from = lastPlace.TryGetValue(t, out Vector2 last) ? last : here;
                lastPlace[t] = here;
                foreach (Collider2D c in all)
                {
                    if (c == t || c.gameObject == t.gameObject || (c.isTrigger && now.Contains((c, t)))) continue;
                    int key = Math.Min(t.gameObject.layer, c.gameObject.layer) * 32 + Math.Max(t.gameObject.layer, c.gameObject.layer);
                    if (ignored.Contains(key) || (t.GetComponent<Rigidbody2D>() == null && c.GetComponent<Rigidbody2D>() == null)) continue;
                    if (!Overlap(t, c) && !Crosses(from, here, c)) continue;
                    now.Add((t, c));
                    if (!touching.Contains((t, c))) enter.Add((t, c));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (Collider2D c in new List<Collider2D>(lastPlace.Keys)) if (c.destroyed || !all.Contains(c)) lastPlace.Remove(c);
            foreach (var (t, c) in enter)
            {
                if (!t.destroyed && !c.destroyed) EngineLoop.SendMessage(t.gameObject, "OnTriggerEnter2D", c);
                if (!t.destroyed && !c.destroyed) EngineLoop.SendMessage(c.gameObject, "OnTriggerEnter2D", t);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            foreach (Vector2[] pa in a.WorldPaths())
                foreach (Vector2[] pb in b.WorldPaths())
                {
                    if (pa.Length == 0 || pb.Length == 0) continue;
                    if ((b.Closed && Inside(pb, pa[0])) || (a.Closed && Inside(pa, pb[0]))) return true;
                    for (int i = 0; i < (a.Closed ? pa.Length : pa.Length - 1); i++)
                        if (Crosses(pa[i], pa[(i + 1) % pa.Length], pb, b.Closed)) return true;
                }
            return false;
        }

        static bool Crosses(Vector2 p, Vector2 q, Collider2D c)
        {
            if (p == q) return false;
            foreach (Vector2[] path in c.WorldPaths()) if (Crosses(p, q, path, c.Closed)) return true;
            return false;
        }

        // Whether segment p-q meets a side of the path.
        static bool Crosses(Vector2 p, Vector2 q, Vector2[] path, bool closed)
        {
            int n = path.Length, count = closed ? n : n - 1;
            for (int i = 0; i < count; i++)
            {
                Vector2 a = path[i], b = path[(i + 1) % n], r = q - p, s = b - a;
                float den = r.x * s.y - r.y * s.x;
                if (Mathf.Abs(den) < 1E-9f) continue;
                Vector2 ap = a - p;
                float t = (ap.x * s.y - ap.y * s.x) / den, u = (ap.x * r.y - ap.y * r.x) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) return true;
            }
            return false;
        }

        internal static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        // Distance t along the unit ray (origin, dir) to the segment a-b, or false.
        internal static bool Segment(Vector2 origin, Vector2 dir, Vector2 a, Vector2 b, out float t)
        {
            t = 0f;
            Vector2 e = b - a;
            float den = dir.x * e.y - dir.y * e.x;
            if (Mathf.Abs(den) < 1E-9f) return false;
            Vector2 ao = a - origin;
            t = (ao.x * e.y - ao.y * e.x) / den;
            float u = (ao.x * dir.y - ao.y * dir.x) / den;
            return t >= 0f && u >= 0f && u <= 1f;
        }
    }
}
