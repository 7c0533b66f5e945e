/*
 * Waits until the controller's Enabled flag is set, then hands control to the StateSwitch state.
 */
using UnityEngine;

public class State_BRindicator_Disabled : StateMachineBehaviour {

    public BottomRightIndicatorController Controller;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.Enabled)
            animator.Play(Controller.StateSwitch);
    }
}
