/*
 * Checks on every GUI pass, on any platform but FireOS, whether the main expansion file is
 * present, and downloads it if storage read permission is granted. Start marks the data as missing
 * and gets the downloader. OnGUI runs CheckOBBFiles unless the permission popup is open. The
 * popup's grant button requests permission: a grant reloads the scene, and a denial swaps in the
 * denied popup. The static flag lets other code see whether the main file has been found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObbAndPermissionCheck : MonoBehaviour
{
    /// <summary>
    /// Starts false, so on FireOS it never reports missing data. Start sets it true, and
    /// CheckOBBFiles clears it once the main file path exists.
    /// </summary>
    public static bool obbFileNotAvailable = false;
    public GameObject permissionPopup;
    public GameObject permissionDeniedPopup;

    private IGooglePlayObbDownloader m_obbDownloader = null;

    private const string STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    // Use this for initialization
    void Start()
    {
        if (MobileGameFramework.CurrentPlatform.instance.platform != MobileGameFramework.CurrentPlatform.FIREOS)
        {
            obbFileNotAvailable = true;
            // Assigned only off FireOS; OnGUI repeats the same platform check, so CheckOBBFiles
            // never runs with this still null.
            m_obbDownloader = GooglePlayObbDownloadManager.GetGooglePlayObbDownloader();
            m_obbDownloader.PublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
        }
    }

    void OnGUI()
    {
        if (MobileGameFramework.CurrentPlatform.instance.platform != MobileGameFramework.CurrentPlatform.FIREOS)
        {
            // Checking pauses while the request popup is open, so the popup is not re-shown and no
            // download starts behind it.
            if (permissionPopup.activeSelf)
                return;

            CheckOBBFiles();
        }
    }

    private void CheckOBBFiles()
    {
        GUIStyle errorStyle = new GUIStyle();
        errorStyle.fontSize = 50;
        errorStyle.normal.textColor = new Color(1, 0, 0);

        if (!GooglePlayObbDownloadManager.IsDownloaderAvailable())
        {
            GUI.Label(new Rect(100, 100, Screen.width - 10, Screen.height - 10), "GooglePlayDownloader not available!", errorStyle);
        }
        else
        {
            // Null is turned into the empty string, so both mean there is no expansion path and
            // nothing further happens.
            var expPath = m_obbDownloader.GetExpansionFilePath() ?? string.Empty;
            if (expPath != string.Empty)
            {
                string mainPath = m_obbDownloader.GetMainOBBPath() ?? string.Empty;
                string patchPath = m_obbDownloader.GetPatchOBBPath() ?? string.Empty;

                if (mainPath == string.Empty)
                {
                    if (CheckPermissions())
                    {
                        m_obbDownloader.FetchOBB();
                    }
                    else
                    {
                        // Once the player has denied, the denied popup stays up and the request
                        // popup does not come back.
                        if (!permissionDeniedPopup.activeSelf)
                        {
                            permissionPopup.SetActive(true);
                        }
                    }
                }
                else
                {
                    obbFileNotAvailable = false;
                }
            }
        }
    }

    private bool CheckPermissions()
    {
        return AndroidPermissionsManager.IsPermissionGranted(STORAGE_PERMISSION);
    }

    public void OnGrantButtonPress()
    {
        AndroidPermissionsManager.RequestPermission(new[] { STORAGE_PERMISSION }, new AndroidPermissionCallback(
            grantedPermission =>
            {
                PermissionGranted();
            },
            deniedPermission =>
            {
                OpenDeniedPopup();
            },
            deniedPermissionAndDontAskAgain =>
            {
                OpenDeniedPopup();
            }
        ));
    }

    public void QuitButtonPressed()
    {
        Application.Quit();
    }

    private void OpenDeniedPopup()
    {
        permissionPopup.SetActive(false);
        permissionDeniedPopup.SetActive(true);
    }

    private void PermissionGranted()
    {
        permissionPopup.SetActive(false);

        // Reloading the active scene runs Start again, so the check repeats now that permission is
        // granted.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
