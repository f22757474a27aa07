// Stand-in for Ultimate Isometric Toolkit's core (Assets.UltimateIsometricToolkit.Scripts.Core/.Utils):
// IsoTransform holds an isometric Position and Size and keeps transform.position in sync (through the active
// SortingStrategy's Resolve, else by Isometric.IsoToUnitySpace keeping z); Depth is the Unity z used for drawing
// order. A move of the transform by someone else (a PolyNav agent walking it) is taken back into Position (keeping
// the iso height) at the end of the frame. SortingStrategy (the game's IsoSizeSorting/IsoTopologicalSorting derive
// from it) sorts its entities each frame after a change. Isometric converts iso space to Unity space.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.UltimateIsometricToolkit.Scripts.Utils
{
    public static class Isometric
    {
        static readonly float Cos30 = (float)Math.Cos(Math.PI / 6), Sin30 = 0.5f;

        // Iso (x, y up, z) to Unity space: x across the screen, y up the screen, z the depth (further back = larger).
        public static Vector3 IsoToUnitySpace(this Vector3 isoVector)
        {
            return new Vector3((isoVector.x - isoVector.z) * Cos30,
                               isoVector.y + (isoVector.x + isoVector.z) * Sin30,
                               isoVector.x + isoVector.z - isoVector.y);
        }

        // The iso point at the given height shown at the Unity point's x and y.
        internal static Vector3 UnityToIso(Vector3 unity, float isoHeight)
        {
            float xMinusZ = unity.x / Cos30, xPlusZ = (unity.y - isoHeight) / Sin30;
            return new Vector3((xPlusZ + xMinusZ) / 2f, isoHeight, (xPlusZ - xMinusZ) / 2f);
        }
    }
}

namespace Assets.UltimateIsometricToolkit.Scripts.Core
{
    using Assets.UltimateIsometricToolkit.Scripts.Utils;

    public class IsoTransform : MonoBehaviour
    {
        [SerializeField] Vector3 _position;
        [SerializeField] Vector3 _size = new Vector3(1, 1, 1);
        SortingStrategy resolvedBy;
        Vector2 placed;   // the transform's x and y as Position last placed it

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; Resolve(); }
        }

        public Vector3 Size
        {
            get { return _size; }
            set { _size = new Vector3(Math.Max(0f, value.x), Math.Max(0f, value.y), Math.Max(0f, value.z)); Resolve(); }
        }

        public Vector3 Min { get { return _position - _size / 2f; } }
        public Vector3 Max { get { return _position + _size / 2f; } }

        // Drawing depth: the Unity z of the transform.
        public float Depth
        {
            get { return transform.position.z; }
            set { var p = transform.position; p.z = value; transform.position = p; }
        }

        void OnEnable() { Resolve(); }

        void LateUpdate()
        {
            Vector2 now = transform.position;
            if (now != placed) Position = Isometric.UnityToIso(transform.position, _position.y);
        }

        void OnDisable()
        {
            if (resolvedBy != null) { resolvedBy.Remove(this); resolvedBy.MarkDirty(); }
            resolvedBy = null;
        }

        void Resolve()
        {
            var strategy = SortingStrategy.Current;
            if (strategy != null && isActiveAndEnabled)
            {
                if (resolvedBy != null && resolvedBy != strategy) resolvedBy.Remove(this);
                strategy.Resolve(this);
                resolvedBy = strategy;
                strategy.MarkDirty();
                placed = transform.position;
                return;
            }
            var pos = Isometric.IsoToUnitySpace(_position);
            pos.z = transform.position.z;
            transform.position = pos;
            placed = pos;
        }
    }

    public abstract class SortingStrategy : MonoBehaviour
    {
        static readonly List<SortingStrategy> active = new List<SortingStrategy>();
        bool dirty;

        internal static SortingStrategy Current
        {
            get { active.RemoveAll(s => s == null); return active.Count > 0 ? active[active.Count - 1] : null; }
        }

        public abstract void Resolve(IsoTransform isoTransform);
        public abstract void Remove(IsoTransform isoTransform);
        public abstract IEnumerable<IsoTransform> Entities { get; }
        public abstract void Sort();

        internal void MarkDirty() { dirty = true; }

        protected virtual void OnEnable()
        {
            active.Add(this);
            foreach (var iso in FindObjectsOfType<IsoTransform>()) iso.Position = iso.Position;
        }

        protected virtual void OnDisable() { active.Remove(this); }

        protected virtual void Update()
        {
            if (!dirty) return;
            dirty = false;
            Sort();
        }
    }
}
