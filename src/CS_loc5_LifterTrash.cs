/*
 * Plays the lifter throwing out its trash and exposing a lamp. Radio control is disabled for the
 * duration and the "trash" state is set. A "wait" mark holds the coroutine until the lifter's next
 * trigger starts "readout" and that animation completes. The three triggers of "trash" show, hide
 * and reshow lamp sprites, enabling the lamp bubble on the third, while the camera pans after two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_LifterTrash : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public ClickBubble GetLampClickBubble;
    public CircleArea LifterSfx;
    public SO_loc5_Radio Radio;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin());
        Radio.ActivateControl(false);
        SceneEventsManager.Instance.SetState("trash", true);
        // AddMark and WaitForAllMarks work as a pair: the coroutine resumes only when the readout
        // callback calls RemoveMark with the same name.
        AddMark("wait");
        Lifter.DoOnTrigger(delegate {
            Lifter.Play("readout", delegate {
                RemoveMark("wait");
            });
        }, true);
        yield return WaitForAllMarks();
        SoundManager.Instance.PlaySoundWithDelay("l05_cave_s07_lamp_2", 0.375f);
        Delay.Instance.InvokeWithDelay(delegate {
            FollowingCamera.Instance.MoveTo(134.0f, 1.5f, 1.5f, 5f);
        }, 2f);
        Lifter.Play("trash");
        yield return StartCoroutine(Lifter.WaitForAnimationTrigger());
        Lifter.ActivateSprite("lamp1", true);
        yield return StartCoroutine(Lifter.WaitForAnimationTrigger());
        Lifter.ActivateSprite("lamp1", false);
        yield return StartCoroutine(Lifter.WaitForAnimationTrigger());
        Lifter.ActivateSprite("lamp2", true);
        GetLampClickBubble.Enabled = true;
        yield return StartCoroutine(Lifter.WaitForAnimationCompleted());
        SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s01a_Lman_humming_loop");
        // OnComplete is invoked before the last camera move and before CommonCutsceneEnd.
        Helpers.InvokeIfNotNull(OnComplete, false);
        yield return FollowingCamera.Instance.MoveTo(125.0f, 0.5f, 1.6f, 4f).WaitForCompletion();
        Radio.ActivateControl(true);
        yield return StartCoroutine(CommonCutsceneEnd());
        // Zoom is forced to 1.6 after CommonCutsceneEnd, overriding any zoom left by that call.
        FollowingCamera.Instance.Zoom = 1.6f;
    }

}
