/*
 * Starts Choo3's first rescue stage and arms a timed failure. It enables the second-help and
 * install-drum bubbles and plays "saving1" with two branch-sprite triggers. It then adds the drum,
 * starts a random scream loop on a new "choo3help" channel and loops the help and timer
 * animations. After the cutscene ends, a callback 3.9 seconds later checks whether the second-help
 * bubble is still enabled. If it is, Choo3 falls, Pip gets a spike two seconds later and a kill
 * event is recorded.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_HelpChoo3 : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Choo3;
    public ClickBubble Choo3HelpClickBubble;
    public ClickBubble Choo3RoarClickBubble;
    public ClickBubble Choo3Help2ClickBubble;
    public ClickBubble InstallDrumClickBubble;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin(-26f, 6.5f, Ease.InOutQuad, 1.3f, 1.5f));
        Choo3Help2ClickBubble.Enabled = true;
        Choo3HelpClickBubble.Enabled = false;
        Choo3RoarClickBubble.Enabled = false;
        InstallDrumClickBubble.Enabled = true;
        Choo3.Play("saving1", null, null, delegate {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySoundWithDelay("l05_s02_trum_taking__guy_wakes_up", 0.25f);
        });
        yield return StartCoroutine(Choo3.WaitForAnimationTrigger());
        Choo3.ActivateSprite("branch1", false);
        Debug.Break();
        yield return StartCoroutine(Choo3.WaitForAnimationTrigger());
        Choo3.ActivateSprite("branch2", true);
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Drum, true);
        yield return StartCoroutine(Choo3.WaitForAnimationCompleted());
        // The channel has to exist before PlayRndSoundLoop uses it. CS_loc5_Help2Choo3 removes it
        // by this name.
        SoundManager.Instance.AddChannel("choo3help", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlayRndSoundLoop("choo3help", new string[] { 
            "l05_s03c1_scream-1", "l05_s03c2_scream-2", "l05_s03c3_scream-3", "l05_s03c4_scream-4" 
        }, 10f, 0.05f);
        Pip.Instance.isActive = true;
        Choo3.Play("loop");
        SoundManager.Instance.PlaySound("l05_s03a_rescue_hand_bubble", 1f);
        Choo3.PlayAdditional("help", null, true);
        Choo3.PlayAdditional("timer", null, true);
        yield return FollowingCamera.Instance.MoveToCrop(0.5f, Ease.InOutQuad);
        yield return StartCoroutine(CommonCutsceneEnd());
        // The delay starts only after CommonCutsceneEnd, so the player gets 3.9 seconds of control
        // to use the second-help bubble. CS_loc5_Help2Choo3 disables that bubble, which turns this
        // callback into a no-op.
        Delay.Instance.InvokeWithDelay(delegate {
            if (Choo3Help2ClickBubble.Enabled) {
                Choo3Help2ClickBubble.Enabled = false;
                SoundManager.Instance.PlaySound("l05_s06_round_guy_falls");
                Choo3.Play("drop", delegate {
                    Choo3.ActivateAnimation("drop", false);
                });
                Delay.Instance.InvokeWithDelay(delegate {
                    StartCoroutine(Pip.Instance.AddSpikes(1));
                }, 2);
                // The last argument is the count of events tagged "kill", read at the moment of
                // this call.
                WorldEvents.Instance.AddEvent(WorldEventsList.KILL_CHUKCHA, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);
            }
        }, 3.9f);
    }
}
