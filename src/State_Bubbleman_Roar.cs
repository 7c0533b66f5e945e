/*
 * Disables the roar click bubble on entry, then waits until RoarState reaches 2 before playing the
 * laugh and the roar clip, which leads into walk.
 */
using UnityEngine;

public class State_Bubbleman_Roar : StateMachineBehaviour
{
    public BubbleManController Controller;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.RoarClickBubble.Enabled = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.RoarState == 2)
        {
            // Moving straight to 3 keeps later updates from restarting the sound and clip; Walk's
            // entry reads 3 to turn toward Pip.
            Controller.RoarState = 3;
            SoundManager.Instance.PlaySound("l04_sc07_bubbleman_hyahehehe", 1f);
            Controller.Bubbleman.Play("roar", () => animator.Play(Controller.StateWalk));
        }
    }
}
