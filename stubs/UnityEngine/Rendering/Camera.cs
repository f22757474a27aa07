// Stand-in for UnityEngine's Camera (no rendering: it holds its settings and maps screen, viewport and world
// points through its position, rotation and orthographic size or field of view), plus Graphics (Blit has no
// pixels to copy) and Gizmos (draw calls do nothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Cameras join a static list when enabled and leave it when disabled or destroyed, and the
    /// list is emptied whenever Engine.Resetting fires. Camera.main and allCameras are read from
    /// that list, so a camera counts only while it is enabled.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> enabledCameras = new List<Camera>();
        static Camera() { Engine.Resetting += () => enabledCameras.Clear(); }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public int targetDisplay { get; set; }
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set { float w = Screen.width, h = Screen.height; rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        float aspectOverride = -1f;
        public float aspect { get { return aspectOverride > 0f ? aspectOverride : pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f; } set { aspectOverride = value; } }
        public void ResetAspect() { aspectOverride = -1f; }

        /// The first enabled camera tagged MainCamera.
        public static Camera main { get { return enabledCameras.FirstOrDefault(c => c != null && c.CompareTag("MainCamera")); } }
        /// The camera rendering right now: nothing renders here, so always null.
        public static Camera current { get { return null; } }
        public static Camera[] allCameras { get { return enabledCameras.Where(c => c != null).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        void OnEnable() { if (!enabledCameras.Contains(this)) enabledCameras.Add(this); }
        void OnDisable() { enabledCameras.Remove(this); }
        void OnDestroy() { enabledCameras.Remove(this); }

        float HalfHeightAt(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        /// Viewport (0..1, 0..1, distance along the view) to world.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeightAt(v.z), hw = hh * aspect;
            var local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfHeightAt(local.z), hw = hh * aspect;
            if (hh == 0f || hw == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }

        /// <summary>
        /// Does nothing in this stub; Unity renders the camera's view into its target here.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// Copies only the settings listed below plus position and rotation; Unity's CopyFrom also
        /// sets this camera's layer to the other camera's, which this stub leaves unchanged.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
            backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; targetTexture = other.targetTexture; rect = other.rect;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }

    public static class Graphics
    {
        /// No pixels exist here; the call is counted so a caller can tell the effect ran.
        public static int blitCount { get; private set; }
        public static void Blit(Texture source, RenderTexture dest) { blitCount++; }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { blitCount++; }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { blitCount++; }
        public static void Blit(Texture source, Material mat) { blitCount++; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
