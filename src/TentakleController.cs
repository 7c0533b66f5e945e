/*
 * Drives a tentacle by stepping the frames of two idle sprite animators by hand. The eight
 * Animator state behaviours get this controller in Init and call Idle, Stretch and Shrink. Each of
 * these steps only after its timer passes one frame period at its speed, and IdleFrame writes the
 * shared _frame to both animators. While the tentacle stretches, the frame decides which click
 * bubble shows, false or true, if Pip faces right inside a narrow x band. In PlayMovie,
 * isReadyForMovie becomes 1 for the false movie and 2 for the true one.
 */
using System;
using UnityEngine;

public class TentakleController : MonoBehaviour
{	
	public GameObject CameraLeftBorder;
	public ClickBubble ClickBubbleTrue;
	public ClickBubble ClickBubbleFalse;
	public ClickBubble ClickBubbleTease;
	public ClickBubble ClickBubbleHandFromScene;

	public tk2dSpriteAnimator AnimatorWaitBukash, AnimatorWaitTentakle, AnimatorPerehod, AnimatorIdleRed, AnimatorIdleBlack;
	public tk2dSpriteAnimator MovTrue, MovFalse;
	public tk2dSpriteAnimator PipTease;
	public GameObject TintacleEnd;
	
	public GameObject CrossAreaLeft, CrossAreaRight;
	
	private int _maxFrame = 139, _frame;
	public HashIDs_Tentakle HashIDs;
	
	private float _idleFps = 8f, _stretchFps = 24f, _shrinkFps = 50f, _timer;
	private int _sfxCounter;
	private bool _minorStretch;
	public bool isTease { get; set; }
	public bool isFinish { get; set; }
	public byte isReadyForMovie {get;set;}
	
	public int CurrentFrame {
		get { return _frame; }
		set { _frame = value; }
	}
	
	/// <summary>
	/// Writes nothing when the frame is unchanged.
	/// </summary>
	private int IdleFrame {
		set {
			if (_frame == value) {
				return;
			}
			_frame = value;
			
			AnimatorIdleBlack.SetFrame(value);
			AnimatorIdleRed.SetFrame(value);
		}
	}
	
	public tk2dSpriteAnimator Timer;
	
	public void Init() {
		Animator animator = GetComponent<Animator>();
		animator.GetBehaviour<State_Tentakle_Wait>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_Transition>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_Idle>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_Stretch>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_Shrink>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_False>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_True>().Tentakle = this;
		animator.GetBehaviour<State_Tentakle_Finish>().Tentakle = this;
		
		PipTease.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(Action);
	}
	
	/// <summary>
	/// Each finished tease loop plays "ton1", "ton2" and "ton3" in turn after 0.4 seconds and
	/// restarts the clip. The counter wraps from 3 back to 1.
	/// </summary>
	private void Action(tk2dSpriteAnimator tk2danimator, tk2dSpriteAnimationClip clip)
	{
		_sfxCounter ++;
		if (_sfxCounter > 3)
		{
			_sfxCounter = 1;
		}
		SoundManager.Instance.PlaySoundWithDelay("ton" + _sfxCounter, 0.4f);
		
		PipTease.Play();
	}


	[ContextMenu("TestTease")]
	public void PipGoTease()
	{
		ClickBubbleTease.Enabled = false;
		// Queues a walk to x -4.94 facing right, then shows the tease animation at Pip's position
		// and hides Pip.
		Pip.Instance.AddCommand(-4.94f, Directions.RIGHT, new Action(() => { 
			isTease = true;
			FollowingCamera.Instance.Zoom = 1f;
			PipTease.transform.parent.gameObject.SetActive(true);
			PipTease.gameObject.SetActive(true);
			PipTease.transform.parent.localPosition = Pip.Instance.transform.localPosition;
			PipTease.Play();
			SoundManager.Instance.PlaySoundWithDelay("ton1", 0.4f);
			Pip.Instance.Hide();
		}), Command.CommandTypes.Action);
		
		Pip.Instance.ExecuteCommands();
	}
	
	public void PlayMovie(bool movieType)
	{
		Globals.Instance.GameMode = Globals.GameModes.Cutscene;
		HelpManager.Instance.DisableHelp("ferry");
		if (movieType) 
		{
			isReadyForMovie = 2;
		}
		else 
		{
			isReadyForMovie = 1;
			Debug.Log ("Play false movie");
		}
	}
	
	
	
