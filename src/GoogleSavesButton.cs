/*
 * Shows a saved-games button either at once or when Activate is called. With ActivatedAtStart, the
 * button is full size from the start and is enabled and white only if Google Play is connected
 * during Start. Otherwise it starts at zero scale, and Activate enables it and grows it in.
 * ShowGoogleSavesUI opens the plugin's saved-games screen, and its third argument follows
 * ActivatedAtStart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GoogleSavesButton : MonoBehaviour
{
    public RectTransform ButtonT;
    public bool ActivatedAtStart = false;

    private Button _button;
    private Image _img;

    // Use this for initialization
    void Start()
    {
        // Also searches this object itself and inactive children, so ButtonT may become this
        // object's own RectTransform and replaces any value set in the Inspector.
        ButtonT = GetComponentInChildren<RectTransform>(true);
        _button = GetComponentInChildren<Button>(true);
        _img = GetComponentInChildren<Image>(true);

        if (ActivatedAtStart)
        {
            ButtonT.localScale = Vector3.one;

            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                _button.interactable = true;
                _img.color = Color.white;
            }
            else
            {
                _button.interactable = false;
                _img.color = Color.gray;
            }
        }
        else
        {
            ButtonT.localScale = Vector3.zero;
        }
    }

    public void Activate()
    {
        _button.interactable = true;
        ButtonT.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
    }

    public void ShowGoogleSavesUI()
    {
        Debug.Log("ENGINE= Show Google saves UI");

        if (ActivatedAtStart)
            GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Saves", 100, true, true);
        else
            GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Saves", 100, false, true);
    }
}
