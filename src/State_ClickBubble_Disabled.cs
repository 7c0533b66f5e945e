/*
 * On entry the bubble is hidden and its extra colliders are disabled. Each frame the state waits
 * for Enabled to become true, then plays Invisible.
 */
using UnityEngine;

public class State_ClickBubble_Disabled : StateMachineBehaviour {
    public ClickBubble ClickBubbleController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        ClickBubbleController.Hide();
        ClickBubbleController.DisableAllAdditionalColliders();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (ClickBubbleController.Enabled) animator.Play("Invisible");
    }
}
