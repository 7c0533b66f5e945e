/*
 * Plays wend, then loops freeze. Each frame it switches to walk when the holder is left of x −21,
 * or when Pip is at x −20 or beyond and farther away horizontally than MinDistWalk. While Pip is
 * left of −20, it stays put.
 */
using UnityEngine;

public class State_Choo3_Idle : StateMachineBehaviour
{
    public SO_loc5_Choo3 Controller;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.Choo.Play("wend", () => Controller.Choo.Play("freeze"));
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.ChooHolder.position.x < -21)
        {
            animator.Play(Controller.StateWalk);
            return;
        }
        if( Pip.Instance.transform.position.x < -20 )
        {
            return;
        }
        if(Mathf.Abs(Pip.Instance.transform.position.x - Controller.ChooHolder.position.x) > Controller.MinDistWalk )
        {
            animator.Play(Controller.StateWalk);
        }
    }
}
