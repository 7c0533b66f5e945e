using UnityEngine;

public class State_Inventory_Disabled : StateMachineBehaviour {
    
    public InventoryController Controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // CurrentState mirrors the animator state for code outside it.
        Controller.CurrentState = InventoryController.States.Disabled;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        // Only Enabled makes this state leave Disabled; pending add or remove items wait until then.
        if (Controller.Enabled)
            animator.Play(Controller.StateHiden);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
