// Stand-in for Stan's Assets' GooglePlayConnection: signing in to Google Play.
// This machine has no network, so Google Play never signs in: State is always STATE_DISCONNECTED,
// and each Connect reports, on the next frame (a coroutine on the connection's object), a failed
// connection with code NETWORK_ERROR through ActionConnectionResultReceived. ActionPlayerConnected
// and ActionPlayerDisconnected are never raised.
using System;
using System.Collections;
using UnityEngine;

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static event Action ActionPlayerConnected;

    public static event Action ActionPlayerDisconnected;

    public static GPConnectionState State
    {
        get { return GPConnectionState.STATE_DISCONNECTED; }
    }

    public void Connect()
    {
        Debug.Log("GooglePlayConnection: connect (no network)");
        StartCoroutine(FailNextFrame());
    }

    public void Connect(string accountName)
    {
        Debug.Log("GooglePlayConnection: connect as " + accountName + " (no network)");
        StartCoroutine(FailNextFrame());
    }

    public void Disconnect()
    {
        Debug.Log("GooglePlayConnection: disconnect (not connected)");
    }

    private IEnumerator FailNextFrame()
    {
        yield return null;
        if (ActionConnectionResultReceived != null)
        {
            ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.NETWORK_ERROR));
        }
    }
}