	public bool ReadyForTransition ()
	{
		return SceneEventsManager.Instance.GetState("DragonSecondSpeak");
	}
		
	public void Idle() {
		_timer += Time.deltaTime;
		if (_timer < 1f/_idleFps) {
			return;
		}
		_timer = 0f;
		// Once the frame reaches 20 it starts falling, and once it drops to 2 or lower it starts
		// rising, one step per 1/8 second.
		IdleFrame = _minorStretch ? _frame + 1 : _frame - 1;
		
		if(_frame >= 20) {
			_minorStretch = false;
		}
		
		if (_frame <= 2) {
			_minorStretch = true;
		}
		
		// When Pip moves, the tease ends, its bubble is enabled again and Pip is shown.
		if(isTease && Pip.Instance.isMoving) {
			Debug.Log("LOCAL= Enable tease");
			ClickBubbleTease.Enabled = true;
			isTease = false;
			PipTease.Stop();
			PipTease.gameObject.SetActive(false);
			Pip.Instance.Show();
		}
		
		
		
	}
	
	/// <summary>
	/// Returns true between ticks. On each tick the frame advances by 1, or by 5 once a movie is
	/// chosen. Returns false when the frame reaches _maxFrame or Pip is moving.
	/// </summary>
	public bool Stretch() {
		
		
		_timer += Time.deltaTime;
		if (_timer < 1f/_stretchFps) {
			return true;
		}
		_timer = 0f;
		
		if(isReadyForMovie == 0)
		{
			IdleFrame = _frame + 1;
		}
		else
		{
			IdleFrame = _frame + 5;
		}
		ClickBubbleTrue.Enabled = CanShowTrueBubble();
		ClickBubbleFalse.Enabled = CanShowFalseBubble();
			if (ClickBubbleTrue.Enabled && !Timer.gameObject.activeSelf)
			{
				Timer.gameObject.SetActive(true);
				Timer.Play();
			}
		return _frame < _maxFrame && !Pip.Instance.isMoving;
	}
	
	/// <summary>
	/// Steps back 3 frames per tick, stopping at 0, and returns false at frame 2 or lower. At 50
	/// ticks a second, frame 139 takes 46 ticks, about 0.92 seconds.
	/// </summary>
	public bool Shrink() {
		
		
		_timer += Time.deltaTime;
		if (_timer < 1f/_shrinkFps) {
			return true;
		}
		_timer = 0f;
		
		if(_frame - 3 >= 0) { 
			IdleFrame = _frame - 3;
		}
		else {
			IdleFrame = 0;
		}
		return _frame > 2;
	}
	
	public void PrepareForCutscene()
	{
		HelpManager.Instance.HideHelp("ferry", true);
		Globals.Instance.GameMode = Globals.GameModes.Cutscene;
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		AnimatorIdleBlack.Stop();
		AnimatorIdleRed.Stop();
		AnimatorIdleBlack.gameObject.SetActive(false);
		AnimatorIdleRed.gameObject.SetActive(false);
		
		isTease = false;
		PipTease.Stop();
		PipTease.transform.parent.gameObject.SetActive(false);
		Pip.Instance.isActive = false;		
		
		isReadyForMovie = 0;
	}
	
	private bool CanShowFalseBubble() {
		// The false bubble shows on frames 51 to 89 and the true bubble above 90. Frame 90 shows
		// neither.
		if (_frame > 50 && _frame < 90 && isPipInRange()) {
			return true;
		}
		return false;
	}
	
	private bool CanShowTrueBubble() {
		if (_frame > 90 && _frame < 140 && isPipInRange()) {
			return true;
		}
		return false;
	}
	
	
	private bool CanShowTeaseBubble() {
		return !isTease && Pip.Instance.transform.localPosition.x > -5.5f;
	}
	
	private bool isPipInRange() {
		if(Pip.Instance.Direction == Directions.RIGHT) {
		var curPipPos = Pip.Instance.transform.localPosition.x;
			if(curPipPos > -5.5f && curPipPos < -3.8f) {
				return true;
		}
		}
		return false;
	}
	
}
