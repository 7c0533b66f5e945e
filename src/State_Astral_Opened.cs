/*
 * Animator state behaviour for the fully open phase. It marks the controller Opened, calls
 * OnUpdate every frame, and plays the closing state once EnableAstral turns false.
 */
using UnityEngine;

public class State_Astral_Opened : StateMachineBehaviour {
    public AstralController Controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.State = AstralController.States.Opened;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.OnUpdate();
        if (!Controller.EnableAstral) animator.Play(Controller.StateClose);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
