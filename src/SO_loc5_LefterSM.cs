/*
 * Connects the Animator's State_Lifter_* behaviours to this controller and holds the flags and
 * state hashes they share. OnEnable hands each behaviour a reference back to this object, caches
 * the hashes and restarts at Idle. It enables the animator only when Globals reports everything
 * loaded. Start enables it after loading, unless the "head" scene state is set, in which case the
 * whole object is deactivated instead. Setting ReturnPip to true starts a per-frame check: once
 * Pip walks left of x = 117.44, it takes control of Pip, snaps him back and switches to cutscene
 * mode.
 */
using System.Collections;

using UnityEngine;

using DG.Tweening;


public class SO_loc5_LefterSM : MonoBehaviour 
{
	public MultiObjectAnimation Lifter;
	public MultiObjectAnimation Radio;

	public SO_loc5_Radio		RadioCtrl;
	
	public CS_loc5_PipReturn	PipReturn;
	public CS_loc5_LifterTrash	LifterTrash;
	public CS_loc5_ReturnRadio  ReturnRadio;
	public CS_loc5_RadioHead    RadioHead;
	public CS_loc5_RadioRunaway RadioRunaway;
	
	public CircleArea			LifterSfx;
	public ClickBubble 			GetLampCB;
	
	/// <summary>
	/// These fields are excluded from serialization and filled from Animator.StringToHash in
	/// OnEnable, so they hold valid values only after the first enable.
	/// </summary>
	[System.NonSerialized]
	public int					StateIdle;

	[System.NonSerialized]
	public int					StateKnok;

	[System.NonSerialized]
	public int					StateTrash;

	[System.NonSerialized]
	public int					StateDance;

	[System.NonSerialized]
	public int					StateRadio;

	[System.NonSerialized]
	public int					StateWhisling;

	[System.NonSerialized]
	public int					StateReturnPip;

	[System.NonSerialized]
	public int					StateReturnRadio;

	[System.NonSerialized]
	public int					StateFish;

	
	private Animator	_animator;
	private bool		_returnPip;
	private bool		_pipWaitReturn;
	private bool		_returnRadio;
	
	
	private void OnEnable()
	{
		_animator = GetComponent<Animator>();
		// The animator stays off during setup. GetBehaviour returns null when a behaviour is
		// missing, and the assignment then throws.
		_animator.enabled = false;
		
		_animator.GetBehaviour<State_Lifter_Idle>().Ctrl			= this;
		_animator.GetBehaviour<State_Lifter_Knok>().Ctrl			= this;
		_animator.GetBehaviour<State_Lifter_Trash>().Ctrl			= this;
		_animator.GetBehaviour<State_Lifter_Dance>().Ctrl			= this;
		_animator.GetBehaviour<State_Lifter_Radio>().Ctrl			= this;
		_animator.GetBehaviour<State_Lifter_Whisling>().Ctrl		= this;
		_animator.GetBehaviour<State_Lifter_ReturnPip>().Ctrl		= this;
		_animator.GetBehaviour<State_Lifter_ReturnRadio>().Ctrl		= this;
		_animator.GetBehaviour<State_Lifter_Fish>().Ctrl			= this;
		
		StateIdle			= Animator.StringToHash("Idle");	
		StateKnok			= Animator.StringToHash("Knok");	
		StateTrash			= Animator.StringToHash("Trash");
		StateDance			= Animator.StringToHash("Dance");
		StateRadio			= Animator.StringToHash("Radio");
		StateWhisling		= Animator.StringToHash("Whisling");
		StateReturnPip		= Animator.StringToHash("ReturnPip");
		StateReturnRadio	= Animator.StringToHash("ReturnRadio");
		StateFish			= Animator.StringToHash("Fish");
		
		_animator.Play("Idle");
		// If loading is not finished, the animator stays off until Start enables it.
		_animator.enabled = Globals.Instance.AllLoaded;
	}
	
	private void OnDisable()
	{
		_animator.enabled = false;
	}
	
	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		if (SceneEventsManager.Instance.GetState("head"))
			gameObject.SetActive(false);
		else
			_animator.enabled = true;
	}
	
	public bool	ReturnPip
	{
		set
		{
			_returnPip = value;
			// Each true assignment starts another CheckPipReturn. Assigning false also clears
			// PipWaitReturn.
			if (_returnPip)
				StartCoroutine(CheckPipReturn());
			else
				PipWaitReturn = false;
		}
		get{return _returnPip;}
	}

	public bool	PipWaitReturn
	{
		set
		{
			_pipWaitReturn = value;

		}
		get{return _pipWaitReturn;}
	}

	public bool	WaitRadioReturn
	{
		set
		{
			_returnRadio = value;
		}
		get{return _returnRadio;}
	}
	
	private IEnumerator CheckPipReturn()
	{
		while (true)
		{
			// The check runs once per frame, at the end of the frame.
			yield return new WaitForEndOfFrame();
			
			// Once "head" is set, the check stops without doing anything.
			if (SceneEventsManager.Instance.GetState("head"))
			{
				Debug.Log("LOCAL= Check pip return stop");
				break;
			}

			if (Pip.Instance.transform.position.x < 117.44f)
			{
				// Clearing queued commands, removing the current command's action and pinning its
				// target to Pip's current x stops Pip from walking on.
				Pip.Instance.ClearPreCommands();
				if (Pip.Instance.CurrentCommand != null)
				{
					Pip.Instance.CurrentCommand.Action = null;
					Pip.Instance.CurrentCommand.TargetPoint = Pip.Instance.transform.position.x;
				}

				// Tweens Pip back to x = 117.44 over 0.2 seconds. When the tween completes, Pip is
				// deactivated, the lifter plays its "pip" effect and the camera enters cutscene
				// mode.
				Pip.Instance.transform.DOMoveX(117.44f, 0.2f).OnComplete(()=>
					{
						Pip.Instance.isActive = false;
						Lifter.PlayAdditional("pip");
						FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
					});
				
				// The lifter sound and the game mode change right away, without waiting for the
				// tween.
				SoundManager.Instance.StopChannel("lifter");
				Globals.Instance.GameMode = Globals.GameModes.ActionScene;

				PipWaitReturn = true;
				// The check ends after one return; ReturnPip must be set to true again to watch
				// for another.
				break;
			}
		}
	}
}
