/*
 * Plays reverce, then flipidle with a humming loop on the "lifter" channel. _wait blocks updates
 * until reverce ends.
 */
using UnityEngine;

public class State_Lifter_Fish : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    bool _wait;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _wait = true;
        Ctrl.Lifter.Play("reverce", () =>
        {
            _wait = false;
            Ctrl.Lifter.Play("flipidle");
            SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s01a_Lman_humming_loop");
        });
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_wait)
            return;
        // Pip waiting or the "fish" scene state ends fishing at the lifter's next trigger, with
        // back leading to idle.
        if (Ctrl.PipWaitReturn || SceneEventsManager.Instance.GetState("fish"))
        {
            _wait = true;
            Ctrl.Lifter.DoOnTrigger(() =>
            {
                Ctrl.Lifter.Play("back", () => animator.Play(Ctrl.StateIdle));
            });
            return;

        }
    }

     override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Stopping the channel here ends the humming however the state is left.
        SoundManager.Instance.StopChannel("lifter");
    }
}
