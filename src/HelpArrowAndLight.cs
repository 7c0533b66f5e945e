/*
 * Shows a looping hint made of an animated finger sprite and a light sprite whose alpha pulses
 * between AlphaMin and AlphaMax. It can also keep the whole object pinned to a viewport position
 * every frame. Show and Hide both treat the animator's active state as the on/off flag, so
 * repeated calls do nothing. Hide stops the coroutine and the tween, then deactivates both
 * sprites.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HelpArrowAndLight : MonoBehaviour, IHelpObject
{
    public tk2dSpriteAnimator AnimatorArrow;
    public tk2dSpriteAnimator Finger;
    public SpriteRenderer LightSprite;
    public float Duration;
    public float AlphaMax;
    public float AlphaMin;
    public bool LinkToScreen;
    public Vector2 ScreenCoord;
    public Vector2 FingerCoord;
    public bool CutsceneShow;
    public bool ActiveCutsceneShow;
    /// <summary>
    /// Holds the endless alpha pulse created in Show so that Hide can kill it.
    /// </summary>
    private Sequence _pulseTween;

    public bool CanShowInCutscene
    {
        get { return CutsceneShow; }
    }

    public bool CanShowInActCutscene
    {
        get { return ActiveCutsceneShow; }
    }

    [ContextMenu("Show")]
    public void Show(System.Action onComplete, Vector3 pivot)
    {
        // Show first swaps in the Finger animator and FingerCoord, replacing whatever
        // AnimatorArrow and ScreenCoord held, so Hide later acts on the finger too.
        AnimatorArrow = Finger;
        ScreenCoord = FingerCoord;

        // An active animator means the hint is already visible, and returning here keeps a second
        // sequence and coroutine from starting.
        if (AnimatorArrow.gameObject.activeSelf == true)
            return;

        AnimatorArrow.gameObject.SetActive(true);
        AnimatorArrow.Play();
        if (LinkToScreen)
            StartCoroutine(LinkingToScreen());
        LightSprite.gameObject.SetActive(true);

        // Only alpha changes and the current RGB is kept. The sprite starts at AlphaMin, rises to
        // AlphaMax and falls back, each leg lasting Duration, so a Duration of 0.5 gives a 1 s
        // pulse.
        var maxColor = new Color(LightSprite.color.r, LightSprite.color.g, LightSprite.color.b, AlphaMax);
        LightSprite.color = new Color(maxColor.r, maxColor.g, maxColor.b, AlphaMin);
        // SetLoops(-1) repeats the up-and-down pair until Hide kills it.
        _pulseTween = DOTween.Sequence().SetLoops(-1)
            .Append(DOTween.To(() => LightSprite.color, x => LightSprite.color = x, maxColor, Duration))
            .Append(DOTween.To(() => LightSprite.color, x => LightSprite.color = x, new Color(maxColor.r, maxColor.g, maxColor.b, AlphaMin), Duration))
            .Play();
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        if (AnimatorArrow.gameObject.activeSelf == false)
            return;

        AnimatorArrow.Stop();
        StopAllCoroutines();
        AnimatorArrow.Stop();
        AnimatorArrow.gameObject.SetActive(false);
        _pulseTween.Kill(false);
        LightSprite.gameObject.SetActive(false);
    }

    private IEnumerator LinkingToScreen()
    {
        while (true)
        {
            // ScreenCoord is in viewport units, so (0.5, 0.5) is the screen centre; the z is then
            // forced to -100 whatever the camera distance.
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(ScreenCoord.x, ScreenCoord.y, 0));
            transform.position = new Vector3(transform.position.x, transform.position.y, -100);
            // Repositions once per frame after rendering until Hide calls StopAllCoroutines.
            yield return new WaitForEndOfFrame();
        }
    }
}
