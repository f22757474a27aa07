// Stand-in for the Android plugins the game calls (global namespace): AndroidPermissionsManager /
// AndroidPermissionCallback and GooglePlayObbDownloadManager / IGooglePlayObbDownloader. It answers as a device
// where every permission is granted and the expansion (OBB) file is already present.
using System;
using System.IO;
using UnityEngine;

public class AndroidPermissionCallback
{
    readonly Action<string> onGranted, onDenied;
    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        onGranted = onGrantedCallback;
        onDenied = onDeniedCallback;
    }
    public virtual void OnPermissionGranted(string permissionName) { if (onGranted != null) onGranted(permissionName); }
    public virtual void OnPermissionDenied(string permissionName) { if (onDenied != null) onDenied(permissionName); }
}

public static class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permissionName) { return true; }
    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (var p in permissionNames) callback.OnPermissionGranted(p);
    }
}

public interface IGooglePlayObbDownloader
{
    string PublicKey { get; set; }
    string GetExpansionFilePath();
    string GetMainOBBPath();
    string GetPatchOBBPath();
    void FetchOBB();
}

public static class GooglePlayObbDownloadManager
{
    public static IGooglePlayObbDownloader GetGooglePlayObbDownloader() { return new PresentObb(); }

    // The expansion file is already on the device (under the persistent data folder).
    sealed class PresentObb : IGooglePlayObbDownloader
    {
        public string PublicKey { get; set; }
        public string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "Android", "obb", Application.identifier); }
        public string GetMainOBBPath() { return Path.Combine(GetExpansionFilePath(), "main." + Application.version + "." + Application.identifier + ".obb"); }
        public string GetPatchOBBPath() { return null; }
        public void FetchOBB() { }
    }
}
