/*
 * Marks the rock hidden and, each frame, goes to deactivated, or to appear when both Active and
 * Enabled, or otherwise reactivates once isPrevLinkedRocksNotPressed returns false.
 */
using UnityEngine;

public class State_ButtonRockPuzzle_Hiden : StateMachineBehaviour 
{
    public ButtonRockController Controller;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        Controller.State = ButtonRockController.States.hiden;
        // A rock still pressed on arrival is set active straight away.
        if( Controller.isPressed )
            Controller.SetActive(true, null);
	}

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if ( Controller.Deactivated )
        {
            animator.Play(Controller.StateDeactivated);
        }
        else if ( Controller.Active && Controller.Enabled )
        {
            animator.Play(Controller.StateAppear);
        }
        else if ( !Controller.isPrevLinkedRocksNotPressed())
        {
            Controller.SetActive(true, null);
        }
    }
}
