/*
 * Plays the inventory's add animation for queued items one at a time, taking index 0 first, and
 * returns to StateOpened once AddQueue is empty.
 */
using UnityEngine;

public class State_Inventory_Add : StateMachineBehaviour
{
    public InventoryController Controller;

    /// <summary>
    /// True while an add animation runs, so later frames do not start a second one before the
    /// callback dequeues the head entry.
    /// </summary>
    private bool _addProcess;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Enter add");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.AddQueue.Count > 0)
        {
            if (!_addProcess)
            {
                _addProcess = true;
                Controller.PlayAddAnimation(Controller.AddQueue[0].ItemType, () =>
                {
                    // Runs before RemoveAt so that index 0 still names the entry that was just
                    // animated.
                    Helpers.InvokeIfNotNull(Controller.AddQueue[0].Callback);
                    Controller.AddQueue.RemoveAt(0);
                    _addProcess = false;
                });
            }
            
        }
        else
            animator.Play(Controller.StateOpened);
        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Exit add");
    }
}
