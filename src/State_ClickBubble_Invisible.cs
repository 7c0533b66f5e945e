/*
 * Enabled-but-hidden state. Each frame it drops to Disabled when Enabled is false, and otherwise
 * plays Visible once CanShow returns true.
 */
using UnityEngine;

public class State_ClickBubble_Invisible : StateMachineBehaviour {
    public ClickBubble ClickBubbleController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        ClickBubbleController.AdditionalCollidersSetActive(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (!ClickBubbleController.Enabled) animator.Play("Disabled");
        else {
            // Applied every frame, so the extra colliders stay off while hidden.
            ClickBubbleController.AdditionalCollidersSetActive(false);
            if (ClickBubbleController.CanShow())
                animator.Play("Visible");
        }
    }
}
