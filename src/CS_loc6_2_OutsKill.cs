/*
 * Plays the cutscene in which Outs is killed. If Pip is active, a "pipgun" overlay runs first and
 * deactivates Pip. The "kill" overlay then hides the waiting and gun overlays, switches Outs to
 * "dead" and stops both Outs sound channels. Pip gets spikes. The code sets the "kill" scene and
 * world states, plays a ghost overlay and saves.
 */
using System.Collections;
using UnityEngine;

public class CS_loc6_2_OutsKill : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Outs;

    public RadioBubbles Bubbles;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();
        // After all bubbles are disabled, "CB_TakeHand" is enabled again, but only while the
        // "energon" scene state is not set.
        if (!SceneEventsManager.Instance.GetState("energon")) Bubbles.EnableRadio("CB_TakeHand");
        // The "pipgun" step is skipped when Pip is already inactive, so Pip is not deactivated a
        // second time.
        if (Pip.Instance.isActive)
        {
            yield return Outs.PlayAdditional("pipgun", null, false, () =>
            {
                Pip.Instance.isActive = false;
                SoundManager.Instance.PlaySound("pip_in_out_supergun");
            });
        }
        // The callback stops both the "outsgun" and "outs" channels before the kill sound plays.
        yield return Outs.PlayAdditional("kill", null, true, () =>
        {
            Outs.ActivateAdditional("wait", false);
            Outs.ActivateAdditional("pipgun", false);
            Outs.Play("dead");
            SoundManager.Instance.RemoveChannel("outsgun");
            SoundManager.Instance.RemoveChannel("outs");
            SoundManager.Instance.PlaySound("l08d_sound_07");
        });
        Pip.Instance.isActive = true;
        yield return new WaitForSeconds(1);
        yield return Pip.Instance.AddSpikes();
        SceneEventsManager.Instance.SetState("kill", true);
        // The last argument is the number of events already tagged "kill". With two such events it
        // passes 2.
        WorldEvents.Instance.AddEvent(8, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);
        yield return new WaitForSeconds(1);
        SoundManager.Instance.PlaySound("ghost");
        yield return Outs.PlayAdditional("ghost2");
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
