// Stand-in for Stan's Assets' AndroidNativeUtility. There is no Android system here: opening a
// settings page is logged.
using UnityEngine;

public static class AndroidNativeUtility
{
    public static void OpenSettingsPage(string action)
    {
        Debug.Log("AndroidNativeUtility: open settings page " + action);
    }
}
