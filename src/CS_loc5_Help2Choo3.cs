/*
 * Plays Choo3's second rescue. The timer animation and the help bubble are switched off first, so
 * the delayed drop in CS_loc5_HelpChoo3, which checks that bubble, does nothing. "saving2"
 * deactivates Pip and replaces the "choo3help" scream loop with the rescue sound, then "end"
 * plays. Choo3 is then handed to the walking object in "freeze", with its ice click area,
 * controller and "choo3" state enabled before slot 0 is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_Help2Choo3 : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Choo3;
    public MultiObjectAnimation Choo3Walk;
    public ClickBubble Choo3Help2ClickBubble;
    public GameObject Choo3Ctrl;
    public ClickArea Choo3IceClickArea;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        Choo3.ActivateAdditional("timer", false);
        Choo3Help2ClickBubble.Enabled = false;
        yield return StartCoroutine(CommonCutsceneBegin(-26f, 6.5f, Ease.InOutQuad, 1.3f, 1.5f));
        Choo3.Play("saving2", null, null, delegate {
            Pip.Instance.isActive = false;
            SoundManager.Instance.RemoveChannel("choo3help");
            SoundManager.Instance.PlaySoundWithDelay("l05_s04_round_guy_rescue", 0.2f);
        });
        // Only one trigger is awaited in "saving2": it swaps the snow sprite for snow2 before the
        // animation completes.
        yield return StartCoroutine(Choo3.WaitForAnimationTrigger());
        Choo3.ActivateSprite("snow2", true);
        Choo3.ActivateSprite("snow", false);
        yield return StartCoroutine(Choo3.WaitForAnimationCompleted());
        Pip.Instance.isActive = true;
        Choo3.Play("end");
        yield return StartCoroutine(Choo3.WaitForAnimationCompleted());
        Choo3.ActivateAnimation("end", false);
        Choo3Walk.Play("freeze");
        Choo3IceClickArea.gameObject.SetActive(true);
        Choo3Ctrl.SetActive(true);
        SceneEventsManager.Instance.SetState("choo3", true);
        yield return FollowingCamera.Instance.MoveToCrop(0.5f, Ease.InOutQuad);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save(0, true);
    }
}
