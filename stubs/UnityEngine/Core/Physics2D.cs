// Stand-in for Unity's 2D physics: Collider2D shapes (box, circle, polygon) with bounds and point tests, Rigidbody2D state, Physics2D queries, and the trigger enter/stay/exit messages the loop sends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal Vector2 Center { get { var p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); return new Vector2(p.x, p.y); } }
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        /// World half extents of the shape's axis-aligned box.
        internal virtual Vector2 HalfExtents { get { return Vector2.zero; } }
        internal virtual float Radius { get { return -1f; } }   // >= 0 for circles

        public Bounds bounds
        {
            get { var c = Center; var h = HalfExtents; return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f)); }
        }
        /// <summary>
        /// The point test uses the shape's axis-aligned box and ignores the transform's rotation,
        /// so a rotated BoxCollider2D tests like an unrotated one; Unity tests the rotated shape.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            var c = Center; var h = HalfExtents;
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }
        public bool IsTouching(Collider2D other) { return other != null && Physics2D.Overlaps(this, other); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }
        internal override Vector2 HalfExtents { get { var s = Scale; return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float Radius { get { var s = Scale; return radius * Math.Max(s.x, s.y); } }
        internal override Vector2 HalfExtents { get { var r = Radius; return new Vector2(r, r); } }
        public override bool OverlapPoint(Vector2 point) { return (point - Center).magnitude <= Radius; }
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
        public Vector2[] points { get { return (Vector2[])paths[0].Clone(); } set { paths[0] = (Vector2[])value.Clone(); } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points) { pathCount = Math.Max(pathCount, index + 1); paths[index] = (Vector2[])points.Clone(); }
        public int GetTotalPointCount() { return paths.Sum(p => p.Length); }

        IEnumerable<Vector2> WorldPoints(Vector2[] path) { return path.Select(p => { var w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f)); return new Vector2(w.x, w.y); }); }
        internal override Vector2 HalfExtents
        {
            get
            {
                var all = paths.SelectMany(WorldPoints).ToList();
                if (all.Count == 0) return Vector2.zero;
                var c = Center;
                return new Vector2(all.Max(p => Math.Abs(p.x - c.x)), all.Max(p => Math.Abs(p.y - c.y)));
            }
        }
        public override bool OverlapPoint(Vector2 point)
        {
            bool inside = false;   // even-odd rule over every path
            foreach (var path in paths)
            {
                var w = WorldPoints(path).ToArray();
                for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                    if ((w[i].y > point.y) != (w[j].y > point.y) && point.x < (w[j].x - w[i].x) * (point.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                        inside = !inside;
            }
            return inside;
        }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public bool simulated { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get { var p = transform.position; return new Vector2(p.x, p.y); } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        /// <summary>
        /// Moves the body at once by setting its transform, whereas Unity's MovePosition moves the
        /// body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
        public void Sleep() { velocity = Vector2.zero; }
        /// <summary>
        /// Empty body: nothing changes here, whereas Unity wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
    }

    /// 3D rigidbody state (no 3D physics runs).
    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
        /// Layers past Unity's built-in ones are numbered in the order the game first names them.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool callbacksOnDisable { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        static List<Collider2D> Active(int layerMask)
        {
            return Engine.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)).ToList();
        }

        /// <summary>
        /// Polygons take part only through their axis-aligned bounding box, and edges that only
        /// touch do not count as overlapping; Unity tests the real shapes.
        /// </summary>
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center;
            float ra = a.Radius, rb = b.Radius;
            if (ra >= 0f && rb >= 0f) return (ca - cb).magnitude < ra + rb;
            if (ra >= 0f || rb >= 0f)
            {
                var circle = ra >= 0f ? a : b; var box = ra >= 0f ? b : a;
                Vector2 cc = circle.Center, bc = box.Center, h = box.HalfExtents;
                var closest = new Vector2(Mathf.Clamp(cc.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(cc.y, bc.y - h.y, bc.y + h.y));
                return (cc - closest).magnitude < circle.Radius;
            }
            Vector2 ha = a.HalfExtents, hb = b.HalfExtents;
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        /// One physics step (after FixedUpdate): moves bodies by their velocity and sends OnTriggerEnter2D/Stay2D/Exit2D.
        internal static void Step()
        {
            // Only velocity moves bodies here: gravity, gravityScale, drag, mass and constraints
            // such as FreezePositionX are ignored, and colliders do not push each other apart,
            // unlike Unity's simulation.
            foreach (Rigidbody2D rb in Engine.FindAll(typeof(Rigidbody2D)).ToList())
                if (rb.simulated && rb.bodyType != RigidbodyType2D.Static && rb.velocity != Vector2.zero)
                    rb.position += rb.velocity * Time.fixedDeltaTime;

            var cols = Engine.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // A trigger pair is found even when neither object has a Rigidbody2D, whereas
                    // Unity needs one on at least one side. Overlaps without a trigger send no
                    // OnCollision messages here.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlaps(a, b))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider2D, Collider2D>(a, b) : new KeyValuePair<Collider2D, Collider2D>(b, a));
                }
            var before = contacts;
            contacts = now;
            foreach (var p in now) Message(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in before) if (!now.Contains(p)) Message(p, "OnTriggerExit2D");
        }

        static void Message(KeyValuePair<Collider2D, Collider2D> p, string message)
        {
            if (!p.Key.gameObject.destroyed) Engine.SendToObject(p.Key.gameObject, message, p.Value);
            if (!p.Value.gameObject.destroyed) Engine.SendToObject(p.Value.gameObject, message, p.Key);
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return Active(layerMask).Where(c => c.OverlapPoint(point)).ToArray(); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }
        /// Hits against each collider's bounding box, nearest first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Active(layerMask))
            {
                Vector2 ctr = c.Center, h = c.HalfExtents;
                float tmin = 0f, tmax = distance;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y, lo = (axis == 0 ? ctr.x : ctr.y) - (axis == 0 ? h.x : h.y), hi = lo + 2f * (axis == 0 ? h.x : h.y);
                    if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                    if (tmin > tmax) miss = true;
                }
                // The normal is always the reversed ray direction, whereas Unity gives the surface
                // normal of the shape at the hit point.
                if (!miss) hits.Add(new RaycastHit2D { collider = c, point = origin + d * tmin, distance = tmin, normal = -d, fraction = float.IsInfinity(distance) ? 0f : tmin / distance });
            }
            return hits.OrderBy(x => x.distance).ToArray();
        }

        internal static void ResetState() { contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>(); }
    }
}
