/*
 * Holds the inventory open and dispatches from it. Pending adds go first to StateAdd, then pending
 * removals to StateRemove. Only when both queues are empty does it close to StateHiden, either
 * when it is disabled, when CanClose allows, or after a right click in Game mode.
 */
using UnityEngine;

public class State_Inventory_Opened: StateMachineBehaviour {

    public InventoryController Controller;

    private bool _rmb;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.CurrentState = InventoryController.States.Opened;
        Controller.Open();
        _rmb = false;
        // Removed again in OnStateExit, so each stay in this state has exactly one handler
        // attached.
        InputController.OnRmbAction += OnRmbClick;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.AddQueue.Count > 0)
            animator.Play(Controller.StateAdd);
        else if (Controller.RemoveQueue.Count > 0)
            animator.Play(Controller.StateRemove);
        else if (!Controller.Enabled)
            animator.Play(Controller.StateHiden);
        else if (Controller.CanClose() || _rmb)
            animator.Play(Controller.StateHiden);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        InputController.OnRmbAction -= OnRmbClick;
    }

    public void OnRmbClick(ScreenRaycastData raycastData)
    {
        if (!_rmb && Globals.Instance.GameMode == Globals.GameModes.Game)
        {
            _rmb = true;
        }
    }
}
