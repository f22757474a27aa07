/*
 * Android boot step that loads IntroScene. If the expansion file path and main OBB path are both
 * known, it opens IntroScene at once. Otherwise it makes sure external storage write permission is
 * held, asking the user when needed, then starts the OBB fetch. Next it polls every half second
 * until the main OBB path exists, loads that file and opens IntroScene. A denied permission quits
 * the app, and a load error is only logged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ObbDownloader : MonoBehaviour
{
    private const string m_nextScene = "IntroScene";


    public const string STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";

    IGooglePlayObbDownloader _obbDownloader = null;


    private void Awake()
    {
        _obbDownloader = GooglePlayObbDownloadManager.GetGooglePlayObbDownloader();
        _obbDownloader.PublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
    }


    void Start()
    {
       
        if (ShouldRequestPermission())
        {
            // The coroutine runs on this component, so the boot flow depends on this object
            // staying alive.
            StartCoroutine(this.PermissionRequestCoroutine(STORAGE_PERMISSION));
        }
        else
        {
            SceneManager.LoadScene(m_nextScene);
        }
    }


    public IEnumerator PermissionRequestCoroutine(string permission)
    {
        // Break out if we already have the permission
        if (this.CheckPermissions(permission))
        {
            _obbDownloader.FetchOBB();
            yield return StartCoroutine(LoadObbFile()); 
        }
        else
        {
            // Both flags are set only inside the permission callbacks; gotCallback lets the loop
            // below tell "no answer yet" from "denied".
            bool granted = false;
            bool gotCallback = false;

            AndroidPermissionsManager.RequestPermission(new[] { permission }, new AndroidPermissionCallback(
                (grantedPermission) =>
                {
                    gotCallback = true;
                    granted = true;
                },
                (deniedPermission) =>
                {
                    gotCallback = true;
                    granted = false;
                }));

            // Yields one frame at a time until either callback has run.
            while (!gotCallback)
            {
                yield return null;
            }

            if (granted)
            {
                _obbDownloader.FetchOBB();
                yield return StartCoroutine(LoadObbFile());
            }
            else
            {
                // Denial ends the app; no download is attempted.
                Application.Quit();
            }
        }
    }



    /// <summary>
    /// True when either path is null, so both must be known to skip permission and download.
    /// </summary>
    private bool ShouldRequestPermission()
    {
        // allowed by user but null
        return _obbDownloader.GetExpansionFilePath() == null || _obbDownloader.GetMainOBBPath() == null;
    }

    /// <summary>
    /// On any platform other than Android, including the editor, this always returns true, so the
    /// fetch runs without a prompt.
    /// </summary>
    public bool CheckPermissions(string permission)
    {
        // Return false is we are on Android and don't have the permission
        // Note, the editor and other platforms will skip these checks
        if (Application.platform == RuntimePlatform.Android && !AndroidPermissionsManager.IsPermissionGranted(permission))
        {
            return false;
        }

        return true;
    }





    IEnumerator LoadObbFile()
    {
        // system paused until obbdownload finished 
        string mainPath; 
        do
        {
            // The first check comes after 0.5 s. For example, a path that becomes available at 1.2
            // s is seen on the third pass, at 1.5 s.
            yield return new WaitForSeconds(0.5f);
            mainPath= _obbDownloader.GetMainOBBPath();
            Debug.Log("waiting mainPath " + mainPath);
             
        }
        while (mainPath == null);

        bool downloadStarted = false;
        if (!downloadStarted)
        {
            downloadStarted = true;
            
            string uri = "file://" + mainPath;
            WWW www = WWW.LoadFromCacheOrDownload(uri,0);
           
            yield return www;

            // On error the coroutine ends here and IntroScene is never loaded.
            if (www.error != null)
            {
                Debug.LogError("wwww error " + www.error);
            }
            else
            {
                Debug.Log("load obbfile completed.");
                SceneManager.LoadScene(m_nextScene);
            }
            www.Dispose();
        }
    }


}
