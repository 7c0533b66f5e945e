/*
 * Toggles an in-game menu through the Escape key or Resume, using two flags. _opened records which
 * side the menu is on, and _process blocks new toggles from the first press until the last fade
 * callback. Opening covers the screen with a fade, shows the menu objects, mutes game sound and
 * then fades back in to start the menu music and sprite animators. Closing reverses this inside
 * the same fade callback. NewGame fades out, stops all tweens, clears saves and loads the "Logo"
 * scene.
 */
using DG.Tweening;
using UnityEngine;

public class IngameMainMenu : MainMenuBase
{
    public GameObject Canva;
    public GameObject Back;
    public GameObject NewGameButton;
    public GameObject ResumeGameButton;
    public GameObject LoadButton;
    public GameObject ExitButton;
    public GameObject FacebookButton;
    public GameObject CreditsButton;
    public RectTransform BottomButtons;

    public tk2dSpriteAnimator[] Animators;
    public AudioSource Music;

    /// <summary>
    /// True from the end of the opening fade until the closing fade finishes.
    /// </summary>
    private bool _opened;
    /// <summary>
    /// Set at the start of a toggle and cleared only in the final fade callback, so Escape presses
    /// during the fades are dropped.
    /// </summary>
    private bool _process;

    private void OnEnable()
    {
        InputController.OnEscape += OpenMainMenu;
    }

    private void OnDisable()
    {
        InputController.OnEscape -= OpenMainMenu;
    }

    public void Resume()
    {
        OpenMainMenu();
    }

    public override void NewGame()
    {
        UIManagerNew.Instance.MakeFade(true, FadeDuration, () =>
        {
            DOTween.KillAll(false);
            SaveManager.Instance.ClearSaves();
            Application.LoadLevel("Logo");
        });
    }

    void OpenMainMenu()
    {
        // The menu toggles only in normal game mode, so Escape does nothing during cutscenes.
        if (_process || Globals.Instance.GameMode != Globals.GameModes.Game)
            return;

        _process = true;

        if (_opened)
        {
            // Closing fades the music to silence over the same duration as the screen fade that
            // follows.
            Music.DOFade(0, FadeDuration);
        }
        else
        {
            MainHolder.anchoredPosition = new Vector2(MainHolder.anchoredPosition.x, 0f);
            MenuCamera.transform.MoveToLocalY(-3.8f);

            LoadCardsImages();

            // Resume is shown and New Game hidden in both branches; with a save, Load is also
            // shown, and without one the bottom row is shifted to x = -60 instead.
            if (SaveManager.Instance.HasSave)
            {
                ResumeGameButton.SetActive(true);
                NewGameButton.SetActive(false);
                LoadButton.SetActive(true);
            }
            else
            {
                ResumeGameButton.SetActive(true);
                NewGameButton.SetActive(false);
                BottomButtons.anchoredPosition = new Vector2(-60f, 0f);
            }

            CreditsButton.SetActive(true);
            FacebookButton.SetActive(true);
            ExitButton.SetActive(true);
        }

        UIManagerNew.Instance.MakeFade(true, FadeDuration, () =>
        {
                if (!_opened)
                {
                    Canva.SetActive(true);
                    Back.SetActive(true);
                    MenuCamera.SetActive(true);

                    // The game HUD is hidden and sound muted while the screen is fully covered,
                    // before the menu fades in.
                    UIManagerNew.Instance.SetVisible(false);
                    SoundManager.Instance.Mute(true);
                    // The menu counts as open only when this inner fade completes, and only then
                    // are music and animators started and _process released.
                    UIManagerNew.Instance.MakeFade(false, FadeDuration, () =>
                    {
                        _opened = true;
                        Globals.Instance.IngameMainMenu = true;
                        InputController.Instance.DisableMouse = true;

                        Music.volume = 1;
                        Music.Play();
                        foreach (tk2dSpriteAnimator anim in Animators)
                        {
                            anim.Play();
                        }

                        _process = false;
                    });
                }
                else
                {
                    // The fade-in back to the game is started first, while the HUD, animators,
                    // menu objects and mute state are restored at once under cover of the fade.
                    UIManagerNew.Instance.MakeFade(false, FadeDuration, () =>
                    {
                        Globals.Instance.IngameMainMenu = false;
                        InputController.Instance.DisableMouse = false;
                        _opened = false;
                        _process = false;
                    });

                    UIManagerNew.Instance.SetVisible(true);
                    foreach (tk2dSpriteAnimator anim in Animators)
                    {
                        anim.Stop();
                    }
                    Canva.SetActive(false);
                    Back.SetActive(false);
                    MenuCamera.SetActive(false);

                    SoundManager.Instance.Mute(false);
                }
        });
    }
}
