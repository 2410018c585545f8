// Stand-in for Unity's Camera and Renderer (UnityEngine is not available here): nothing is drawn; a renderer is
// visible while its object lies inside a camera's orthographic view, and OnBecameVisible/OnBecameInvisible are
// sent when that changes.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.Objects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            // Every camera is treated as orthographic and unrotated, and z passes through as
            // given, unlike Unity, which reads z as a distance in front of the camera.
            return new Vector3(c.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (position.y - 0.5f) * 2f * orthographicSize, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - c.y) / (2f * orthographicSize) + 0.5f, position.z);
        }

        internal bool Sees(Bounds b)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
        }
    }

    public class Renderer : Component
    {
        private bool _visible;
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        private Material _material;
        public Material sharedMaterial { get { return _material; } set { _material = value; } }
        public Material material { get { return _material = Material.InstanceFor(_material, this); } set { _material = value; } }
        public int sortingLayerID { get { return SortingLayer.NameToID(sortingLayerName); } set { sortingLayerName = SortingLayer.IDToName(value); } }

        public bool isVisible => _visible;

        // The size of what the renderer draws; a blank placeholder is one unit wide.
        internal virtual Vector2 Size => Vector2.one;

        /// <summary>
        /// The bounds are a box of Size scaled by lossyScale around the transform's position,
        /// ignoring rotation, unlike Unity, where bounds come from what is drawn.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }

        // Called once a frame by EngineHost.
        internal static void UpdateVisibility()
        {
            Camera[] cams = EngineHost.Objects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
            foreach (GameObject go in EngineHost.Objects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is Renderer r) || r._destroyed) continue;
                    bool visible = r.enabled && cams.Any(cam => cam.Sees(r.bounds));
                    if (visible == r._visible) continue;
                    r._visible = visible;
                    foreach (Component s in go._components.ToArray())
                    {
                        if (s is MonoBehaviour mb && mb._onEnabled) EngineHost.Send(mb, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false);
                    }
                }
            }
        }
    }
}
