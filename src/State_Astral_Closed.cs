/*
 * Animator state behaviour for the fully closed phase. It marks the controller Closed and calls
 * OnClosed once on entry. Each frame it plays the open state as soon as EnableAstral is true.
 */
using UnityEngine;

public class State_Astral_Closed : StateMachineBehaviour {
    public AstralController Controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { 
        if(Controller != null)
            Controller.State = AstralController.States.Closed;
        
        Controller.OnClosed();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // No OnUpdate call happens while closed.
        if (Controller.EnableAstral) animator.Play(Controller.StateOpen);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

}
