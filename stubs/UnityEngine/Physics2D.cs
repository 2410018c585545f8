// Stand-in for Unity's 2D physics (UnityEngine is not available here): rigidbodies move by their velocity each
// physics step, and overlapping enabled colliders send the trigger messages; circle and box shapes only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        private Vector2? _moveTo;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (isKinematic) return;
            // Torque is divided by mass here, unlike Unity, which divides it by the body's
            // rotational inertia.
            angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void MovePosition(Vector2 position)
        {
            _moveTo = position;
        }

        internal void Simulate(float dt)
        {
            if (_moveTo.HasValue)
            {
                position = _moveTo.Value;
                _moveTo = null;
            }
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Colliders start as triggers in this stub, unlike Unity, where isTrigger defaults to
        /// false.
        /// </summary>
        public bool isTrigger = true;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        public Vector2 center => transform.TransformPoint(offset);

        // The shape's half size in the world, as a box.
        internal virtual Vector2 Extents => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector2 e = Extents;
                return new Bounds(center, new Vector3(e.x * 2, e.y * 2, 0));
            }
        }

        internal virtual bool Overlaps(Collider2D other)
        {
            return Physics2D.BoxesOverlap(bounds, other.bounds);
        }

        internal bool Touches(Vector2 point, float radius)
        {
            return Vector2.Distance(ClosestPoint(point), point) <= radius;
        }

        public ColliderDistance2D Distance(Collider2D other)
        {
            Vector2 a = ClosestPoint(other.center), b = other.ClosestPoint(center);
            // This distance is never negative, unlike Unity, where overlapping colliders give a
            // negative distance.
            return new ColliderDistance2D { pointA = a, pointB = b, distance = Vector2.Distance(a, b) };
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            if (this is CircleCollider2D c)
            {
                Vector2 d = position - center;
                return d.magnitude <= c.WorldRadius ? position : center + d.normalized * c.WorldRadius;
            }
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y));
        }
    }

    public struct ColliderDistance2D
    {
        public Vector2 pointA;
        public Vector2 pointB;
        public float distance;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);

        internal override bool Overlaps(Collider2D other)
        {
            return other.Touches(center, WorldRadius);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation, unlike Unity, where a
        /// box collider turns with its object.
        /// </summary>
        internal override Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, unlike Unity, where they come from the project's
        /// layer settings.
        /// </summary>
        private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Targettable", "Enemy", "Player", "PlayerBullet", "EnemyBullet" };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < _names.Length ? _names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(_names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int AllLayers = -1;
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            _touching.Clear();
        }

        internal static bool BoxesOverlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        private static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in EngineHost.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go._components)
                {
                    if (c is Collider2D col && col.enabled && !col._destroyed) list.Add(col);
                }
            }
            return list;
        }

        // One physics step: rigidbodies move, then the trigger messages for what began, goes on or ended touching.
        internal static void Step(float dt)
        {
            foreach (GameObject go in EngineHost.Objects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null) rb.Simulate(dt);
            }
            // Every layer is tested against every other layer here, because Unity's layer
            // collision matrix is not used.
            List<Collider2D> cols = Colliders(AllLayers);
            Bounds[] bounds = cols.Select(c => c.bounds).ToArray();
            int[] order = Enumerable.Range(0, cols.Count).OrderBy(i => bounds[i].min.x).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < order.Length; i++)
            {
                Collider2D a = cols[order[i]];
                for (int j = i + 1; j < order.Length; j++)
                {
                    if (bounds[order[j]].min.x > bounds[order[i]].max.x) break;
                    Collider2D b = cols[order[j]];
                    // Only pairs with a trigger count. Two solid colliders are neither pushed
                    // apart nor sent collision messages, and neither side needs a Rigidbody2D.
                    // Unity resolves solid contacts and sends trigger messages only when one
                    // collider has a rigidbody.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (!BoxesOverlap(bounds[order[i]], bounds[order[j]]) || !a.Overlaps(b)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = _touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Tell(a, b, message);
                Tell(b, a, message);
            }
            foreach ((Collider2D a, Collider2D b) in _touching)
            {
                if (now.Contains((a, b))) continue;
                Tell(a, b, "OnTriggerExit2D");
                Tell(b, a, "OnTriggerExit2D");
            }
            _touching = now;
        }

        // Sends a trigger message to the scripts of the collider's object, and of its rigidbody's object above it.
        private static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (self._destroyed || !EngineHost.IsLive(self.gameObject)) return;
            SendTo(self.gameObject, other, message);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) SendTo(rb.gameObject, other, message);
        }

        private static void SendTo(GameObject go, Collider2D other, string message)
        {
            foreach (Component c in go._components.ToArray())
            {
                // Disabled scripts get no trigger message here, unlike Unity, which sends trigger
                // messages to disabled MonoBehaviours too.
                if (c is MonoBehaviour mb && mb._onEnabled && !mb._destroyed) EngineHost.Send(mb, message, other, false);
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            // With no mask given, every layer is searched here, unlike Unity, whose default mask
            // leaves out Ignore Raycast.
            return OverlapCircleAll(point, radius, AllLayers);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.Touches(point, radius)).ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
        {
            return OverlapCircleNonAlloc(point, radius, results, AllLayers);
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            Collider2D[] found = OverlapCircleAll(point, radius, layerMask);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            return BoxCastAll(origin, size, angle, direction, distance, AllLayers);
        }

        // The box swept from origin along direction for distance; each collider it meets, nearest first.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle is ignored and each collider counts as its axis-aligned bounds, so circles
            // act as squares. The point is the box's centre when it first meets the collider;
            // Unity returns that as centroid, and its point is the contact on the collider.
            Vector2 dir = direction.normalized;
            Vector2 half = size / 2f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float tmin = 0f, tmax = distance;
                bool hit = Slab(origin.x, dir.x, b.min.x - half.x, b.max.x + half.x, ref tmin, ref tmax)
                    && Slab(origin.y, dir.y, b.min.y - half.y, b.max.y + half.y, ref tmin, ref tmax);
                if (hit) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * tmin, distance = tmin });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float tmin, ref float tmax)
        {
            if (Mathf.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
            tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            return tmin <= tmax;
        }

        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance)
        {
            return BoxCastNonAlloc(origin, size, angle, direction, results, distance, AllLayers);
        }

        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            RaycastHit2D[] found = BoxCastAll(origin, size, angle, direction, distance, layerMask);
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }
    }
}
