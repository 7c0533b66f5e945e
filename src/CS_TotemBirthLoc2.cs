/*
 * Plays the totem's birth. The bubbles swap so that eating the crystal becomes available, and Pip
 * is frozen while TotemBirth plays with its timed sounds. Once the clip ends, the idle totem,
 * crystal light and crystal animation are shown, then the cutscene closes and saves.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_TotemBirthLoc2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Totem;
    public ClickBubble UseBugClickBubble;
    public ClickBubble EatCristalClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        EatCristalClickBubble.Enabled = true;
        UseBugClickBubble.Enabled = false;

        yield return StartCoroutine(CommonCutsceneBegin(2.5f, -1.1f, Ease.InOutQuad, 1.8f, 1.5f));

        Pip.Instance.isActive = false;

        Totem.ActivateSprite("Bug", false);

        // These delays count from this moment, so they line up with the TotemBirth clip started
        // just below.
        SoundManager.Instance.PlaySoundWithDelay("spitting_short", 0.1f);
        SoundManager.Instance.PlaySoundWithDelay("17149__lgarrett__lg-earth5", 0.67f);
        SoundManager.Instance.PlaySoundWithDelay("swish4", 1.20f);
        SoundManager.Instance.PlaySoundWithDelay("pou", 1.33f);

        Totem.Play("TotemBirth");

        yield return StartCoroutine(Totem.WaitForAnimationCompleted());

        // Shown only after the birth clip completes, replacing it with the resting totem.
        Totem.ActivateSprite("TotemIdle", true);
        Totem.ActivateSprite("CristalLight", true);

        Totem.PlayAdditional("Cristal");

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        Totem.Disable();

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
