// Stand-in for UnityEngine.Application, Screen and SystemInfo: the host's platform, paths, language and URLs/quit requests recorded as state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string stack, LogType type) { var h = logMessageReceived; if (h != null) h(text, stack, type); }

        /// <summary>
        /// Settable here, with a fixed default; Unity reports platform and internetReachability as
        /// read-only values.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Fixed values here. Unity gives true for isEditor inside the Editor, and false for
        /// isPlaying outside play mode there.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isFocused { get; set; } = true;
        public static string productName { get; set; } = "Welravia";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "";
        public static string version { get; set; } = "";
        public static string unityVersion { get { return "stand-in"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        static SystemLanguage? language;
        /// <summary>
        /// Unity's systemLanguage is read-only. Here a set value wins, and otherwise the language
        /// comes from the current UI culture.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return language ?? FromCulture(CultureInfo.CurrentUICulture); } set { language = value; } }
        static SystemLanguage FromCulture(CultureInfo c)
        {
            if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            if (c.TwoLetterISOLanguageName == "iv" || c.TwoLetterISOLanguageName.Length == 0) return SystemLanguage.English;
            SystemLanguage l;
            try { return Enum.TryParse(CultureInfo.GetCultureInfo(c.TwoLetterISOLanguageName).EnglishName, out l) ? l : SystemLanguage.Unknown; }
            catch (CultureNotFoundException) { return SystemLanguage.Unknown; }
        }

        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }

        /// URLs the game asked to open (nothing is opened).
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("[Application.OpenURL] " + url); }

        /// Set once the game asked to quit (the stand-in does not end the process).
        public static bool QuitRequested { get; private set; }
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Debug.Log("[Application.Quit] " + exitCode);
            foreach (var g in Engine.LiveObjects().ToList())
                foreach (var c in g.components.ToArray()) if (c is MonoBehaviour) Engine.Send(c, "OnApplicationQuit");
        }

        internal static void ResetState() { OpenedURLs.Clear(); QuitRequested = false; targetFrameRate = -1; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, and SetResolution applies at once; Unity's width and height are
        /// read-only, and a new resolution applies at frame end.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 160f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name is used here; Unity returns a hardware-derived unique identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return Environment.OSVersion.Platform.ToString(); } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
