// Stand-in for Unity's Camera (UnityEngine); a placeholder that keeps its values and does the projection math, not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A camera: settings are kept; screen/world conversions use a simple perspective or ortho model.</summary>
    public partial class Camera : Behaviour
    {
        private static readonly List<Camera> s_All = new List<Camera>();

        public Camera()
        {
            s_All.Add(this);
        }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_All.ToArray())
                {
                    if (c.m_Destroyed || c.gameObject == null)
                    {
                        s_All.Remove(c);
                        continue;
                    }
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> l = new List<Camera>();
                foreach (Camera c in s_All)
                {
                    if (!c.m_Destroyed && c.gameObject != null && c.enabled && c.gameObject.activeInHierarchy) l.Add(c);
                }
                return l.ToArray();
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// The setter ignores the value, and the getter always derives width over height from
        /// pixelRect. Unity keeps an assigned aspect until ResetAspect is called. For example, the
        /// default full rect on a 1280 x 720 screen gives 1280 / 720 ≈ 1.778.
        /// </summary>
        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
            set { }
        }

        public Rect pixelRect
        {
            // This is always scaled by the Screen size, even when targetTexture is set, whereas
            // Unity measures the rect against the target texture in that case.
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }

        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>
        /// The body is empty, so nothing is drawn and targetTexture is left untouched, while Unity
        /// renders the camera on this call.
        /// </summary>
        public void Render() { }

        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            depth = other.depth;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            rect = other.rect;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        // ---- conversions: view space = camera local space, screen = pixels with (0,0) bottom left ----

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformPoint(position);
            Rect pr = pixelRect;
            float sx;
            float sy;
            if (orthographic)
            {
                float h = orthographicSize;
                float w = h * aspect;
                sx = (v.x / w + 1f) * 0.5f;
                sy = (v.y / h + 1f) * 0.5f;
            }
            else
            {
                float z = v.z == 0f ? 0.0001f : v.z;
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                sx = (v.x / (z * t * aspect) + 1f) * 0.5f;
                sy = (v.y / (z * t) + 1f) * 0.5f;
            }
            return new Vector3(pr.x + sx * pr.width, pr.y + sy * pr.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float nx = pr.width == 0f ? 0f : (position.x - pr.x) / pr.width * 2f - 1f;
            float ny = pr.height == 0f ? 0f : (position.y - pr.y) / pr.height * 2f - 1f;
            Vector3 v;
            if (orthographic)
            {
                v = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
            }
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                v = new Vector3(nx * position.z * t * aspect, ny * position.z * t, position.z);
            }
            return transform.TransformPoint(v);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return ScreenPointToRay(ViewportToScreenPoint(position));
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }
}
