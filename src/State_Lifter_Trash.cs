/*
 * Plays the LifterTrash sequence and sends the animator back to idle when it completes.
 */
using UnityEngine;
public class State_Lifter_Trash : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    bool _wait;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Ctrl.LifterTrash.OnComplete = () => { animator.Play(Ctrl.StateIdle); };
        Ctrl.LifterTrash.Play();
    }
}
