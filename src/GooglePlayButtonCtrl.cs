/*
 * Drives a Google Play sign-in button and a saved-games button from the polled connection state.
 * Start hides the sign-in button and greys out the saves button. A chain of coroutines then waits
 * for activation and grows the button in. After that it alternates between waiting for a
 * connection and waiting for a disconnection, and recolors both buttons at each change.
 * ConnectDisconnect toggles the connection and stores the choice in the same preference that
 * GooglePlayKarma reads when it starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;

public class GooglePlayButtonCtrl : MonoBehaviour
{
    public Button GPButton;
    public RectTransform ButtonT;
    public Image ButtonImg;
    /// <summary>
    /// When true, the button appears without any Activate call, once the initial one-second wait is
    /// over.
    /// </summary>
    public bool ActivatedAtStart = false;

    public Button GoogleSavesButton;
    public Image GoogleSavesImage;

    private bool _activated = false;

    void Start()
    {
        ButtonT.localScale = new Vector3(0, 0, 0);
        _activated = ActivatedAtStart;
        StartCoroutine(WaitActivation());
        GoogleSavesButton.interactable = false;
        GoogleSavesImage.color = Color.gray;

    }

    IEnumerator WaitActivation()
    {
        Debug.Log("Wait activation");
        // The one-second delay always runs first, so even an early Activate call shows the button
        // only after it ends.
        yield return new WaitForSeconds(1.0f);
        // Polled at each frame end, so an Activate call takes effect within one frame.
        while (_activated == false)
            yield return new WaitForEndOfFrame();

        GPButton.interactable = true;
        GPButton.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f);
        StartCoroutine(WaitConnection());
        Debug.Log("Activated");
    }

    IEnumerator WaitConnection()
    {
        Debug.Log("Wait connection");
        // Checked once per second, so a new connection can reach the UI up to a second late.
        while (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            yield return new WaitForSeconds(1.0f);

        ButtonImg.DOColor(Color.white, 0.5f);
        GoogleSavesButton.interactable = true;
        GoogleSavesImage.DOColor(Color.white, 0.5f);
        StartCoroutine(WaitDisconnection());
        Debug.Log("Connected");
    }

    IEnumerator WaitDisconnection()
    {
        Debug.Log("Wait disconnection");
        while (GooglePlayConnection.State != GPConnectionState.STATE_DISCONNECTED)
            yield return new WaitForSeconds(1.0f);

        ButtonImg.DOColor(Color.grey, 0.5f);
        GoogleSavesButton.interactable = false;
        GoogleSavesImage.DOColor(Color.gray, 0.5f);
        // Each coroutine starts the other exactly once, so only one of the pair is waiting at any
        // time.
        StartCoroutine(WaitConnection());
        Debug.Log("Disconnected");
    }

    public void ConnectDisconnect()
    {
        // Any state other than connected or disconnected falls through, and the call changes
        // neither the connection nor the preference.
        if (GooglePlayConnection.State == GPConnectionState.STATE_DISCONNECTED)
        {
            GooglePlayKarma.Instance.Connect();
            PlayerPrefs.SetInt("GooglePlayConnectOnStart", 1);
        }
        else if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayKarma.Instance.Disconnect();
            PlayerPrefs.SetInt("GooglePlayConnectOnStart", 0);
        }            
    }

    public void Activate()
    {
        _activated = true;
    }    
}
