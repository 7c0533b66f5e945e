/*
 * Runs the tentacle encounter as a chain of animator states. HashIDs_Tentakle hashes the state
 * names in Awake, and each behaviour reads them through the TentakleController. Init waits until
 * Globals reports everything loaded, initialises the controller, then jumps to Finish if the scene
 * event "TentakleFinished" is set and to Wait otherwise. From Wait the flow runs through
 * Transition, Idle, Stretch and Shrink. Stretch branches to the False or True cutscene depending
 * on isReadyForMovie and the current frame; False leads back to Shrink, and True ends in Finish.
 */
using UnityEngine;

public class HashIDs_Tentakle : MonoBehaviour 
{
	[System.NonSerialized] public int StateInit;
	[System.NonSerialized] public int StateWait;	
	[System.NonSerialized] public int StateTransition;
	[System.NonSerialized] public int StateIdle;
	[System.NonSerialized] public int StateStretch;
	[System.NonSerialized] public int StateShrink;
	[System.NonSerialized] public int StateTrue;
	[System.NonSerialized] public int StateFalse;
	[System.NonSerialized] public int StateFinish;
	
	void Awake()
	{	
		StateInit = Animator.StringToHash("Init");
		StateWait = Animator.StringToHash("Wait");
		StateTransition = Animator.StringToHash("Transition"); 
		StateIdle = Animator.StringToHash("Idle");
		StateStretch = Animator.StringToHash("Stretch");
		StateShrink = Animator.StringToHash("Shrink");
		StateTrue = Animator.StringToHash("True");
		StateFalse = Animator.StringToHash("False");
		StateFinish = Animator.StringToHash("Finish");
	}
}

public class State_Tentakle_False : StateMachineBehaviour
{	
	public TentakleController Tentakle;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The False cutscene plays on its own sprite animator. Its completion handler restores the
		// idle sprites, sends the machine to Shrink, records "TintakleFalse", puts Pip back at a
		// fixed position, reactivates Pip and returns to game mode.
		Tentakle.MovFalse.gameObject.SetActive(true);
		Tentakle.MovFalse.Play();
		
		Tentakle.MovFalse.AnimationCompleted = delegate(tk2dSpriteAnimator sender, tk2dSpriteAnimationClip clip) 
		{
			Tentakle.AnimatorIdleBlack.gameObject.SetActive(true);
			Tentakle.AnimatorIdleRed.gameObject.SetActive(true);
			animator.Play(Tentakle.HashIDs.StateShrink);
			SceneEventsManager.Instance.SetState("TintakleFalse", true);
			
			
			
			
			
			Pip.Instance.transform.localPosition = new Vector3(-7.68f,-0.486f,0.00f);
			Pip.Instance.isActive = true;
			Globals.Instance.GameMode = Globals.GameModes.Game;
			Tentakle.MovFalse.gameObject.SetActive(false);			
		};
		
		
		Tentakle.PrepareForCutscene();

		// Each sound cue is scheduled with its own delay in seconds, counted from state entry
		// rather than from the previous cue.
		SoundManager.Instance.PlaySoundWithDelay("music_tent",0.03f);
		SoundManager.Instance.PlaySoundWithDelay("aaam",0.23f);
		SoundManager.Instance.PlaySoundWithDelay("swish5",0.46f);
		SoundManager.Instance.PlaySoundWithDelay("pou",1.1f);
		SoundManager.Instance.PlaySoundWithDelay("swish0",2.2f);
		SoundManager.Instance.PlaySoundWithDelay("shaking_dog",2.23f);
		SoundManager.Instance.PlaySoundWithDelay("swish1",3.00f);
		SoundManager.Instance.PlaySoundWithDelay("swish0",3.16f);
		SoundManager.Instance.PlaySoundWithDelay("swish2",4.06f);
		SoundManager.Instance.PlaySoundWithDelay("swish4",7.10f);
		SoundManager.Instance.PlaySoundWithDelay("kick",7.70f);
		SoundManager.Instance.PlaySoundWithDelay("rocks-falling",6.13f);
	}
}

public class State_Tentakle_Finish : StateMachineBehaviour
{	
	public TentakleController Tentakle;	
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
		
