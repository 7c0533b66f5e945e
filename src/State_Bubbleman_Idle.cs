/*
 * Keeps the bubble man idle by playing the idle clip and waiting a random time drawn from
 * IdleWaitRange. Each time a wait ends, it rolls against PuskProbability to jump to the pusk state
 * or to start another wait. A positive RoarState on the shared controller overrides this and sends
 * the animator to the roar state.
 */
using UnityEngine;
using System;

public class State_Bubbleman_Idle : StateMachineBehaviour
{
    public BubbleManController Controller;
    /// <summary>
    /// Set false on entry and true by a delayed callback; while false, updates only watch
    /// RoarState.
    /// </summary>
    bool _ready;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.Bubbleman.Play("idle");
        // When RoarState is 1 on entry, the state leaves at once and no wait is scheduled.
        if (Controller.RoarState == 1 )
        {
            animator.Play(Controller.StateRoar);
            return;
        }
        _ready = false;
        // Float Random.Range includes both ends, so IdleWaitRange (2, 5) gives a delay anywhere
        // from 2 to 5 seconds.
        Delay.Instance.InvokeWithDelay(() => _ready = true, UnityEngine.Random.Range(Controller.IdleWaitRange.x, Controller.IdleWaitRange.y));

    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.RoarState > 0)
        {
            animator.Play(Controller.StateRoar);
            return;
        }
        if (_ready)
        {
            // With PuskProbability 0.3, about three in ten finished waits go to pusk and the rest
            // schedule a new wait.
            if (UnityEngine.Random.Range(0f, 1f) < Controller.PuskProbability)
            {
                animator.Play(Controller.StatePusk);
            }
            else
            {
                _ready = false;
                Delay.Instance.InvokeWithDelay(()=> _ready = true, UnityEngine.Random.Range(Controller.IdleWaitRange.x, Controller.IdleWaitRange.y));
            }
            return;
        }
    }
}
