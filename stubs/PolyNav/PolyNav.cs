// Stand-in for PolyNav (PolyNav): PolyNav2D is the walkable map (its master polygon, from a PolygonCollider2D on
// the same object or set directly, minus the enabled obstacles' polygons; no polygon = open everywhere);
// PolyNavAgent walks its transform in a straight line to a destination each frame (slowing down near it) and
// reports arrival through the SetDestination callback and OnDestinationReached, or an invalid goal through
// callback(false) and OnDestinationInvalid. PolyNavObstacle carves a polygon out of the map.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PolyNav
{
    public class PolyNav2D : MonoBehaviour
    {
        public Vector2[] masterPolygon;            // world points; null = open
        public bool generateOnStart = true;

        void Awake() { if (generateOnStart) GenerateMap(true); }

        public void GenerateMap(bool generateMaster = true)
        {
            if (!generateMaster && masterPolygon != null) return;
            var col = GetComponent<PolygonCollider2D>();
            if (col == null) return;
            var pts = col.points;
            masterPolygon = new Vector2[pts.Length];
            for (int i = 0; i < pts.Length; i++) masterPolygon[i] = transform.TransformPoint(pts[i] + col.offset);
        }

        public bool PointIsValid(Vector2 point)
        {
            if (masterPolygon != null && masterPolygon.Length >= 3 && !Inside(masterPolygon, point)) return false;
            foreach (var o in PolyNavObstacle.all)
                if (o != null && o.isActiveAndEnabled && Inside(o.WorldPoints(), point)) return false;
            return true;
        }

        internal static bool Inside(Vector2[] poly, Vector2 p)
        {
            if (poly == null || poly.Length < 3) return false;
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class PolyNavObstacle : MonoBehaviour
    {
        internal static readonly List<PolyNavObstacle> all = new List<PolyNavObstacle>();
        public Vector2[] points;                   // local points; null = a PolygonCollider2D's on this object
        public float extraOffset;

        void OnEnable() { if (!all.Contains(this)) all.Add(this); }
        void OnDisable() { all.Remove(this); }

        internal Vector2[] WorldPoints()
        {
            var local = points;
            Vector2 offset = Vector2.zero;
            if (local == null)
            {
                var col = GetComponent<PolygonCollider2D>();
                if (col == null) return null;
                local = col.points;
                offset = col.offset;
            }
            var world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint(local[i] + offset);
            return world;
        }
    }

    public class PolyNavAgent : MonoBehaviour
    {
        [NonSerialized] public PolyNav2D map;     // set at run time: a prefab holds no scene's map (no placeholder)
        public float maxSpeed = 3.5f;
        public float stoppingDistance = 0.1f;
        public float slowingDistance = 1f;

        public event System.Action OnDestinationReached;
        public event System.Action OnDestinationInvalid;

        [NonSerialized] public Vector2 primeGoal;
        Action<bool> reachedCallback;
        bool hasGoal;
        Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public bool hasPath { get { return hasGoal; } }
        public float remainingDistance { get { return hasGoal ? Vector2.Distance(position, primeGoal) : 0f; } }
        public float currentSpeed { get { return velocity.magnitude; } }
        public Vector2 movingDirection { get { return hasGoal ? (primeGoal - position).normalized : Vector2.zero; } }

        /// <summary>
        /// Only the goal itself is checked against the map. The walk then heads straight at it and
        /// passes through any obstacle in between, whereas PolyNav plans a path around obstacles.
        /// </summary>
        public bool SetDestination(Vector2 goal, Action<bool> callback = null)
        {
            if (map != null && !map.PointIsValid(goal))
            {
                Stop();
                if (callback != null) callback(false);
                if (OnDestinationInvalid != null) OnDestinationInvalid();
                return false;
            }
            primeGoal = goal;
            reachedCallback = callback;
            if (Vector2.Distance(position, goal) <= stoppingDistance) { Arrive(); return true; }
            hasGoal = true;
            return true;
        }

        public void Stop()
        {
            hasGoal = false;
            velocity = Vector2.zero;
            reachedCallback = null;
        }

        void Update()
        {
            if (!hasGoal) return;
            float dt = Time.deltaTime;
            Vector2 pos = position;
            Vector2 toGoal = primeGoal - pos;
            float dist = toGoal.magnitude;
            float speed = maxSpeed;
            if (slowingDistance > 0f && dist < slowingDistance) speed = Math.Max(maxSpeed * dist / slowingDistance, maxSpeed * 0.05f);
            float step = speed * dt;
            if (step >= dist) { velocity = dt > 0 ? toGoal / dt : Vector2.zero; position = primeGoal; }
            else { velocity = toGoal / dist * speed; position = pos + velocity * dt; }
            if (Vector2.Distance(position, primeGoal) <= stoppingDistance) Arrive();
        }

        void Arrive()
        {
            var cb = reachedCallback;
            hasGoal = false;
            velocity = Vector2.zero;
            reachedCallback = null;
            if (cb != null) cb(true);
            if (OnDestinationReached != null) OnDestinationReached();
        }

        void Awake() { Stop(); }           // a copy made by Instantiate does not inherit a walk
        void OnDisable() { Stop(); }
    }
}