		// Finish is reached both at the end of the True cutscene and directly from Init when the
		// saved flag is set, so it sets up the finished scene's objects, camera and Pip on every
		// entry.
		Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_OTHER_SIDE);			  
		Tentakle.isFinish = true;

		Tentakle.TintacleEnd.SetActive(true);
		Tentakle.CrossAreaLeft.SetActive(true);
		Tentakle.CrossAreaRight.SetActive(false);

		FollowingCamera.Instance.Zoom = 1.7f;
		// The camera moves over 2 s; the delayed call hands it back to free view once that move is
		// due to end.
		FollowingCamera.Instance.MoveTo(7.00f, -1f, 1.7f, 2.0f, DG.Tweening.Ease.InOutQuad, false);
		
		Delay.Instance.InvokeWithDelay(()=>{
			FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		} , 2.0f);

		Tentakle.ClickBubbleHandFromScene.Enabled = true;
		
		Pip.Instance.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		HelpManager.Instance.DisableHelp("ferry");
		
		Pip.Instance.isWaitForAction = false;
		
		
		// The flag is set and the game saved only on the first entry; later entries, such as
		// loading a game where the flag is already set, skip both.
		if (!SceneEventsManager.Instance.GetState("TentakleFinished"))
		{
			SceneEventsManager.Instance.SetState("TentakleFinished", true);

			SaveManager.Instance.Save(0, true);
		}
	}
}
public class State_Tentakle_Idle : StateMachineBehaviour
{	
	public TentakleController Tentakle;	
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Frames 0 to 2 are skipped on entering idle: a CurrentFrame of 1 becomes 3, while 5 stays
		// 5.
		if( Tentakle.CurrentFrame <= 2)
		{
			Tentakle.CurrentFrame = 3;
		}
		
		// The tease bubble is enabled only once the "walkhelp" scene event is set.
		if(SceneEventsManager.Instance.GetState("walkhelp"))
			Tentakle.ClickBubbleTease.Enable();
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.Idle();

		// Once isTease is set, the bubble is disabled and the tentacle begins stretching.
		if (Tentakle.isTease)
		{		
			Tentakle.ClickBubbleTease.Enabled = false;
			animator.Play(Tentakle.HashIDs.StateStretch);
		}
	}
}

public class State_Tentakle_Init : StateMachineBehaviour
{	
	private TentakleController _controller;
	bool _exit = false;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{   
		_controller = animator.gameObject.GetComponent<TentakleController>();
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{	
		// _exit makes Init run once, even though updates keep arriving until Play takes effect;
		// nothing happens until Globals.Instance.AllLoaded is true.
		if (_exit == false && Globals.Instance.AllLoaded) 
		{
			
			_exit = true;
			
			_controller.Init();
			
			if (SceneEventsManager.Instance.GetState("TentakleFinished"))
			{
				animator.Play(_controller.HashIDs.StateFinish);
			}
			else
			{
				animator.Play(_controller.HashIDs.StateWait);
			}
		}
	}
}

public class State_Tentakle_Shrink : StateMachineBehaviour
{
	public TentakleController Tentakle;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.ClickBubbleTrue.Enabled = false;
		Tentakle.ClickBubbleFalse.Enabled = false;
		
		Tentakle.PipTease.Stop();
		
		Tentakle.PipTease.transform.parent.gameObject.SetActive(false);
		
		Pip.Instance.Show();
		
		Tentakle.isTease = false;
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The machine stays in Shrink while Shrink() returns true and goes to idle on the first
		// false.
		if (!Tentakle.Shrink())
		{
			animator.Play(Tentakle.HashIDs.StateIdle);
		}
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}
}

