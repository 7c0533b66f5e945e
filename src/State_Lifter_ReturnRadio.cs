/*
 * Clears WaitRadioReturn so the next idle entry doesn't route here again, then plays ReturnRadio
 * and returns to idle when it completes.
 */
using UnityEngine;

public class State_Lifter_ReturnRadio : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Ctrl.WaitRadioReturn = false;
        Ctrl.ReturnRadio.OnComplete = () => { animator.Play(Ctrl.StateIdle); };
        Ctrl.ReturnRadio.Play();
    }
}
