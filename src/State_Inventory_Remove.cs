/*
 * Plays the remove animation for queued holders one at a time and returns to StateOpened once
 * RemoveQueue is empty. It takes the last list element, so the newest entry goes first.
 */
using UnityEngine;

public class State_Inventory_Remove : StateMachineBehaviour
{
    public InventoryController Controller;

    private bool _removeProcess;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Enter remove");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.RemoveQueue.Count > 0)
        {
            if (!_removeProcess)
            {
                _removeProcess = true;
                // The entry is captured, so the callback removes that same object by reference
                // even if other entries were appended while the animation ran.
                var entry = Controller.RemoveQueue[Controller.RemoveQueue.Count - 1];
                Controller.PlayRemoveAnimation(entry.Holder, () =>
                {
                    Helpers.InvokeIfNotNull(entry.Callback);
                    Controller.RemoveQueue.Remove(entry);
                    _removeProcess = false;
                });
            }
            
        }
        else
            animator.Play(Controller.StateOpened);
        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Exit remove");
    }
}
