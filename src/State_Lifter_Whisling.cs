/*
 * Brings the lifter into its whistling loop and keeps it there. When the radio controller no
 * longer allows whistling, or allows dancing, or PipWaitReturn is set, it plays the out animation
 * and returns the animator to StateIdle. _wait blocks those checks while an intro or outro chain
 * is playing. Exit stops the whisling and tentacles sound channels.
 */
using UnityEngine;

public class State_Lifter_Whisling : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;

	private bool _wait;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _wait = true;
        Debug.Log("LOCAL= lifter start whisling");

        // Если нет анимации свиста
        if (Ctrl.Lifter.CurrentAnimation.name != "whisling" && Ctrl.Lifter.CurrentAnimation.name != "whislingloop")
        {

            // From the reading loop, the chain is queued through DoOnTrigger and plays readout and
            // then whisling before looping. Any other animation goes straight to whisling.
            if (Ctrl.Lifter.CurrentAnimation.name == "readloop")
            {
                // Ожидание подборщика
                Ctrl.Lifter.DoOnTrigger(() =>
                {
					Ctrl.Lifter.Play("readout", () =>
					{
						Ctrl.Lifter.Play("whisling", () =>
						{
							_wait = false;
							Ctrl.Lifter.Play("whislingloop");
						});
					});
                }, true);
            }
            else
            {
                Debug.Log("LOCAL= current animation::" + Ctrl.Lifter.CurrentAnimation.name);

// Свистульку
                Ctrl.Lifter.Play("whisling", () =>
                {
                    _wait = false;
                    Ctrl.Lifter.Play("whislingloop");
                });
            }
        }
        else
        {
			// The lifter is already whistling, so the update checks start at once.
			_wait = false;
		}
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		// Wait whisling play
		if (_wait)
			return;

		// Out
        if (!Ctrl.RadioCtrl.CanWhisling() || Ctrl.RadioCtrl.CanDance() || Ctrl.PipWaitReturn )
        {
            Debug.Log("LOCAL= lifter whisling out");
            // Set again so the outro is requested only once while it plays.
            _wait = true;
            Ctrl.Lifter.DoOnTrigger(() => { Ctrl.Lifter.Play("whislingout", () => animator.Play(Ctrl.StateIdle)); }, true);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SoundManager.Instance.StopChannel("whisling");
        SoundManager.Instance.StopChannel("tentacles");
    }
}
