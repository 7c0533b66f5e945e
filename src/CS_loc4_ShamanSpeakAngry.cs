/*
 * Runs the shaman's angry speech as a coroutine started by Play. The shared cutscene opening runs
 * first, then the music is lowered and the shaman plays angry_start. A looping random angry voice
 * plays on the "shamanspeak" channel during the shaman3_70 bubble sequence, and the shared ending
 * runs last.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc4_ShamanSpeakAngry : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shaman;
    public MultiObjectAnimation ShamanBubbles;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        SoundManager.Instance.MusVolume = 0.25f;

        yield return Shaman.Play("angry_start");

        // Say a lot of sounds
        SoundManager.Instance.AddChannel("shamanspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.SetChannelVolume("shamanspeak", 1f);
        SoundManager.Instance.PlayRndSoundLoop("shamanspeak",
            new[] { "angry1", "angry2", "angry3", "angry4", "angry5"
                , "angry6", "angry7", "angry8", "angry9", "angry10"
                , "angry11", "angry12" }, -1, 0.1f);
        Shaman.Play("speakangry");

        yield return ShamanBubbles.PlayAdditional("shaman3_70");

        // The fade is not awaited, so the voice dies out while angry_end plays. The channel is
        // stopped only once the one-second fade to zero completes.
        SoundManager.Instance.GetChannelAudio("shamanspeak").DOFade(0, 1f)
            .OnComplete(() =>
            {
                SoundManager.Instance.StopChannel("shamanspeak");
            });

        yield return Shaman.Play("angry_end",
            () =>
            {
                Shaman.Play("idleangry");
            });

        // Restores the music level that was lowered to 0.25 at the start.
        SoundManager.Instance.MusVolume = 0.5f;

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
