// Stand-in for Stan's Assets' PermissionsManager: Android runtime permissions.
// There is no Android system here. Whether permissions are granted is the host-settable
// PermissionsGranted (true by default: the storage is readable on this machine). RequestPermissions
// answers on the next frame (a coroutine on the manager's object) through
// ActionPermissionsRequestCompleted with that answer. ShouldShowRequestPermission is true for a
// permission whose last request was denied, as Android answers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PermissionsManager : SA.Common.Pattern.Singleton<PermissionsManager>
{
    /// <summary>Host-facing: whether the player grants every permission.</summary>
    public static bool PermissionsGranted = true;

    private static readonly HashSet<AN_Permission> _denied = new HashSet<AN_Permission>();

    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

    internal static void Clear()
    {
        _denied.Clear();
    }

    public static bool IsPermissionGranted(AN_Permission permission)
    {
        return PermissionsGranted;
    }

    public static bool ShouldShowRequestPermission(AN_Permission permission)
    {
        return !PermissionsGranted && _denied.Contains(permission);
    }

    public void RequestPermissions(params AN_Permission[] permissions)
    {
        Debug.Log("PermissionsManager: request " + string.Join(", ", permissions));
        StartCoroutine(AnswerNextFrame(permissions));
    }

    private IEnumerator AnswerNextFrame(AN_Permission[] permissions)
    {
        yield return null;
        string error = null;
        foreach (AN_Permission permission in permissions)
        {
            if (PermissionsGranted)
            {
                _denied.Remove(permission);
            }
            else
            {
                _denied.Add(permission);
            }
        }
        if (!PermissionsGranted)
        {
            error = "Denied: " + string.Join(", ", permissions);
        }
        if (ActionPermissionsRequestCompleted != null)
        {
            ActionPermissionsRequestCompleted(new AN_GrantPermissionsResult(error));
        }
    }
}
