// Unity engine stand-in: UnityEngine.Camera (point conversions computed from the transform and the view), GeometryUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's CameraClearFlags also has Color as a second name for the value 2; only SolidColor is
    /// declared here.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f, m_NearClip = 0.3f, m_FarClip = 1000f, m_OrthographicSize = 5f, m_Depth;
        [SerializeField] bool m_Orthographic;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] RenderTexture m_TargetTexture;
        float m_Aspect = -1f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClip; } set { m_NearClip = value; } }
        public float farClipPlane { get { return m_FarClip; } set { m_FarClip = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        // Unity 4 name
        public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public Rect pixelRect
        {
            get
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect
        {
            get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
            set { m_Aspect = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindAll(typeof(Camera), false))
                    if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }

        // Nothing is drawn in this stand-in.
        public void Render() { }

        // Camera space here: x right, y up, z forward (distance in front of the camera).
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = ToCamera(position);
            float hx, hy;
            if (m_Orthographic) { hy = m_OrthographicSize; hx = hy * aspect; }
            else
            {
                float t = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * c.z;
                if (Mathf.Abs(t) < 1E-7f) t = 1E-7f;
                hy = t; hx = t * aspect;
            }
            return new Vector3((c.x / hx + 1f) * 0.5f, (c.y / hy + 1f) * 0.5f, c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, z = position.z;
            float hx, hy;
            if (m_Orthographic) { hy = m_OrthographicSize; hx = hy * aspect; }
            else { hy = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z; hx = hy * aspect; }
            return FromCamera(new Vector3(nx * hx, ny * hy, z));
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClip));
            if (m_Orthographic) return new Ray(near, transform.forward);
            return new Ray(near, near - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point into the view.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3[] n = new Vector3[4], f = new Vector3[4];
            float near = camera.nearClipPlane, far = camera.farClipPlane;
            Vector2[] corners = { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
            for (int i = 0; i < 4; i++)
            {
                n[i] = camera.ViewportToWorldPoint(new Vector3(corners[i].x, corners[i].y, near));
                f[i] = camera.ViewportToWorldPoint(new Vector3(corners[i].x, corners[i].y, far));
            }
            Vector3 inside = (n[0] + n[2] + f[0] + f[2]) * 0.25f;
            Plane[] planes =
            {
                new Plane(n[0], f[0], n[1]), new Plane(n[3], n[2], f[3]), new Plane(n[0], n[3], f[0]),
                new Plane(n[1], f[1], n[2]), new Plane(n[0], n[1], n[2]), new Plane(f[0], f[2], f[1])
            };
            for (int i = 0; i < planes.Length; i++)
                if (planes[i].GetDistanceToPoint(inside) < 0f) planes[i] = new Plane(-planes[i].normal, -planes[i].distance);
            return planes;
        }
    }
}
