/*
 * Sets the controller state to disappear, plays the stone sound and the rock's hide clip, which is
 * named from the Id padded to two digits (Id 3 gives "RockHide03"), and branches when that clip
 * completes.
 */
using UnityEngine;

public class State_ButtonRockPuzzle_Disappear : StateMachineBehaviour
{
    public ButtonRockController Controller;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.State = ButtonRockController.States.disappear;
        SoundManager.Instance.PlaySound("stone2", 1f);
        Controller.SpriteAnimator.Play("RockHide" + Controller.Id.ToString().PadLeft(2, '0'));
        Controller.SpriteAnimator.AnimationCompleted = (sprAnimator, sprClip) =>
        {
            // A pressed rock goes to the pressed state, any other to hidden.
            if (!Controller.isPressed )
                animator.Play(Controller.StateHiden);
            else
                animator.Play(Controller.StatePressed);
        };
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       // Clearing the handler stops later clips on the same sprite animator from re-running this
       // transition.
       Controller.SpriteAnimator.AnimationCompleted = null;
    }
}
