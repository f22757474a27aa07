// Stand-in for UnityEngine.WWW: local file:// URLs are read; nothing is downloaded from the network, so any other URL completes with an error.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data = new byte[0];
        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
            else error = "Cannot resolve destination host: " + url + " (the stand-in has no network)";
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    // Stand-in for Unity's immediate-mode GUI: OnGUI is never sent (nothing is drawn), so no control is ever pressed.
    public sealed class GUILayoutOption { }
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
    }
}
