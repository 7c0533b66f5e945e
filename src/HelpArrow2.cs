/*
 * Shows a help pointer with the Finger animator and hides it when the game mode rules it out. Show
 * starts a coroutine that checks the mode every 0.1 s. With LinkToScreen set, it also starts one
 * that pins the arrow to the ScreenCoord viewport point each frame. Hide stops the animation and
 * every coroutine on this component, then deactivates the arrow.
 */
using System;
using System.Collections;
using UnityEngine;

public class HelpArrow2 : MonoBehaviour, IHelpObject {

    public tk2dSpriteAnimator AnimatorArrow;
    public tk2dSpriteAnimator Finger;
    public bool LinkToScreen = false;
    public Vector2 ScreenCoord;
    public bool CutsceneShow;
    public bool ActiveCutsceneShow;

    public bool CanShowInCutscene
    {
        get
        {
            return CutsceneShow;
        }
    }

    public bool CanShowInActCutscene
    {
        get
        {
            return ActiveCutsceneShow;
        }
    }

    public void Show(Action onComplete, Vector3 pivot)
    {
        AnimatorArrow = Finger;

        if (AnimatorArrow.gameObject.activeSelf)
            return;

        AnimatorArrow.gameObject.SetActive(true);
        AnimatorArrow.Play();

        if (LinkToScreen)
        {
            StartCoroutine(LinkingToScreen());
        }

        StartCoroutine(CheckPipAction());
    }

    private IEnumerator CheckPipAction()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // In Cutscene mode, CutsceneShow decides. In any other mode, Game included,
            // ActiveCutsceneShow decides, so an arrow with that flag false is hidden within 0.1 s
            // even in normal play.
            if (Globals.Instance.GameMode == Globals.GameModes.Cutscene)
            {
                if (!CanShowInCutscene)
                {
                    Hide();
                    yield break;
                }
            }
            else
            {
                if (!CanShowInActCutscene)
                {
                    Hide();
                    yield break;
                }
            }
        }
    }

    public void Hide()
    {
        if (!AnimatorArrow.gameObject.activeSelf)
            return;

        AnimatorArrow.Stop();
        // Ends both the polling loop and the linking loop started by Show.
        StopAllCoroutines();
        AnimatorArrow.gameObject.SetActive(false);
    }

    private IEnumerator LinkingToScreen()
    {
        while (true)
        {
            // Viewport (0,0) is the bottom-left of the camera view and (1,1) the top-right. The z
            // value is then forced to -100.
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(ScreenCoord.x, ScreenCoord.y, 0));
            transform.position = new Vector3(transform.position.x, transform.position.y, -100);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Editor menu action that places the arrow at ScreenCoord once without showing it.
    /// </summary>
    [ContextMenu("Test")]
    private void Test()
    {
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(ScreenCoord.x, ScreenCoord.y, 0));
        transform.position = new Vector3(transform.position.x, transform.position.y, -100);

    }
}
