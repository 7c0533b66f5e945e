/*
 * Keeps the inventory closed while it is enabled. It opens when CanOpen allows, when items wait in
 * either queue, or after a right click in Game mode. The right-click handler is subscribed on
 * entry and removed on exit, so it only acts during this state.
 */
using UnityEngine;

public class State_Inventory_Hiden : StateMachineBehaviour {
    
    public InventoryController Controller;

    private bool _rmb;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.CurrentState = InventoryController.States.Hiden;

        Controller.Close();
        _rmb = false;
        InputController.OnRmbAction += OnRmbClick;

        // Each entry resets the default close delay; a right click swaps in rmbCloseDelay before
        // the inventory opens.
        Controller.SetCloseDelay(Controller.defaultCloseDelay);

        // Combinations are checked only when no add or remove is pending.
        if (Controller.AddQueue.Count == 0 && Controller.RemoveQueue.Count == 0)
            Controller.CheckForCombinations();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (!Controller.Enabled)
        {
            animator.Play(Controller.StateDisabled);
            return;
        }

        if (Controller.CanOpen() || Controller.AddQueue.Count > 0 || Controller.RemoveQueue.Count > 0 || _rmb)
            animator.Play(Controller.StateOpened);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        InputController.OnRmbAction -= OnRmbClick;
    }

    public void OnRmbClick(ScreenRaycastData raycastData)
    {
        // Acts only in Game mode, and only once per stay in this state.
        if (!_rmb && Globals.Instance.GameMode == Globals.GameModes.Game)
        {
            _rmb = true;
            Controller.SetCloseDelay(Controller.rmbCloseDelay);
        }
    }
}
