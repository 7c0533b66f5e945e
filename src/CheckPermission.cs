/*
 * Keeps the player out of the main menu until Android grants read access to external storage.
 * Start waits briefly, reads the device SDK level and subscribes to the permission-result event.
 * It then loops: if the permission is granted it loads MainMenu; if not, it shows a popup, waits
 * for that popup's callback, sends the request and waits for the result callback. Each round ends
 * with a half-second pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Check if permission was given to read the Android file system
/// </summary>
public class CheckPermission : MonoBehaviour{

    /// <summary>
    /// Go to specific scene by build index
    /// </summary>
    /// <param name="id"></param>
    public void GotoLevel(int id)
    {
        Debug.Log("Go to level::"+id);
        SceneManager.LoadScene(id);
    }

    /// <summary>
    /// These flags are set by the callbacks and polled by the Start loop, which clears each one
    /// once it has seen it.
    /// </summary>
    private bool _check = false;
    private bool _message = false;
    AN_Permission _permission = AN_Permission.READ_EXTERNAL_STORAGE;

    IEnumerator Start()
    {
        Debug.Log("Start permission check");
        yield return new WaitForSeconds(.2f);
        var sdkLevel = GetSDKInt();

        Debug.Log("SDK level::" + sdkLevel);
        PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
        yield return new WaitForSeconds(.2f);
        while (true)
        {
            if (PermissionsManager.IsPermissionGranted(_permission))
            {
                Debug.Log("Load Main menu");
                SceneManager.LoadScene("MainMenu");
            }
            else if(sdkLevel<23)
            {
                // Below SDK level 23, a one-button message is shown; closing it sets _message, so
                // the loop moves on to the request.
                AndroidMessage message = AndroidMessage.Create(string.Empty,
                    "The Game requires permission to access the data Storage for the game files. Please, grant access to continue playing.", "CONTINUE");
                message.ActionComplete += OnMessageClose;
            }
            else if (PermissionsManager.ShouldShowRequestPermission(_permission))
            {
                // When ShouldShowRequestPermission is true, the same one-button explanation comes
                // before the request.
                AndroidMessage message = AndroidMessage.Create(string.Empty,
                    "The Game requires permission to access the data Storage for the game files. Please, grant access to continue playing.", "CONTINUE");
                message.ActionComplete += OnMessageClose;
            }
            else
            {
                // When neither case holds, a dialog offers SETTINGS (YES) or EXIT (NO), and
                // OnDialogClose handles the choice.
                AndroidDialog p = AndroidDialog.Create(string.Empty,
                    "The Game requires permission to access the data Storage for the game files. Please, grant access to continue playing.",
                    "SETTINGS", "EXIT");
                p.ActionComplete += OnDialogClose;
            }
            // Holds the request back until a popup callback sets _message, so it is not sent while
            // the popup is still open.
            while (!_message)
            {
                yield return new WaitForEndOfFrame();
                Debug.Log("Message wait callback");
            }

            _message = false;
            Debug.Log("Request permission READ_EXTERNAL_STORAGE");
            // The result comes back through the static event subscribed in Start, whose handler
            // sets _check.
            SA.Common.Pattern.Singleton<PermissionsManager>.Instance.RequestPermissions(_permission);
            while (!_check)
            {
                yield return new WaitForEndOfFrame();
                Debug.Log("Request wait callback");
            }
            _check = false;
            yield return new WaitForSeconds(.5f);
        }
    }

    private int GetSDKInt()
    {
        // Reads android.os.Build.VERSION.SDK_INT through JNI; the using block disposes the Java
        // class reference.
        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            return version.GetStatic<int>("SDK_INT");
        }
    }


    /// <summary>
    /// YES opens this app's details page in the system settings, and NO quits. Either way _message
    /// is set, so Start goes on to the permission request.
    /// </summary>
    private void OnDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                Debug.Log("Settings button pressed");
                AndroidNativeUtility.OpenSettingsPage("android.settings.APPLICATION_DETAILS_SETTINGS");
                break;
            case AndroidDialogResult.NO:
                Application.Quit();
                Debug.Log("Ok button pressed");
                break;
        }
        _message = true;
    }

    private void OnMessageClose(AndroidDialogResult result)
    {
        _message = true;
    }
    /// <summary>
    /// Sets _check on both success and failure, so the Start loop checks the permission again on
    /// its next pass.
    /// </summary>
    private void HandleActionPermissionsRequestCompleted(AN_GrantPermissionsResult res)
    {
        Debug.Log("HandleActionPermissionsRequestCompleted::" + res.IsSucceeded);
        if (res.IsFailed)
        {
            Debug.Log("Permission request error::" + res.Error);
        }
        _check = true;
    }
}
