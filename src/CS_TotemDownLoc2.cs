/*
 * Closes the opened totem without camera framing: the astral help is switched off, the totem plays
 * NewTotemClose with two delayed sounds, and the game saves once the clip has completed.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_TotemDownLoc2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Totem;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        HelpManager.Instance.DisableHelp("astral");

        Totem.Disable(true, true, true);

        Totem.Play("NewTotemClose");

        SoundManager.Instance.PlaySoundWithDelay("bub_revers", 0.58f);
        SoundManager.Instance.PlaySoundWithDelay("swish4", 1.53f);

        yield return StartCoroutine(Totem.WaitForAnimationCompleted());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
