/*
 * Animator state behaviours that move a button rock through its appear, active and deactivated
 * phases. Each behaviour records its phase in Controller.State on entry. Appear plays the rock's
 * clip, and when that sprite clip completes it runs the controller callback and jumps to the
 * active state. Active shows the button while it is the current state and sends the animator to
 * the disappear state once the controller is deactivated or no longer active.
 */
using UnityEngine;

public class State_ButtonRockPuzzle_Active : StateMachineBehaviour
{
	public ButtonRockController Controller;
	
	override public void OnStateEnter(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Controller.State = ButtonRockController.States.active;
		Controller.Button.SetActive(true);
	}
	
	override public void OnStateUpdate(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Controller.Deactivated)
		{
			Animator.Play(Controller.StateDisappear);
			return;
		}

		if (Controller.Active == false)
		{
			Debug.Log("Hide::" +  Controller.name + ":: is pre not pressed::" + Controller.isPrevLinkedRocksNotPressed());
			Animator.Play(Controller.StateDisappear);
			return;
		}
		else
		{
			// While still active, the rock is told to deactivate itself, with no callback, when
			// its earlier linked rocks report not pressed.
			if(Controller.isPrevLinkedRocksNotPressed())
			{
				Controller.SetActive(false,null);
			}

		}
	}
	
	override public void OnStateExit(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Controller.Button.SetActive(false);
	}
}


public class State_ButtonRockPuzzle_Appear : StateMachineBehaviour
{
	public ButtonRockController Controller;
	
	override public void OnStateEnter(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Controller.State = ButtonRockController.States.appear;
		SoundManager.Instance.PlaySound("stone1", 1);
		// The clip name is "RockShow" plus the Id padded to two digits, so Id 3 plays "RockShow03"
		// and Id 12 plays "RockShow12".
		Controller.SpriteAnimator.Play("RockShow" + Controller.Id.ToString().PadLeft(2, '0'));
		Controller.SpriteAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator sprAnimator, tk2dSpriteAnimationClip sprClip) 
		{
			Controller.InvokeCallback();
			Animator.Play(Controller.StateActive);
		};
	}
	
	override public void OnStateUpdate(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Controller.Active == false)
		{
			Animator.Play(Controller.StateDisappear);
		}
	}
	
	override public void OnStateExit(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		// Clearing the completion handler on exit stops a clip that finishes after the state was
		// left from running the callback or forcing the animator back into the active state.
		Controller.SpriteAnimator.AnimationCompleted = null;
	}
}

public class State_ButtonRockPuzzle_Deactivated : StateMachineBehaviour
{
	public ButtonRockController Controller;
	
	override public void OnStateEnter(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Controller.State = ButtonRockController.States.deactivated;
		Controller.Deactivate();
	}
	
	override public void OnStateUpdate(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
	}
	
	override public void OnStateExit(Animator Animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}
}
