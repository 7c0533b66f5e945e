/*
 * Entry state that initialises the ClickBubble on the animator's own object and then plays
 * Disabled straight away.
 */
using UnityEngine;

public class State_ClickBubble_Init : StateMachineBehaviour {
    public ClickBubble ClickBubbleController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.GetComponent<ClickBubble>().Init();
        // Fast hack to make Animator call OnStateUpdate
        animator.Play("Disabled");
    }
}
