/*
 * Drives the Pip character through the animator states wait activation, idle, turn, walk and
 * action. HashIDs_Pip hashes the state names in Awake, and each behaviour switches states with
 * animator.Play using those hashes, read through PipController.HashIDs. Each behaviour looks up
 * the Pip on the animator's object if none was assigned, writes its phase to PipController.State,
 * and hooks tk2d sprite animator callbacks. Idle is the hub: it picks turn, walk or action from
 * the pending command. Walk moves Pip a frame-driven distance on each animation event until the
 * target is reached.
 */
using UnityEngine;

public class HashIDs_Pip : MonoBehaviour 
{
	[System.NonSerialized] public int StateWaitActivation;	
	[System.NonSerialized] public int StateWalk;
	[System.NonSerialized] public int StateIdle;
	[System.NonSerialized] public int StateTurn;
	[System.NonSerialized] public int StateAction;
	
	void Awake()
	{	
		StateWaitActivation = Animator.StringToHash("Wait Activation");
		StateWalk = Animator.StringToHash("Walk");
		StateIdle = Animator.StringToHash("Idle");
		StateTurn = Animator.StringToHash("Turn");
		StateAction = Animator.StringToHash("Action");
	}
}


public class State_Pip_Action : StateMachineBehaviour 
{
	public Pip PipController;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(PipController == null)
		{
			PipController = animator.gameObject.GetComponent<Pip>();
		}
		Debug.Log("Enter Action");

		PipController.State = Pip.States.Action;
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The action state is left for wait activation when Pip is deactivated, and for idle as
		// soon as isWaitForAction is cleared.
		if (!PipController.isActive)
			animator.Play(PipController.HashIDs.StateWaitActivation);
		

		if (!PipController.isWaitForAction)
			animator.Play(PipController.HashIDs.StateIdle);
		
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log("Exit Action");
	}
}

public class State_Pip_Idle : StateMachineBehaviour 
{
	public Pip PipController;

	/// <summary>
	/// Names of the random idle clips; one is picked by index each time the idle timer expires.
	/// </summary>
	private string [] _naActionNames = new string[7] { "na_Fly",   "na_Jump",  "na_Meditation", "na_Sleep", "na_Tongue",
													   "na_Turnaround", "na_Zev" };

	private float _idleTimer;
	private float _idleAnimTime;
	/// <summary>
	/// Bounds in seconds for the random delay before an idle clip plays; the float overload of
	/// Random.Range returns a value between 5 and 10.
	/// </summary>
	private const float minIdlenessWaitTime = 5.0f;
	private const float maxIdlenessWaitTime = 10.0f;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(PipController == null)
		{
			PipController = animator.gameObject.GetComponent<Pip>();
		}
		Debug.Log("Enter idle");
		PipController.State = Pip.States.Idle;

		_idleTimer = 0.0f;

		// When a clip completes in idle, including a random idle clip, this handler resets the
		// timer and goes back to the plain Idle clip, so the next random clip is timed from that
		// point.
		PipController.SpriteAnimator.AnimationCompleted = (sender, c ) => 
		{
			_idleTimer = 0.0f;
			PipController.PlayPipAnim("Idle");
		};
		
		PipController.PlayPipAnim("Idle");
		
		_idleAnimTime = Random.Range(minIdlenessWaitTime, maxIdlenessWaitTime);

		// With idle animation disabled, the Idle clip that was just started is stopped again.
		if(PipController.isAnimIdleDisabled)
		{
			PipController.StopPipAnim();
		}

		