public class State_Tentakle_Stretch : StateMachineBehaviour
{
	public TentakleController Tentakle;
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{		
		// A false result from Stretch sends the machine to Shrink, and the cutscene checks below
		// still run in the same update.
		if (!Tentakle.Stretch())
		{
			animator.Play(Tentakle.HashIDs.StateShrink);
		}
		
		// An isReadyForMovie of 1 leads to the False cutscene once CurrentFrame passes 75, and 2
		// leads to the True cutscene once it passes 130; any other value keeps stretching.
		if (Tentakle.isReadyForMovie == 1)
		{
			if (Tentakle.CurrentFrame > 75)
			{
				animator.Play(Tentakle.HashIDs.StateFalse);
			}
		}
		else if (Tentakle.isReadyForMovie == 2)
		{
			if (Tentakle.CurrentFrame > 130)
			{	
				animator.Play(Tentakle.HashIDs.StateTrue);
			}
		} 
			
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Leaving Stretch by any path stops and hides the timer.
		Tentakle.Timer.Stop();
		Tentakle.Timer.gameObject.SetActive(false);
	}
}

public class State_Tentakle_Transition : StateMachineBehaviour
{
	public TentakleController Tentakle;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// AnimatorPerehod plays once and moves the machine to idle when it completes; on exit it
		// is hidden and the black idle animator is shown.
		Tentakle.AnimatorPerehod.gameObject.SetActive(true);
		
		Tentakle.AnimatorPerehod.AnimationCompleted = delegate(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
		{
			animator.Play(Tentakle.HashIDs.StateIdle);
		};
		
		Tentakle.AnimatorPerehod.Play();
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.AnimatorPerehod.Stop();
		Tentakle.AnimatorPerehod.gameObject.SetActive(false);
		Tentakle.AnimatorIdleBlack.gameObject.SetActive(true);
	}
}

public class State_Tentakle_True : StateMachineBehaviour
{
	public TentakleController Tentakle;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.MovTrue.gameObject.SetActive(true);
		Tentakle.MovTrue.Play();
		
		// Each frame event of the True cutscene plays the sound named in that frame's eventInfo.
		Tentakle.MovTrue.AnimationEventTriggered = ( anim, animClip, frame ) => {
			
			SoundManager.Instance.PlaySound(animClip.frames[frame].eventInfo, 1);
		};
		
		Tentakle.MovTrue.AnimationCompleted = delegate(tk2dSpriteAnimator tk2danimator, tk2dSpriteAnimationClip clip) 
		{
			animator.Play(Tentakle.HashIDs.StateFinish);
			
			HelpManager.Instance.HideHelp("ferry", true, false);
			HelpManager.Instance.WaitForHelp("na");
			
			// Pip is placed at a fixed point facing right with a kinematic body; Finish later sets
			// the body back to non-kinematic.
			Pip.Instance.PlacePip(5.786f, -1.447f, Directions.RIGHT);
			Pip.Instance.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;


			Tentakle.TintacleEnd.SetActive(true);
			Pip.Instance.isActive = true;
			Tentakle.ClickBubbleTrue.Enabled = false;
		
			// MovTrue is hidden 0.1 s after completion, and game mode returns after 1 s, which is
			// the duration given to the camera move.
			Delay.Instance.InvokeWithDelay( () => {
				Tentakle.MovTrue.gameObject.SetActive(false);
			}, 0.1f);
			
			FollowingCamera.Instance.MoveTo(3.0f, -1f, 1.65f, 1.0f, DG.Tweening.Ease.InOutQuad, false);
			Delay.Instance.InvokeWithDelay( () => {Globals.Instance.GameMode = Globals.GameModes.Game;},  1f);
		};
		
		Tentakle.PrepareForCutscene();
	}
}

public class State_Tentakle_Wait : StateMachineBehaviour
{	
	public TentakleController Tentakle;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.AnimatorWaitBukash.gameObject.SetActive(true);
		Tentakle.AnimatorWaitTentakle.gameObject.SetActive(true);
		Tentakle.AnimatorWaitBukash.Play();
		Tentakle.AnimatorWaitTentakle.Play();
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Both wait animators keep playing until ReadyForTransition returns true; the exit stops
		// and hides them.
		if (Tentakle.ReadyForTransition())
		{	
			animator.Play(Tentakle.HashIDs.StateTransition);
		}
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Tentakle.AnimatorWaitBukash.Stop();
		Tentakle.AnimatorWaitTentakle.Stop();
		Tentakle.AnimatorWaitBukash.gameObject.SetActive(false);
		Tentakle.AnimatorWaitTentakle.gameObject.SetActive(false);
	}
}
