/*
 * Runs the second right-side cutscene, which ends with the handle becoming available. It leaves
 * only the handle bubble enabled, plays "right2" and freezes Eye1. Delayed actions then set Eyes 2
 * and 3 going and move the camera twice. Eye1 is disabled at the animation trigger, and after
 * completion Pip is placed, Eye1 shows its "dead" sprite, the "ruchka" state is set and an
 * analytics event is sent.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_right2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Animations;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Eye2;
    public MultiObjectAnimation Eye3;

    public ClickBubble ArrowRight2ClickBubble;
    public ClickBubble GetRuchkaClickBubble;
    public ClickBubble ArrowLeft1ClickBubble;
    public ClickBubble ArrowLeft2ClickBubble;
    public ClickBubble ArrowLeft3ClickBubble;
    


    [ContextMenu("Play")]
    private void Test()
    {
        MoveToPlay();
    }

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(0f, 0f, Ease.InOutQuad, 1.1f, 1.5f));


        // Of these five bubbles, only GetRuchka is left enabled.
        ArrowRight2ClickBubble.Enabled = false;
        GetRuchkaClickBubble.Enabled = true;
        ArrowLeft1ClickBubble.Enabled = false;
        ArrowLeft2ClickBubble.Enabled = false;
        ArrowLeft3ClickBubble.Enabled = false;

        Pip.Instance.isActive = false;

        // The sounds play at 0, 0.9, 1.8 and 2.2 s after this point.
        SoundManager.Instance.PlaySound("l03_s05_sound_01");

        SoundManager.Instance.PlaySoundWithDelay("l03_s05_sound_02", 0.9f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s05_sound_03", 1.8f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s05_sound_04", 2.2f);
        
        Animations.Play("right2");
        Animations.ActivateSprite("brick", false);
        
        // Eye1 switches to idle and its animation is stopped at once, so it stays still until it
        // is disabled at the "right2" trigger.
        Eye1.Play("idle");
        Eye1.CurrentAnimation.Stop();
        
        Delay.Instance.InvokeWithDelay(() =>
        {
            Eye2.Play("wind", () => { Eye2.Play("idle"); });
            Eye3.Play("wind", () => { Eye3.Play("idle"); });

        }, 1f);

        Delay.Instance.InvokeWithDelay(() =>
        {
            FollowingCamera.Instance.MoveTo(-5.5f, 1f, 2.0f, 2f);
        }, 2f);

        Delay.Instance.InvokeWithDelay(() =>
        {
            // Pip's position is read when the delay fires, 5.5 s from now, so the camera aims 3
            // units left of and 2 units above where Pip is at that moment.
            FollowingCamera.Instance.MoveTo(Pip.Instance.transform.position.x - 3f, Pip.Instance.transform.position.y + 2f, 2f, 1f);
        },5.5f);
            
        
        // Two separate waits: Eye1 is hidden at the trigger inside "right2", and the rest waits
        // for the whole animation to finish.
        yield return StartCoroutine(Animations.WaitForAnimationTrigger());
        Eye1.Disable();
        
        yield return StartCoroutine(Animations.WaitForAnimationCompleted());
        
        
        Pip.Instance.PlacePip(3.5f, -2.23f, Directions.RIGHT);
        Pip.Instance.isActive = true;

        Animations.ActivateAnimation("right2", false);
        
        // CS_loc3_ruchka hides this "dead" sprite again before playing "getruchka".
        Eye1.ActivateSprite("dead");
        
        
        SceneEventsManager.Instance.SetState("ruchka", true);
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_ARRIVED_HANDLE);
        
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
