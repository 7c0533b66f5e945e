/*
 * Drives the single player character: it keeps a queue of commands (a target x, a facing, an
 * optional action and a reject callback), plays tk2d clips on the body and on the visible spikes
 * together, and runs the cutscene that adds or removes spikes. Callers stage commands with
 * AddCommand or MoveToPoint, and ExecuteCommands moves them into the live queue; PlayAnimation and
 * TurnPip append to the live queue directly. Every read of the live queue looks only at its front,
 * through CurrentCommand, the distance and turn checks, and RealizeCommand, which runs the front
 * command and drops it. Start hands this component to each Animator state behaviour before
 * enabling the Animator.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Pip : MonoBehaviour {
	public static Pip Instance;
	/// <summary>
	/// Raised by PlayStepSfx; listeners such as PipStepSfx choose and play the sound, so Pip plays
	/// none itself.
	/// </summary>
	public static event Action OnStepSfx;
	
	public tk2dSpriteAnimator SpriteAnimator;
	/// <summary>
	/// Ordered spike animators; the first SpikesCount of them are shown, and the add and remove
	/// code clamps that count to 0..13.
	/// </summary>
	public tk2dSpriteAnimator[] Spikes;
	public GameObject SpikesHandler;
	
	/// <summary>
	/// True while a queued animation or spike clip runs; MoveToPoint, PlayAnimation and TurnPip
	/// refuse new work while it is set, and the clip-completion callbacks clear it.
	/// </summary>
	public bool isWaitForAction = false;
	public HashIDs_Pip HashIDs;
	public Directions Direction = Directions.RIGHT;
	public ClickBubble IdeaBubble;
	
	public float RunDistance = 25f;
	public bool isMoving { get; set; }
	public bool isAnimIdleDisabled { get; set; }
	public bool DisableIdles;
	public tk2dSpriteAnimator SpikeRay;
	/// <summary>
	/// Live queue, whose element 0 is the current command; _preCommands holds staged commands until
	/// ExecuteCommands appends them in order.
	/// </summary>
	List<Command> _commands = new List<Command>();
	List<Command> _preCommands = new List<Command>();
	
	// Количество шипов
	int _spikes = 0;
	
	bool _isActive;
	public bool isActive {
		get{ 
			return _isActive;
		}
		// Every assignment runs Show or Hide, even when the value does not change.
		set{
			Debug.Log("ENGINE= Pip set active::" + value);
			_isActive = value;
			if(_isActive){
				Show();
			} else {
				Hide();
			}
		}
	}
	
	public Command CurrentCommand {
		get {
			if(_commands.Count > 0){
				return _commands[0];
			}
			
			return null;
		}
	}
	
	public bool isActionCommand {
		get {
			return _commands.Count > 0 && _commands[0].Action != null;
		}
	}
	
	public int CommandsCount {
		get {
			return _commands.Count;
		}
	}
	
	public int SpikesCount {
		get {
			return _spikes;
		}
		// Shows the spikes below the new count and stops and hides the rest, so 3 shows indexes 0
		// to 2; a value above Spikes.Length shows all of them.
		set {
			_spikes = value;
			Debug.Log("ENGINE= Set SpikesCount::" + _spikes);
			
			for(var i = 0; i < Spikes.Length; i++){
				if(i < _spikes){
					Spikes[i].gameObject.SetActive(true);
				} else {
					Spikes[i].Stop();
					Spikes[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	public Rigidbody2D Rig {
		get {
			return _rigBody;
		}
	}
	
	/// <summary>
	/// Distance under which Pip counts as being at a target; the threshold overloads add their
	/// margin to it.
	/// </summary>
	const float minDistToTarget = 0.225f;
	Rigidbody2D _rigBody;
	Animator _animator;
	
	public enum States { None, Idle, Wait, Walk, Turn, Action }
	States _state;
	public States State {
		get {
			return _state;
		}
		set {
			_state = value;
			Debug.Log("ENGINE= Set Pip state::" + value);
		}
	}
	
	void Awake(){
		Instance = this;
	}
	
	void OnDestroy(){
		Instance = null;
	}
	
	// Use this for initialization
	IEnumerator Start () {
		// Wiring waits for the end of the first frame, and the Animator is enabled last, so every
		// state behaviour already has its PipController when it runs.
		yield return new WaitForEndOfFrame();
		_animator = GetComponent<Animator>();
		_animator.GetBehaviour<State_Pip_WaitActivation>().PipController = this;
		_animator.GetBehaviour<State_Pip_Walk>().PipController = this;
		_animator.GetBehaviour<State_Pip_Idle>().PipController = this;
		_animator.GetBehaviour<State_Pip_Turn>().PipController = this;
		_animator.GetBehaviour<State_Pip_Action>().PipController = this;
		
		_rigBody = GetComponent<Rigidbody2D>();
		
		// Pip сам включает активное состояние
		Hide();
		_animator.enabled = true;	
	}
	
	/// <summary>
	/// With an empty live queue, this stages a Move command that takes effect only after
	/// ExecuteCommands. Otherwise it retargets the current command if that command has no action or
	/// still has a reject callback: the action is dropped so Pip only walks, and the reject
	/// callback fires once and is cleared. A current command that has an action and no reject
	/// callback is left as it is.
	/// </summary>
	public void MoveToPoint(float x, Action onComplete = null, Action onReject = null){
		if(!isActive || isWaitForAction){
			Debug.Log("MoveToPoint rejected because the pip is busy or deactivated");
			return;
		}
		
		if(_commands.Count == 0){
			_preCommands.Add(new Command(x, Directions.NONE, onComplete, Command.CommandTypes.Move, onReject));
			isMoving = true;
		} else if(_commands[0].Action == null || _commands[0].OnReject != null){
			_commands[0].TargetPoint = x;
			isMoving = true;
			_commands[0].Action = null; // Становимся в режим хождения туда-сюда
			Helpers.InvokeIfNotNull(_commands[0].OnReject);
			_commands[0].OnReject = null;
		} 
		
		Debug.Log("Move to::" + x);
	}
	
	public void PlayAnimation(string animName, Directions dir, Action onStart = null, Action onFinish = null, Action onTrigger = null){
		if(!isActive || isWaitForAction){
			Debug.Log("MoveToPoint rejected because the pip is busy or deactivated");
			return;
		}
		
		// The command targets Pip's present x, so no walk is needed. Its action, run later by
		// RealizeCommand, sets the wait flag and plays the clip on the body and on the active
		// spikes; the body clip's completion clears the flag and calls onFinish, and only the
		// first clip event calls onTrigger.
		_commands.Add(new Command(Instance.transform.localPosition.x, dir, delegate() {
			isWaitForAction = true;
			Helpers.InvokeIfNotNull(onStart);
			
			SpriteAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
				isWaitForAction = false;
				
				Helpers.InvokeIfNotNull(onFinish);
			};

			SpriteAnimator.AnimationEventTriggered = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int num) {
				SpriteAnimator.AnimationEventTriggered = null; // Однажды и едино
				Helpers.InvokeIfNotNull(onTrigger);
			};
			
			SpriteAnimator.Play(animName);
			SpikesPlay(animName);
		}, Command.CommandTypes.Anim));
	}
	
	public void TurnPip(Directions dir, Action onComplete = null){
		if(!isActive || isWaitForAction){
			Debug.Log("MoveToPoint rejected because the pip is busy or deactivated");
			return;
		}
		
		// A command with no movement whose purpose is the facing dir; onComplete becomes its
		// action.
		_commands.Add(new Command(Instance.transform.localPosition.x, dir, onComplete, Command.CommandTypes.Anim));
	}
	
	public void ExecuteCommands(){
		// Staged commands go behind any command already live, in their staged order.
		for(var i = 0; i < _preCommands.Count; i++){
			_commands.Add(_preCommands[i]);
			Debug.Log("Command::" + _preCommands[i].TargetPoint);
		}
		
		_preCommands.Clear();
	}
	
	public void ClearPreCommands(){
		_preCommands.Clear();
	}
	
	public void ClearCommand(){
		if(_commands.Count > 0)
			_commands.RemoveAt(0);
		else
			Debug.Log("Trying clear empty command list");
	}
	
	public void AddCommand(float targetX, Directions dir, Action action, Command.CommandTypes commandType = Command.CommandTypes.Action, Action onReject = null){
		_preCommands.Add(new Command(targetX, dir, action, commandType, onReject));
	}
	
	public void AddCommand(Command command){
		_preCommands.Add(command);
	}

	/// <summary>
	/// True when the current command asks for a facing other than Direction; NONE accepts any
	/// facing. On an empty queue it logs, pauses the editor with Debug.Break and returns false.
	/// </summary>
	public bool isReleaseNeedTurn(){
		if(_commands.Count == 0){
			Debug.LogError("Command list is empty");
			Debug.Break();
			return false;
		}
		return _commands[0].Dir != Directions.NONE && _commands[0].Dir != Direction;
	}
	
	/// <summary>
	/// The action runs while its command is still at the front, so CurrentCommand inside it returns
	/// that command; the command is removed afterwards in both branches.
	/// </summary>
	public void RealizeCommand(){
		if(_commands.Count > 0){
			if(_commands[0].Action != null){
				_commands[0].Action();
				_commands.RemoveAt(0);
			} else {
				_commands.RemoveAt(0);
			}
			
			Debug.Log("Realize command::" + _commands.Count);
		} else {
			Debug.LogError("Command list is empty");
		}
	}
	
	/// <summary>
	/// As above, except that onComplete runs after the action, or alone when there is none, and
	/// before the command is removed.
	/// </summary>
	public void RealizeCommand(Action onComplete){
		if(_commands.Count > 0){
			if(_commands[0].Action != null){
				_commands[0].Action();
				Helpers.InvokeIfNotNull(onComplete);
				
				_commands.RemoveAt(0);
			} else {
				Helpers.InvokeIfNotNull(onComplete);
				_commands.RemoveAt(0);
			}
			
			Debug.Log("Realize command::" + _commands.Count);
		} else {
			Debug.LogError("Command list is empty");
		}
	}
	
	public void Show(){
		Debug.Log("ENGINE= show pip");
		SpriteAnimator.gameObject.SetActive(true);
		SpikesHandler.SetActive(true);
		// Reassigning the count reruns the setter, so spike visibility matches the count again
		// after SpikesHandler is reactivated.
		SpikesCount = SpikesCount;
	}
	
	public void Hide(){
		Debug.Log("ENGINE= hide pip");
		SpriteAnimator.Stop();
		SpriteAnimator.gameObject.SetActive(false);
		SpikesHandler.SetActive(false);
	}
	
	public bool IsPipNear(){
		// Expects a current command and compares local x only.
		float dist = Mathf.Abs(_commands[0].TargetPoint - transform.localPosition.x);
		return dist < minDistToTarget;
	}
	
	// На какой дистанции находится Пип до целевой точки
	public float TargetDistance(){
		if(_commands.Count > 0)
			return _commands[0].TargetPoint - transform.localPosition.x;
		
		return 0f;
	}
	
	// Проверка на необходимость подождать Пипа
	public bool IsPipNear(ref float dist, ref bool needTurn){
		if(_commands.Count == 0)
			return true;
		
		var distSirius = _commands[0].TargetPoint - transform.localPosition.x;
		dist = Mathf.Abs(distSirius);
		bool isNear = dist < minDistToTarget;
		
		if(!isNear){
			if(Direction == Directions.RIGHT && distSirius < minDistToTarget)
				needTurn = true;
			
			if(Direction == Directions.LEFT && distSirius > minDistToTarget)
				needTurn = true;
		}
		
		return isNear;
	}
	
	public bool IsPipNear(float targetX, float threshold) {
		float dist = Mathf.Abs(targetX - transform.localPosition.x);
		return dist < minDistToTarget + threshold;
	}
	
	public bool IsPipNear(float targetX, float threshold, bool local) {
		// local selects localPosition or world position for Pip's x.
		float dist = Mathf.Abs(targetX - (local ? transform.localPosition.x : transform.position.x));
		return dist < minDistToTarget + threshold;
	}
	
	public bool IsPipNear2d(Vector2 target, Transform layer, float radius) {
		// Straight-line world distance in x and y, compared with minDistToTarget plus radius.
		float dist = ((new Vector2(target.x, target.y)) - new Vector2(transform.position.x, transform.position.y)).magnitude;
		return dist < minDistToTarget + radius;
	}	
	
	/// <summary>
	/// Expects a current command. Returns false within minDistToTarget of its x; otherwise returns
	/// true when the target lies behind the facing. At x 2 facing RIGHT, a target of 1 gives true.
	/// </summary>
	public bool IsNeedTurn(){
		var result = false;
		var distSirius = _commands[0].TargetPoint;
		if(Mathf.Abs(distSirius - transform.localPosition.x) < minDistToTarget){
			return false;
		}
		
		if(distSirius < transform.localPosition.x){
			if(Direction == Directions.RIGHT)
				return true;
		} else if(Direction == Directions.LEFT){
			return true;
		}
		
		return result;
	}
	
	public void ApplyDirection(){
		// Mirrors the body and every spike, hidden or not, so spikes shown later already face the
		// right way.
		if(Direction == Directions.LEFT){
			SpriteAnimator.Sprite.FlipX = true;
			foreach(var spike in Spikes){
				spike.Sprite.FlipX = true;
			}
		} else {
			SpriteAnimator.Sprite.FlipX = false;
			foreach(var spike in Spikes){
				spike.Sprite.FlipX = false;
			}
		}
		
		Debug.Log("Apply dir" + Direction);
	}
	
	public void PlayStepSfx(){
		if(OnStepSfx != null) {
			OnStepSfx();
		}
	}
	
	public void PlacePip(float x, float y, Directions dir = Directions.NONE){
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
		Debug.Log("Set pip x::" + x + "::dir::" + dir);
		// NONE keeps the current facing; z is kept in every case.
		if(dir != Directions.NONE) {
			Direction = dir;
			ApplyDirection();
		}
	}
	
	public void StopPip(float x, float backTime = 0.1f){
		// Drops the staged commands and neutralises the current one: its action is cleared and its
		// target becomes Pip's present world x. The transform then tweens to x over backTime
		// seconds.
		ClearPreCommands();
		if(CurrentCommand != null){
			CurrentCommand.Action = null;
			CurrentCommand.TargetPoint = transform.position.x;
		}
		Helpers.TranslateToX(transform, x, backTime, Ease.InOutQuad);
	}
	
	public void DisableIdlesOnTime(float duration){
		DisableIdles = true;
		// Each call schedules its own reset, so with overlapping calls the earliest reset to come
		// due clears the flag.
		Delay.Instance.InvokeWithDelay(delegate {
			DisableIdles = false;
		}, duration);
	}
	
	public tk2dSpriteAnimator AddSpike(bool addOne, Action onComplete = null){
		// Indexes by the current count, so adding with 13 spikes throws; the count changes
		// only when the Show or Hide clip completes.
		var spike = Spikes[addOne ? _spikes : Mathf.Max(_spikes - 1, 0)];
		// Halts the body on the Idle clip while the spike clip plays.
		SpriteAnimator.Play("Idle");
		SpriteAnimator.Stop();
			
		if(addOne) {
			spike.gameObject.SetActive(true);
		
			// The count changes only inside these callbacks, so a second call made before
			// completion picks the same spike.
			spike.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
				isWaitForAction = false;
				StopPipAnim();
				PlayPipAnim("Idle");
				spike.AnimationCompleted = null;
				_spikes++;
				_spikes = Mathf.Clamp(_spikes, 0, 13);
				Helpers.InvokeIfNotNull(onComplete);
			};

			spike.Play(spike.GetClipByName("Show"));

			Debug.Log("ENGINE= Pip add spike::" + spike.name + "::" + spike.gameObject.activeSelf);
		} else {
			// Removal uses the last shown spike, as AddSpikes does.
			spike.Play("Hide");
			spike.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
				spike.gameObject.SetActive(false);
				isWaitForAction = false;
				PlayPipAnim("Idle");
				spike.AnimationCompleted = null;
				Helpers.InvokeIfNotNull(onComplete);
				_spikes--;
				_spikes = Mathf.Clamp(_spikes, 0, 13);
			};

			Debug.Log("ENGINE= Pip remove spike");
		}
		
		return spike;
	}
	
	/// <summary>
	/// Coroutine: a positive count adds spikes one at a time, and a negative count removes
	/// Abs(count) spikes. Each step waits for its clip's completion callback. The camera switches
	/// to cutscene mode and moves to Pip first, and the saved camera action, position and zoom are
	/// restored at the end. onComplete is called once per spike, not once overall.
	/// </summary>
	public IEnumerator AddSpikes(int count = 1, Action onComplete = null){
		// Only adding is refused at 13; removal still proceeds.
		if(count > 0 && SpikesCount >= 13){
			Debug.Log("ENGINE= Try to add more than 13 spikes");
			yield break;
		}
		DisableIdles = true;

		SpriteAnimator.Play("Idle");
		SpriteAnimator.Stop();
		SpikesPlay("Idle");
		SpikesStop();
		var prevCamAct = FollowingCamera.Instance.CameraAct;
		var prevCamPos = FollowingCamera.Instance.transform.position;
		var prevCamZoom = FollowingCamera.Instance.ForceZoom;
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		
		yield return FollowingCamera.Instance.MoveToPip(0, 0, 2, 1, Ease.InOutQuad);
		yield return new WaitForSeconds(1.5f);
		bool wait;
		// Also used as seconds: adding 2 spikes schedules idles back on after 2 seconds, and the
		// end of the coroutine clears DisableIdles again as well.
		var waitCount = Mathf.Abs(count);

		// Таймер на отключение айдлов
		DisableIdlesOnTime(waitCount);
		
		for(var i = 0; i < Mathf.Abs(count); i++){
			// Min keeps the index inside the array when every spike is shown; in that case the add
			// branch is skipped because _spikes is not below Spikes.Length.
			var spike = Spikes[Mathf.Min(_spikes, Spikes.Length - 1)];
			wait = true;
			if(count > 0 && _spikes < Spikes.Length){
				spike.gameObject.SetActive(true);
				
				spike.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
					isWaitForAction = false;
					StopPipAnim();
					spike.AnimationCompleted = null;
					_spikes++;
					_spikes = Mathf.Clamp(_spikes, 0, 13);
					Helpers.InvokeIfNotNull(onComplete);
					wait = false;
					waitCount--;
					Debug.Log("ENGINE= Pip add spike completed::" + _spikes);
				};
				
				SoundManager.Instance.PlaySound("wood-creak");
				spike.Play(spike.GetClipByName("Show"));
				Debug.Log("ENGINE= pip state::" + _animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
				Debug.Log("ENGINE= Pip add spike::" + spike.name + "::" + spike.gameObject.activeSelf);
				// If Show stops before its callback clears wait, the spike is re-enabled and Show
				// replayed, so the loop ends only through the callback.
				while(wait) {
					yield return new WaitForEndOfFrame();
					if(!spike.Playing && wait){
						spike.gameObject.SetActive(true);
						spike.Play("Show");
					}
				}
			} else if(_spikes > 0) {
				// The last shown spike, at index _spikes - 1.
				var removeSpike = Spikes[_spikes-1];
				
				removeSpike.Play("Hide");
				
				SoundManager.Instance.PlaySound("god_ray");
				SpikeRay.AnimationCompleted = delegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
					SpikeRay.gameObject.SetActive(false);
				};
				SpikeRay.gameObject.SetActive(true);
				// The ray's local x depends on the body's flip, and its z is set 0.001 below the
				// body's.
				Helpers.MoveToLocalX(SpikeRay.transform, SpriteAnimator.Sprite.FlipX ? -0.1878f : 0.1705f);
				Helpers.MoveToZ(SpikeRay.transform, SpriteAnimator.transform.position.z - 0.001f);
				SpikeRay.Play();
				
				removeSpike.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
					removeSpike.gameObject.SetActive(false);
					isWaitForAction = false;
					removeSpike.AnimationCompleted = null;
					Helpers.InvokeIfNotNull(onComplete);
					_spikes--;
					_spikes = Mathf.Clamp(_spikes, 0, 13);
					wait = false;
					waitCount--;
					Debug.Log("ENGINE= Pip remove spike completed::" + _spikes);
				};

				Debug.Log("ENGINE= Pip remove spike::" + removeSpike.name);
				
				while(wait) {
					yield return new WaitForEndOfFrame();
					Debug.Log("ENGINE= Pip try remove spike::" + removeSpike.name + "::wait::" + wait + "::playing::" + removeSpike.Playing);
					// Hide is replayed if the spike has stopped or is playing another clip, so the
					// loop ends only through the Hide callback.
					if(wait){
						if(!removeSpike.Playing){
							removeSpike.gameObject.SetActive(true);
							removeSpike.Play("Hide");
						} else {
							if(removeSpike.CurrentClip.name != "Hide")
								removeSpike.Play("Hide");
						}
					}
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		// Restores the idle clip on the body and the shown spikes before the camera returns.
		PlayPipAnim("Idle");
		yield return new WaitForSeconds(2);
		
		yield return FollowingCamera.Instance.MoveTo(prevCamPos.x, prevCamPos.y, prevCamZoom, 1f, Ease.InOutQuad);
		DisableIdles = false;
		FollowingCamera.Instance.CameraAct = prevCamAct;
		yield return null;
	}
	
	public void PlayPipAnim(string animName){
		SpriteAnimator.Play(animName);
		SpikesPlay(animName);
	}
	
	public void StopPipAnim(){
		Debug.Log("ENGINE= Stop pip animations");
		SpriteAnimator.Stop();
		SpikesStop();
	}
	
	public void SpikesPlay(string animationName){
		// Only active spikes are played, so hidden spikes stay stopped.
		for(var i = 0; i < Spikes.Length; i++){
			if(Spikes[i].gameObject.activeSelf){
				Spikes[i].Play(animationName);
				Debug.Log("ENGINE= Play spike anim::" + Spikes[i].name + "::" + animationName);
			}
		}
	}
	
	public void SpikesStop(){
		for(var i = 0; i < Spikes.Length; i++){
			if(Spikes[i].gameObject.activeSelf){
				Spikes[i].Stop();
			}
		}
	}
}
