/*
 * Runs the in-game UI canvas: a full-screen Fade image for timed black fades and solid covers,
 * hover tracking that flags the input controller, a help request gated by Pip's state, and a
 * toggle for a main menu prefab loaded once in Awake. MainMenu chains its work through MakeFade,
 * so the menu is shown or torn down only in the fade's completion callback. Instance is set in
 * Awake and cleared in OnDestroy, so callers need it to be set before they use it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UIManagerNew : MonoBehaviour
{
    public static UIManagerNew Instance;
    public Image Fade;
    public HoverTypes HoverType = HoverTypes.None;
    private GameObject _mainMenuHandler;

    private void Awake()
    {
        Instance = this;

        // The menu is created once here and kept, and MainMenu only toggles whether it is active.
        _mainMenuHandler = Instantiate(Resources.Load<GameObject>("Prefabs/UI/IngameMainMenu"));
    }

    private void OnDestroy()
    {
        Instance = null;
    }
    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    public void OnHoverOn(int type)
    {
        // The int is cast without a range check: 0 gives None and 1 gives Button.
        HoverType = (HoverTypes)type;

        InputController.Instance.isHoverUI = true;
    }

    public void OnHoverOff()
    {
        HoverType = HoverTypes.None;

        InputController.Instance.isHoverUI = false;
    }

    public void SetVisible(bool visible)
    {
        GetComponent<Canvas>().enabled = visible;
    }
    public void ActivateCover(bool active, Color color)
    {
        Fade.color = color;
        Fade.gameObject.SetActive(active);
    }

    /// <summary>
    /// With fade true, alpha goes from 0 to 1 and the image stays active as a black cover. With
    /// fade false, alpha goes from 1 to 0 and the image is hidden after the callback runs.
    /// </summary>
    public void MakeFade(bool fade, float duration, Action callback = null)
    {
        Debug.Log("Make fade::" + fade);
        Fade.gameObject.SetActive(true);
        if (fade)
        {
            Fade.color = new Color(0f, 0f, 0f, 0f);
            Fade.DOColor(new Color(0f, 0f, 0f, 1f), duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                Helpers.InvokeIfNotNull(callback, false);
            });
        }
        else
        {
            Fade.color = new Color(0f, 0f, 0f, 1f);
            Fade.DOColor(new Color(0f, 0f, 0f, 0f), duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                Helpers.InvokeIfNotNull(callback, false);
                Fade.gameObject.SetActive(false);
            });
        }

    }

    public void Help() {
		Debug.Log ("Help");
		if (Globals.Instance.GameMode == Globals.GameModes.Game) {
			// In Game mode, help waits until Pip is idle with no queued commands; other modes always
			// show it.
			if (Pip.Instance.State != Pip.States.Idle || Pip.Instance.CommandsCount != 0)
            {
                return;
            }
        }
        HelpManager.Instance.ShowHelp();
    }

    public void MainMenu()
    {
        Debug.Log("Show main menu");
        // Outside Game mode the menu is never toggled.
        if (Globals.Instance.GameMode != Globals.GameModes.Game)
        {
            return;
        }
        if (!_mainMenuHandler.activeSelf)
        {
            MakeFade(true, 1f, () => {
                _mainMenuHandler.SetActive(true);
                // At 1920x1080 the aspect is 1.778, and 1.778/1.33 is about 1.34, so Back is
                // scaled against a 4:3 baseline.
                float relation = ((float)Camera.main.pixelWidth / Camera.main.pixelHeight) / 1.33f;
                _mainMenuHandler.transform.Find("Back").localScale = new Vector3(relation, relation, 1f);
                SoundManager.Instance.Mute(true);
                tk2dSpriteAnimator[] animators = _mainMenuHandler.GetComponentsInChildren<tk2dSpriteAnimator>();
                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].Play();
                }
                _mainMenuHandler.GetComponent<AudioSource>().Play();
                GetComponent<Canvas>().enabled = false;
            });
        }
        else if (_mainMenuHandler.GetComponent<AudioSource>().isPlaying)
        {
            // The menu's audio is started in the opening callback, so its playing state marks the
            // menu as open. Closing turns the canvas back on before fading, then stops the
            // animators and audio and hides the menu.
            GetComponent<Canvas>().enabled = true;
            MakeFade(false, 1f, () => {
                FollowingCamera.Instance.enabled = true;
                SoundManager.Instance.Mute(false);
                tk2dSpriteAnimator[] animators = _mainMenuHandler.GetComponentsInChildren<tk2dSpriteAnimator>();
                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].Stop();
                }
                _mainMenuHandler.GetComponent<AudioSource>().Stop();
                _mainMenuHandler.SetActive(false);
            });
        }
    }

    public enum HoverTypes
    {
        None,
        Button
    }
}
