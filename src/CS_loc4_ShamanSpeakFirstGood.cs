/*
 * Runs the first friendly talk with the shaman, started by Play or the context menu. The shaman
 * speaks over a looping random "good" voice, and Pip answers over a "pipspeak" loop while the
 * shaman channel is only faded, not stopped. The shaman channel is then faded back up for the
 * second speech. Once all marks clear, "speak_good" is set, the next bubble is chosen by whether
 * the Hand item is held, and the game is saved after the shared ending.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc4_ShamanSpeakFirstGood : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shaman;
    public MultiObjectAnimation ShamanBubbles;
    public ClickBubble SpeakFirstGoodCB;
    public ClickBubble SpeakSecondGoodCB;
    public ClickBubble HandCB;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(36, 16, Ease.InOutQuad, 1.4f, 1f, null, true));

        // Turns off the bubble that starts this talk, so it cannot be clicked again while the talk
        // runs.
        SpeakFirstGoodCB.Enabled = false;

        SoundManager.Instance.MusVolume = 0.25f;

        // Say a lot of sounds
        SoundManager.Instance.AddChannel("shamanspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.SetChannelVolume("shamanspeak", 1f);
        SoundManager.Instance.PlayRndSoundLoop("shamanspeak",
            new[] { "good1", "good2", "good3", "good4", "good5"
                , "good6", "good7", "good8", "good9", "good10" }, -1, 0.1f);
        Shaman.Play("speak_start");

        yield return StartCoroutine(Shaman.WaitForAnimationCompleted());
        Shaman.Play("speak");

        yield return ShamanBubbles.PlayAdditional("shaman1");

        Shaman.Play("speak_end",
            () =>
            {
                Shaman.Play("idle");
            });

        // Fades to zero without stopping, so the loop keeps running silently and can be faded back
        // to full for the shaman's second speech.
        SoundManager.Instance.GetChannelAudio("shamanspeak").DOFade(0, 1f);

        Pip.Instance.DisableIdlesOnTime(10);
        Pip.Instance.PlayPipAnim("Speak2");
        SoundManager.Instance.AddChannel("pipspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlayRndSoundLoop("pipspeak",
            new[] { "pip_voice1", "pip_voice2", "pip_voice3", "pip_voice4", "pip_voice5"
                , "pip_voice6", "pip_voice7", "pip_voice8", "pip_voice9" }, -1, 0.1f);
        yield return ShamanBubbles.PlayAdditional("pip");
        Pip.Instance.PlayPipAnim("Idle");

        // A half-second crossfade: Pip's voice goes down while the still-looping shaman voice
        // comes back up. pipspeak is only stopped near the end.
        SoundManager.Instance.GetChannelAudio("pipspeak").DOFade(0, 0.5f);
        SoundManager.Instance.GetChannelAudio("shamanspeak").DOFade(1, 0.5f);

        Shaman.Play("speak_start");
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

        yield return StartCoroutine(WaitForAllMarks());

        SceneEventsManager.Instance.SetState("speak_good", true);

        SoundManager.Instance.MusVolume = 0.5f;

        // Holding the Hand item enables the hand bubble instead of the second-speech bubble.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Hand))
        {
            HandCB.Enable();
        }
        else
        {
            SpeakSecondGoodCB.Enabled = true;
        }
        SoundManager.Instance.StopChannel("pipspeak");

        HelpManager.Instance.WaitForHelp("goto");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();

        // Saves one frame after the shared ending, so speak_good and the chosen bubble are already
        // set.
        SaveManager.Instance.Save();
    }


}
