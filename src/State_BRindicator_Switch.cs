/*
 * Routes the indicator each frame by priority: Disabled when the controller is off, Clock in a
 * cutscene, else Lamp if help is enabled; otherwise it stays here and checks again.
 */
using UnityEngine;

public class State_BRindicator_Switch : StateMachineBehaviour {

    public BottomRightIndicatorController Controller;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Controller.Enabled)
        {
            animator.Play(Controller.StateDisabled);
            return;
        }

        if (Globals.Instance.GameMode == Globals.GameModes.Cutscene)
        {
            animator.Play(Controller.StateClock);
            return;
        }

        if (Controller.HelpEnabled)
        {
            animator.Play(Controller.StateLamp);
        }
    }
}