		// In game mode, the camera is released to free view unless the current command is an
		// action.
		if(Globals.Instance.GameMode == Globals.GameModes.Game)
		{		
			if(PipController.CurrentCommand == null || PipController.CurrentCommand.Type != Command.CommandTypes.Action)
			{
				FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
			}
		}
	}

	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!PipController.isActive)
		{
			Debug.Log("goto wait state");
			animator.Play(PipController.HashIDs.StateWaitActivation);
		}		


		if (!PipController.isAnimIdleDisabled && !PipController.DisableIdles  
		    && Globals.Instance.GameMode == Globals.GameModes.Game)
		{
			// The timer counts seconds. After a random clip starts, the timer is set to -10, so
			// with a new wait of 7 s the next clip would need 17 s, unless the completion handler
			// resets the timer to 0 when the clip ends.
			_idleTimer += Time.deltaTime;
			if (_idleTimer > _idleAnimTime)
			{
				_idleAnimTime = Random.Range(minIdlenessWaitTime, maxIdlenessWaitTime);
				_idleTimer = -10.0f;

				// The int overload of Random.Range excludes its upper bound, so the index runs
				// from 0 to 6 across the 7 names.
				string naAnimName = _naActionNames[Random.Range(0, _naActionNames.Length)];
				PipController.SpriteAnimator.Play( naAnimName);
				PipController.SpikesPlay(naAnimName);
			}
		}


		// Command dispatch order: turn first if Pip faces the wrong way, then walk while Pip is
		// not near the target, then a release turn, and finally realise the command, entering the
		// action state when the command carries an Action.
		if (PipController.CommandsCount > 0)
		{
			if (PipController.IsNeedTurn())
			{
				animator.Play(PipController.HashIDs.StateTurn);
			}
			else
			{
				if (!PipController.IsPipNear())
				{
					animator.Play(PipController.HashIDs.StateWalk);
				}
				else
				{
					if(PipController.isReleaseNeedTurn() )
					{
						animator.Play(PipController.HashIDs.StateTurn);
					}
					else
					{
						if (PipController.CurrentCommand.Action!=null )
						{
							animator.Play(PipController.HashIDs.StateAction);
						}
						
						PipController.RealizeCommand();							
					}
				}					
			}				
		}
	}

	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log("Exit idle");
	}
}

public class State_Pip_Turn : StateMachineBehaviour 
{
	public Pip PipController;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(PipController == null)
		{
			PipController = animator.gameObject.GetComponent<Pip>();
		}
		Debug.Log("Enter turn");
		PipController.State = Pip.States.Turn;
		
		PipController.PlayPipAnim("Turn");
		
		PipController.isMoving = true;
		
		// When the turn clip ends, the facing flips between LEFT and RIGHT before returning to
		// idle; the new direction is applied to the object in OnStateExit.
		PipController.SpriteAnimator.AnimationCompleted = (sender, c) => 
		{
			if (PipController.Direction == Directions.LEFT)
				PipController.Direction = Directions.RIGHT;
			else
				PipController.Direction = Directions.LEFT;
			
			animator.Play(PipController.HashIDs.StateIdle);
		};
		

	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log("Exit turn");
		
		// Exit clears the completion handler, stops the idle clip, applies the direction and
		// clears isMoving, so these steps run on any path out of the turn state.
		PipController.SpriteAnimator.AnimationCompleted = null;
		
		PipController.PlayPipAnim("Idle");
		
		PipController.StopPipAnim();
		
		PipController.ApplyDirection();
		
		PipController.isMoving = false;
	}
}

public class State_Pip_WaitActivation : StateMachineBehaviour 
{
	public Pip PipController;
	bool _waitForCommand = false;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(PipController == null)
		{
			PipController = animator.gameObject.GetComponent<Pip>();
		}

		// If State already reads Wait, the hide and stop steps are skipped; the exit still applies
		// the direction and shows Pip.
		if (PipController.State == Pip.States.Wait)
			return;

		PipController.State = Pip.States.Wait;
		Debug.Log("Enter wait");
		
		PipController.SpriteAnimator.AnimationCompleted = null;
		
		PipController.StopPipAnim();
		
		PipController.Hide();
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (PipController.isActive == true)
		{
			animator.Play(PipController.HashIDs.StateIdle);
		}
		else
		{
			// While Pip is inactive, only action commands are realised. _waitForCommand blocks
			// starting another one until the callback passed to RealizeCommand clears it.
			if (PipController.CommandsCount > 0)
			{
				if (!_waitForCommand && PipController.CurrentCommand.Type == Command.CommandTypes.Action)
				{
					_waitForCommand = true;
					PipController.RealizeCommand(()=>
					                             {
						_waitForCommand = false;
					});					
				}
			}
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log("Exit wait");
		
		PipController.ApplyDirection();
		
		PipController.Show();
	}
}

public class State_Pip_Walk : StateMachineBehaviour 
{
	public Pip PipController;
	bool _exit = false;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(PipController == null)
		{
			PipController = animator.gameObject.GetComponent<Pip>();
		}
		PipController.State = Pip.States.Walk;
		
		
		
