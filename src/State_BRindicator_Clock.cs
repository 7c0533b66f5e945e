/*
 * Shows a sand-clock image while the animator stays in this state during a cutscene. Entry scales
 * it from zero to one over ClockShowTime, and exit scales it back to zero and deactivates it when
 * that finishes. Leaving Cutscene mode sends the animator to StateSwitch.
 */
using DG.Tweening;
using UnityEngine;

public class State_BRindicator_Clock : StateMachineBehaviour
{
    public BottomRightIndicatorController Controller;
    private Tweener _tween;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.SandClock.gameObject.SetActive(true);

        Controller.SandClock.rectTransform.localScale = Vector3.zero;
        // Kills a pending exit tween so that its OnComplete cannot hide the clock again.
        if (_tween != null)
            _tween.Kill();
        _tween = Controller.SandClock.rectTransform.DOScale(Vector3.one, Controller.ClockShowTime);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Globals.Instance.GameMode != Globals.GameModes.Cutscene)
            animator.Play(Controller.StateSwitch);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_tween != null)
            _tween.Kill();
        _tween = Controller.SandClock.rectTransform.DOScale(Vector3.zero, Controller.ClockShowTime)
            .OnComplete(() =>
        {
            Controller.SandClock.gameObject.SetActive(false);
        });
    }
}
