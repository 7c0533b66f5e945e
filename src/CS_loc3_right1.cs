/*
 * Runs the first right-side cutscene. It moves the camera, swaps which arrow bubble is active and
 * plays the "right1" animation together with a wind-then-idle sequence on three eyes. It waits for
 * "right1" to complete, stops the camera tween and then swaps the animation for the "brick"
 * sprite.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_right1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Animations;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Eye2;
    public MultiObjectAnimation Eye3;

    public ClickBubble ArrowRight1ClickBubble;
    public ClickBubble ArrowRight2ClickBubble;


    /// <summary>
    /// Lets the cutscene be started from the component's context menu through MoveToPlay.
    /// </summary>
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
        yield return StartCoroutine(CommonCutsceneBegin(4f, 0f, Ease.InOutQuad, 1.7f, 2f));

        // This camera tween is killed after "right1" completes, so it cannot keep moving the view
        // once Pip is active again.
        FollowingCamera.Instance.MoveTo(0f, 0f, 1.1f, 5f);

        // From here on only the second right arrow can be tapped.
        ArrowRight1ClickBubble.Enabled = false;
        ArrowRight2ClickBubble.Enabled = true;
        Pip.Instance.isActive = false;

        SoundManager.Instance.PlaySound("l03_s04_sound_01");

        SoundManager.Instance.PlaySoundWithDelay("l03_s04_sound_03", 0.5f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s04_sound_02", 1.3f);
        
        Animations.Play("right1");
        
        // Each eye plays "wind" once and then switches to "idle" in the completion callback.
        Eye1.Play("wind", () =>
        {
            Eye1.Play("idle");
        });
        Eye2.Play("wind", () =>
        {
            Eye2.Play("idle");
        });
        Eye3.Play("wind", () =>
        {
            Eye3.Play("idle");
        });

        yield return StartCoroutine(Animations.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;
        FollowingCamera.Instance.KillMoveToTweeners();
        
        yield return new WaitForSeconds(0.1f);
        // The brick sprite is shown 0.1 s after Pip is re-enabled, and "right1" is turned off
        // right after it.
        Animations.ActivateSprite("brick");
        Animations.ActivateAnimation("right1", false);
        
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
