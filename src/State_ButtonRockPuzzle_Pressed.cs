/*
 * Holds the rock pressed, showing its pattern and invoking the controller's callback on entry.
 * Each frame, Deactivated sends it to hidden and Active to appear. While any linked rock is
 * unpressed, a timer fades the pattern out and then reactivates the rock. Once all linked rocks
 * are pressed, the timer resets and the pattern fades back in. Exit clears isPressed.
 */
using UnityEngine;

public class State_ButtonRockPuzzle_Pressed : StateMachineBehaviour
{
    public ButtonRockController Controller;
    float _timer;
    bool _isFadeOut;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        Controller.State = ButtonRockController.States.pressed;
        _timer = 0;
        _isFadeOut = false;
        Controller.ShowPattern();
        Controller.InvokeCallback();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller.Deactivated)
        {
            animator.Play(Controller.StateHiden);
        }
        else if ( Controller.Active )
        {
            animator.Play(Controller.StateAppear);
        }
        else if (isLinkedRocksNotPressed())
        {
            // With WaitTime 4 and FadeTime 0.5, the fade-out starts after 2 s, lasts 2 s, and the
            // rock is reactivated at 4 s. The timer grows only inside TimeIsUp, so this check sees
            // the previous frame's value.
            if (!_isFadeOut && _timer > Controller.WaitTime * Controller.FadeTime)
            {
                _isFadeOut = true;
                Controller.FadePattern(0f, Controller.WaitTime * Controller.FadeTime);
            }
            if (TimeIsUp())
            {
                Controller.SetActive(true, null);
                return;
            }
        }
        else
        {
            // All linked rocks pressed: the countdown restarts from zero next time one is
            // released.
            _timer = 0;
            if (_isFadeOut)
            {
                _isFadeOut = false;
                // The fade-in lasts WaitTime × FadeTime × FadeTime, for example 4 × 0.5 × 0.5 = 1
                // s.
                Controller.FadePattern(1f, Controller.WaitTime * Controller.FadeTime * Controller.FadeTime);
            }
        }
        // This runs after the branches above, even when they already called Play this frame,
        // unless the timeout returned.
        if ( Controller.isPrevLinkedRocksNotPressed() )
        {
            animator.Play(Controller.StateHiden);
            _isFadeOut = true;
            Controller.FadePattern(0f, Controller.WaitTime * Controller.FadeTime);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        Controller.isPressed = false;
    }

    /// <summary>
    /// Advances the timer as a side effect, so the timer only grows while some linked rock is
    /// unpressed.
    /// </summary>
    bool TimeIsUp()
    {
        _timer += Time.deltaTime;
        if (_timer >= Controller.WaitTime)
            return true;
        return false;
    }

    /// <summary>
    /// Returns true at the first linked rock not in the pressed state; an empty Links array gives
    /// false.
    /// </summary>
    bool isLinkedRocksNotPressed()
    {
        for (int i = 0; i < Controller.Links.Length; i++)
            if (Controller.Links[i].LinkedRock.State != ButtonRockController.States.pressed)
                return true;
        return false;
    }
}
