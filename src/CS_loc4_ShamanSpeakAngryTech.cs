/*
 * Plays an angry shaman speech as a coroutine started by Play. After the shared opening, music
 * drops to 0.25 and the shaman plays angry_start. A looping random voice from twelve angry clips
 * then runs on "shamanspeak" until the shaman3_70 bubbles finish.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc4_ShamanSpeakAngryTech : CutsceneBase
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

        // The one-second fade is not yielded, so angry_end starts at once. StopChannel runs from
        // the fade's completion callback.
        SoundManager.Instance.GetChannelAudio("shamanspeak").DOFade(0, 1f)
            .OnComplete(() =>
            {
                SoundManager.Instance.StopChannel("shamanspeak");
            });

        // angry_end is awaited, and its callback puts the shaman into idleangry. Music returns to
        // 0.5 before the shared ending.
        yield return Shaman.Play("angry_end",
            () =>
            {
                Shaman.Play("idleangry");
            });

        SoundManager.Instance.MusVolume = 0.5f;

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
