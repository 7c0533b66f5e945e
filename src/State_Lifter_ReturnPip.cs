/*
 * Plays PipReturn; on completion it clears ReturnPip and sends the animator back to idle.
 */
using UnityEngine;

public class State_Lifter_ReturnPip : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Ctrl.PipReturn.OnComplete = () => { Ctrl.ReturnPip = false; animator.Play(Ctrl.StateIdle); };
        Ctrl.PipReturn.Play();
    }
}
