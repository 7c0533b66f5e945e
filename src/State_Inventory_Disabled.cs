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
        // Pending add or remove items also make this state leave Disabled, not only Enabled.
        if (Controller.Enabled || Controller.AddQueue.Count > 0 || Controller.RemoveQueue.Count > 0)
            animator.Play(Controller.StateHiden);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
