/*
 * Plays the dance clip and the RadioRunaway sequence, whose completion sets _returnRadio. Once
 * that flag or PipWaitReturn is set, it waits for the lifter's next trigger, then sets
 * WaitRadioReturn so that Idle's entry routes to the radio return, plays back and goes to idle.
 */
using UnityEngine;

public class State_Lifter_Dance : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    private bool _wait;
    private bool _returnRadio;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _returnRadio = false;
        Ctrl.Lifter.Play("dance");
        _wait = false;
        Ctrl.RadioRunaway.OnComplete = ()=>
        {
            Debug.Log("LOCAL= Radio runaway complete");
            _returnRadio = true;
        };
        Ctrl.RadioRunaway.Play();

    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // _wait makes sure the trigger is requested only once.
        if (_wait)
            return;
        if (Ctrl.PipWaitReturn || _returnRadio)
        {
            _wait = true;
            Ctrl.Lifter.DoOnTrigger(() =>
            {
                Ctrl.WaitRadioReturn = true;
                Ctrl.Lifter.Play("back", () => animator.Play(Ctrl.StateIdle));
            });
            return;

        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("LOCAL= dance exit");
    }
}
