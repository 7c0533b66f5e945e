/*
 * Plays the hit sound and the smack clip. At the clip event it hides the antennas, removes the
 * "aquachange" channel and plays rhit, then ridle followed by Smack. When smack ends it returns to
 * idle and reactivates radio control.
 */
using UnityEngine;

public class State_Lifter_Radio : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SoundManager.Instance.PlaySound("l05_cave_s01_Lman_hits_Radio");
        Ctrl.Lifter.Play("smack", () => {
            animator.Play(Ctrl.StateIdle);
            Ctrl.RadioCtrl.ActivateControl(true); },
            (x) => {
                Ctrl.RadioCtrl.HideAntens();
                SoundManager.Instance.RemoveChannel("aquachange");
                Ctrl.Radio.Play("rhit",() => {
                    Ctrl.Radio.Play("ridle");
                    Ctrl.RadioCtrl.Smack();
            });
        });

    }
}
