/*
 * Runs the second friendly talk as a coroutine. Pip speaks first over a looping "pipspeak" voice,
 * then the shaman answers over a looping random "good" voice during the shaman2 bubbles. Each
 * voice channel fades out over one second and is stopped only when its fade completes. Once no
 * marks remain, music goes back from 0.25 to 0.5 and the shared ending runs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc4_ShamanSpeakSecondGood : CutsceneBase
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
        yield return StartCoroutine(CommonCutsceneBegin(36, 16, Ease.InOutQuad, 1.4f, 1f, null, true));

        SoundManager.Instance.MusVolume = 0.25f;

        Pip.Instance.DisableIdlesOnTime(30);
        Pip.Instance.PlayPipAnim("Speak2");
        SoundManager.Instance.AddChannel("pipspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.SetChannelVolume("pipspeak", 1f);
        SoundManager.Instance.PlayRndSoundLoop("pipspeak",
            new[] { "pip_voice1", "pip_voice2", "pip_voice3", "pip_voice4", "pip_voice5"
                , "pip_voice6", "pip_voice7", "pip_voice8", "pip_voice9" }, -1, 0.1f);
        yield return ShamanBubbles.PlayAdditional("pip");
        Pip.Instance.PlayPipAnim("Idle");

        // Not awaited, so the shaman starts speak_start while Pip's voice is still fading.
        SoundManager.Instance.GetChannelAudio("pipspeak").DOFade(0, 1f)
            .OnComplete(() =>
            {
                SoundManager.Instance.StopChannel("pipspeak");
            });

        Shaman.Play("speak_start");

        SoundManager.Instance.AddChannel("shamanspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.SetChannelVolume("shamanspeak", 1f);
        // The shaman voice starts together with speak_start, before that animation completes, so
        // it is heard through the start animation as well.
        SoundManager.Instance.PlayRndSoundLoop("shamanspeak",
            new[] { "good1", "good2", "good3", "good4", "good5"
                , "good6", "good7", "good8", "good9", "good10" }, -1, 0.1f);

        yield return StartCoroutine(Shaman.WaitForAnimationCompleted());

        Shaman.Play("speak");

        yield return ShamanBubbles.PlayAdditional("shaman2");

        SoundManager.Instance.GetChannelAudio("shamanspeak").DOFade(0, 1f)
            .OnComplete(() =>
            {
                SoundManager.Instance.StopChannel("shamanspeak");
            });

        Shaman.Play("speak_end",
            () =>
            {
                Shaman.Play("idle");
            });

        // Holds the ending until every mark on this cutscene has been removed.
        yield return StartCoroutine(WaitForAllMarks());

        SoundManager.Instance.MusVolume = 0.5f;

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
