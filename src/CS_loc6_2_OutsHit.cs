/*
 * Plays the cutscene in which Outs is struck. It disables the radio bubbles and starts the "hit"
 * overlay. That overlay's callbacks reactivate Pip, hide the "wait" overlay, stop the "outsgun"
 * sound channel and play a hit sound. Outs then plays "hited" and is swapped for a static sprite.
 * The code sets the "hit" scene state, plays a ghost overlay and saves.
 */
using System.Collections;
using UnityEngine;

public class CS_loc6_2_OutsHit : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Outs;

    public RadioBubbles Bubbles;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();
        // The first callback reactivates Pip. The second one stops the looping gun sound on the
        // "outsgun" channel, which the wrench cutscene starts.
        Outs.PlayAdditional("hit", () => Pip.Instance.isActive = true, true, () =>
        {
            Outs.ActivateAdditional("wait", false);
            SoundManager.Instance.RemoveChannel("outsgun");
            SoundManager.Instance.PlaySound("l08d_sound_06");
        });
        yield return Outs.Play("hited");
        Outs.PlayAdditional("stars");
        // Disables the animated Outs and shows the static "hitedspr" sprite, so the struck pose
        // stays on screen.
        Outs.Disable(true);
        Outs.ActivateSprite("hitedspr", true);
        SceneEventsManager.Instance.SetState("hit", true);
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.PlaySound("ghost");
        yield return Outs.PlayAdditional("ghost1");
        yield return StartCoroutine(CommonCutsceneEnd());
        // Waits one more frame after the common end before saving.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