		PipController.PlayPipAnim("Walk");
		
		// Walk runs the sprite and the spikes at 50 fps; the exit sets both back to 24 fps.
		PipController.SpriteAnimator.ClipFps = 50.0f;
		SetSpikesFps(50.0f);

		PipController.isMoving = true;
		
		_exit = false;
		
		// Movement is driven by frame events of the walk clip rather than by the state update, so
		// Pip only moves while the clip plays with this handler attached.
		PipController.SpriteAnimator.AnimationEventTriggered = AnimationEventTrigger;
		
		FollowingCamera.Instance.CameraAct = CameraAction.Following;
	}

	private void SetSpikesFps(float fps)
	{
		for (int i = 0; i<(int)PipController.SpikesCount; i++)
		{
			PipController.Spikes[i].ClipFps = fps;
		}
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The _exit flag is set from the frame-event handler; the switch to idle happens here, on
		// the next state update.
		if (_exit || !PipController.isActive)
		{			
			animator.Play(PipController.HashIDs.StateIdle);
		}

		// Restarts the Walk clip if another clip has taken over the sprite animator.
		if( PipController.SpriteAnimator.CurrentClip.name != "Walk")
			PipController.PlayPipAnim("Walk");
	}
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Debug.Log("Exit walk");
		
		PipController.SpriteAnimator.ClipFps = 24.0f;
		SetSpikesFps(24.0f);

		PipController.SpriteAnimator.AnimationEventTriggered = null;
		
		PipController.isMoving = false;
		
		PipController.StopPipAnim();
	}
	
	void AnimationEventTrigger( tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int num)
	{
		float diff = 0.0f;
		bool isPointisOnRightSide = false;		
		
		// diff and isPointisOnRightSide start at 0 and false and are passed by ref; the branches
		// below read them after the call.
		if (PipController.IsPipNear(ref diff, ref isPointisOnRightSide))
		{
			PipStop(0.02f);	
			
			// Near the target, Pip is snapped beside it. The walk ends only on a frame whose
			// eventInt is 1 or on frames 0 to 2; on any other frame the clip keeps playing.
			if (clip.GetFrame(num).eventInt == 1 || num < 3)
			{
				_exit = true;
				PipController.SpriteAnimator.Stop();
			}
		}
		else
		{
			if (isPointisOnRightSide)
			{	
				_exit = true;
				return;
			}
			
			// Each frame event carries its step length in eventFloat, negated when Pip faces left.
			// For example, with eventFloat 0.1 and diff 0.25, Pip moves 0.1; with diff 0.05 the
			// step would reach past the target, so Pip is snapped to it instead.
			float frameShift = (PipController.Direction == Directions.LEFT) ? -clip.GetFrame(num).eventFloat : clip.GetFrame(num).eventFloat;
			if ((diff - Mathf.Abs(frameShift)) > 0.0f)
			{
				PipController.transform.Translate(frameShift ,0,0);
			}
			else
			{
				PipStop(0.02f);	
			}				
			
		}
		// The event on frame 5 of the walk clip plays the step sound.
		if( num == 5)
		{
			PipController.PlayStepSfx();
		}
		
	}

	private void PipStop(float offset)
	{
		// Zeroing the Rigidbody2D velocity keeps physics from carrying Pip past the snapped
		// position.
		PipController.GetComponent<Rigidbody2D>().velocity = Vector2.zero;					
		
		if (PipController.CurrentCommand == null)
			return;				
		
		// The offset is added when Pip faces left and subtracted when Pip faces right, so Pip
		// stops short of TargetPoint on the side it approaches from: a target of 3.0 facing right
		// gives x 2.98.
		if (PipController.Direction == Directions.LEFT)
		{
			PipController.transform.localPosition = new Vector3(PipController.CurrentCommand.TargetPoint + offset,
			                                                    PipController.transform.localPosition.y,
			                                                    PipController.transform.localPosition.z);
		}
		else 
		{
			PipController.transform.localPosition = new Vector3(PipController.CurrentCommand.TargetPoint - offset,
			                                                    PipController.transform.localPosition.y,
			                                                    PipController.transform.localPosition.z);
		}
	}
}
