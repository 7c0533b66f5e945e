/*
 * Plays Pip using the first rope. The bubble is switched off, and the fruit and idle rope are
 * hidden while RopeUse plays; then the idle rope returns and the second rope's fall starts.
 * Rope1Used is set only after the cutscene has closed, then the game saves.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_UseRope1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform1;

    public ClickBubble UseRope1ClickBubble;

    public CS_RopeFall2 RopeFall2;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        UseRope1ClickBubble.Enabled = false;

        yield return StartCoroutine(CommonCutsceneBegin(0, 1, Ease.InOutQuad, 1.2f, 1.5f));

        Pip.Instance.isActive = false;

        Platform1.ActivateSprite("Fruit", false);
        Platform1.ActivateSprite("RopeIdle", false);

        Platform1.Play("RopeUse");

        SoundManager.Instance.PlaySoundWithDelay("pip_openmouth", 0.17f);
        SoundManager.Instance.PlaySoundWithDelay("110390__soundscalpel-com__cartoon-siren-whistle-001", 1.50f);
        SoundManager.Instance.PlaySoundWithDelay("hit_splash", 2.0f);

        yield return StartCoroutine(Platform1.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        Platform1.ActivateSprite("RopeIdle", true);

        Platform1.Disable();

        // RopeFall2 runs alongside this coroutine; the 2 s wait lets it play before the camera
        // closes.
        RopeFall2.Play();

        yield return new WaitForSeconds(2.0f);

        yield return StartCoroutine(CommonCutsceneEnd());

        SceneEventsManager.Instance.SetState("Rope1Used", true);

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
