/*
 * Abstract base for cutscenes. It walks the player character Pip to PlayPosition, turns it to face
 * PlayDirection, and then calls the virtual Play, which subclasses override. A subclass scene is
 * bracketed by one of the CommonCutsceneBegin overloads and by CommonCutsceneEnd. The begin
 * overloads switch the global game mode to Cutscene, take over the camera and hide abilities.
 * CommonCutsceneEnd restores the free camera, zoom and game mode, then fires OnComplete once. A
 * list of string marks lets one coroutine wait until other steps remove their marks, and MovePip
 * and MovePipUntil drive Pip through its command queue during a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public abstract class CutsceneBase : MonoBehaviour, ICutscene {
	
	
	/// <summary>
	/// A non-generic UnityEvent subclass marked Serializable, so the inspector can show and save
	/// the start and end listener lists.
	/// </summary>
	[Serializable]
	public class CSEvent : UnityEvent {}

	/// <summary>
	/// Scenes and prefabs serialized with the field name onCutsceneStart still load their listeners
	/// into this field.
	/// </summary>
	[FormerlySerializedAs("onCutsceneStart")]
	[SerializeField]
	private CSEvent _onCutsceneStart = new CSEvent();

	[FormerlySerializedAs("onCutsceneEnd")]
	[SerializeField]
	private CSEvent _onCutsceneEnd = new CSEvent();
	
	public float PlayPosition;
	public Directions PlayDirection;
	public Vector2 CameraPosition;
	public float CameraZoom = 1f;
	public float CameraTime = 1.5f;	
	public object CsValue;
	/// <summary>
	/// When true, the camera follows Pip during the walk to PlayPosition, and goes back to free
	/// view if that walk command is rejected.
	/// </summary>
	public bool CameraFollowBeforeStart;

	private List<string> _marks = new List<string>();
	/// <summary>
	/// How far past PlayPosition, in world x units and in the direction Pip faces, Pip may stand
	/// and still be snapped back with a short tween instead of a full walk command.
	/// </summary>
	private float _playPositionDeviation = 0.5f;
	private float _playPositionTweenTime = 0.1f;
	private bool _isPlaying;
	private const float cameraDepth = -500f;
	/// <summary>
	/// Captured by every begin overload and restored by CommonCutsceneEnd.
	/// </summary>
	private float _zoomBeforeCutscene;
	/// <summary>
	/// A one-shot callback: CommonCutsceneEnd invokes it and then sets it to null.
	/// </summary>
	private Action _onComplete;

	protected CutsceneBase() {}

	public bool isPlaying {
		get { return _isPlaying; }
	}

	public Action OnComplete {
		get { return _onComplete; }
		set { _onComplete = value; }
	}

	public virtual void Play() { }

	/// <summary>
	/// Drops pending pre-commands and halts Pip where it stands, so the approach starts from its
	/// current x.
	/// </summary>
	public void MoveToPlay() {					
		Pip.Instance.ClearPreCommands();
		if (Pip.Instance.isMoving) {
			Pip.Instance.StopPip(Pip.Instance.transform.position.x, 0.1f);	
		}
		Debug.Log("LOCAL= move to play::" + name);
		MoveToPlayCS();
	}

	/// <summary>
	/// Same as MoveToPlay, but passes a reject callback to the walk command. If the command is
	/// rejected, the callback puts the camera back in free view when CameraFollowBeforeStart is
	/// set.
	/// </summary>
	public void MoveToPlayCanReject() {
		Pip.Instance.ClearPreCommands();
		if (Pip.Instance.isMoving) {
			Pip.Instance.StopPip(Pip.Instance.transform.position.x, 0.1f);
		}
		MoveToPlayCS(
			() => {
				if (CameraFollowBeforeStart) {
					FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
				}
				Debug.Log("LOCAL= reject command");
			}
		);
	}

	/// <summary>
	/// Example with PlayPosition 10. If Pip faces right at x 10.3, then 10.3 &gt; 10 and 10.3 &lt;
	/// 10.5, so it tweens back to 10 in 0.1 s and no command is queued. At x 10.6, or when facing
	/// left at 10.3, it falls through to the queued walk.
	/// </summary>
	private void MoveToPlayCS(Action reject = null) {		
		if (Pip.Instance.Direction == Directions.RIGHT) {
			if (Pip.Instance.transform.position.x > PlayPosition) {
				if (Pip.Instance.transform.position.x < PlayPosition + _playPositionDeviation) {
					Pip.Instance.transform.
						DOMoveX(PlayPosition, _playPositionTweenTime).SetEase(Ease.InOutQuad)
						.OnComplete(() => {
							// Play runs directly if Pip already faces PlayDirection; otherwise it
							// runs only after the turn completes.
							if (Pip.Instance.Direction == PlayDirection) {
								Play();	
							} else {
								Pip.Instance.TurnPip(
									PlayDirection,
									() => {
										Play();
									}
								);
							}
						});
					// Returning here keeps the walk command below from being queued, so Play is
					// not called a second time.
					return;	
				}
			}
		}

		if (Pip.Instance.Direction == Directions.LEFT) {
			if (Pip.Instance.transform.position.x < PlayPosition) {
				if (Pip.Instance.transform.position.x > PlayPosition - _playPositionDeviation) {
					Pip.Instance.transform.
						DOMoveX(PlayPosition, _playPositionTweenTime).SetEase(Ease.InOutQuad)
						.OnComplete(() => {
							if (Pip.Instance.Direction == PlayDirection) {
								Play();	
							} else {
								Pip.Instance.TurnPip(
									PlayDirection,
									() => {
										Play();
									}
								);
							}
						});
					return;	
				}
			}			
		}
		
		if (CameraFollowBeforeStart) {			
			FollowingCamera.Instance.CameraAct = CameraAction.Following;
		} 
		
		// The action command walks Pip to PlayPosition facing PlayDirection and runs Play on
		// arrival; reject runs instead if the command is refused. ExecuteCommands starts
		// processing the queue.
		Pip.Instance.AddCommand(
			PlayPosition,
			PlayDirection,
			() => {												
				Play();
			},
			Command.CommandTypes.Action,
			reject
		);		
		
		Pip.Instance.ExecuteCommands();
	}

	public void ClearMarks() {
		_marks.Clear();
	}

	/// <summary>
	/// Marks live in a List, so duplicates are allowed. Each RemoveMark deletes one occurrence, so
	/// a mark added twice must be removed twice before WaitForMark finishes.
	/// </summary>
	public void AddMark(string markName) {
		_marks.Add(markName);
	}

	public void RemoveMark(string markName) {
		_marks.Remove(markName);
	}
	
	public int MarksCount {
		get { return _marks.Count;}
	}
	
	public bool HasMark(string markName) {
		return _marks.Contains(markName);
	}	

	/// <summary>
	/// Polls at the end of each frame; returns at once if no marks are present.
	/// </summary>
	public IEnumerator WaitForAllMarks() {
		while (_marks.Count != 0) {
			yield return new WaitForEndOfFrame();
		}
	}


	public IEnumerator WaitForMark(string markName) {
		while (_marks.Contains(markName)) {
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// The flag is cleared by the animation's completion callback, and it is polled every 0.25 s,
	/// so this ends up to 0.25 s after the Speak animation finishes.
	/// </summary>
	public IEnumerator CommonPipSpeak(){		
		bool pipSpeak = true;
		Pip.Instance.PlayAnimation(
			"Speak", Pip.Instance.Direction, null,
			() => {
				pipSpeak = false;
			}
		);
		SoundManager.Instance.PlaySound("pip_speak", 1f);
		while (pipSpeak) {
			yield return new WaitForSeconds(0.25f);
		}
		yield break;
	}

	/// <summary>
	/// The camera move is started but not awaited, so this coroutine ends in the same frame. Pip is
	/// stopped at its current x before the game mode changes.
	/// </summary>
	public IEnumerator CommonCutsceneBegin(float camStartPosX, float camStartPosY, Ease easeType = Ease.InOutQuad, float zoom = 1f, float time = 1.5f, string cameraAnimation = null, bool syncPipLayerPos = false) {
		Debug.Log("ENGINE= Cutscene begin::" + name);
		_onCutsceneStart.Invoke();
		Pip.Instance.MoveToPoint(Pip.Instance.transform.position.x);
		Globals.Instance.GameMode = Globals.GameModes.Cutscene;
		_isPlaying = true;
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		_zoomBeforeCutscene = FollowingCamera.Instance.Zoom;	
		StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(camStartPosX, camStartPosY, cameraDepth), zoom, time, Ease.InOutQuad));

		if (!string.IsNullOrEmpty(cameraAnimation)) {
			FollowingCamera.Instance.CamAnimator.enabled = true;
			FollowingCamera.Instance.CamAnimator.Play(cameraAnimation);
		}
		if ((AstralController.Instance != null) && (AstralController.Instance.EnableAstral)) {
			AbilityManager.Instance.UseAstral();
		}
		AbilityManager.Instance.HideAbilities();
		yield break;
	}

	/// <summary>
	/// Does not move the camera or stop Pip; the camera is driven only by the named animator state,
	/// if one is given.
	/// </summary>
	public IEnumerator CommonCutsceneBegin(string cameraAnimation) {
		Debug.Log("ENGINE= Cutscene begin::" + name);
		_onCutsceneStart.Invoke();
		Globals.Instance.GameMode = Globals.GameModes.Cutscene;
		_isPlaying = true;
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		_zoomBeforeCutscene = FollowingCamera.Instance.Zoom;
		if (!string.IsNullOrEmpty(cameraAnimation)) {						
			FollowingCamera.Instance.CamAnimator.enabled = true;
			FollowingCamera.Instance.CamAnimator.Play(cameraAnimation);						
		}
		if ((AstralController.Instance != null) && (AstralController.Instance.EnableAstral)) {
			AbilityManager.Instance.UseAstral();
		}
		AbilityManager.Instance.HideAbilities();
		yield break;
	}

	/// <summary>
	/// Uses the CameraPosition, CameraZoom and CameraTime fields and waits for the camera move to
	/// finish. Abilities are hidden only after that, so a caller yielding on this waits for the
	/// whole move.
	/// </summary>
	public IEnumerator CommonCutsceneBegin() {
		Debug.Log("ENGINE= Cutscene begin::" + name);
		_onCutsceneStart.Invoke();
		Globals.Instance.GameMode = Globals.GameModes.Cutscene;
		_isPlaying = true;
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		_zoomBeforeCutscene = FollowingCamera.Instance.Zoom;
		if ((AstralController.Instance != null) && (AstralController.Instance.EnableAstral)) {
			AbilityManager.Instance.UseAstral();
		}
		yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(CameraPosition.x, CameraPosition.y, cameraDepth), CameraZoom, CameraTime, Ease.InOutQuad));
		Debug.Log("ENGINE= Cutscene begin 2::" + name);
		AbilityManager.Instance.HideAbilities();
	}

	/// <summary>
	/// OnComplete runs last, after game mode is back to Game and abilities are shown. It is nulled
	/// after the call, so a new OnComplete assigned inside the callback is discarded.
	/// </summary>
	public IEnumerator CommonCutsceneEnd() {
		Debug.Log("ENGINE= Cutscene end::" + name);
		_onCutsceneEnd.Invoke();
		FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		FollowingCamera.Instance.CamAnimator.enabled = false;
		// Zero, the field's default when no begin overload has run on this instance, leaves the
		// current zoom untouched.
		if (_zoomBeforeCutscene != 0f) {
			FollowingCamera.Instance.Zoom = _zoomBeforeCutscene;
		}
		Globals.Instance.GameMode = Globals.GameModes.Game;
		_isPlaying = false;
		AbilityManager.Instance.ShowHidenAbilities();
		Pip.Instance.ClearPreCommands();
		if (OnComplete != null) {
			OnComplete();
			OnComplete = null;
		}
		yield break;
	}

	/// <summary>
	/// Clears both command queues so the move is the only pending command. It waits until Pip's
	/// queue is empty, then pauses 0.25 s more; Pip turns to dir when it arrives.
	/// </summary>
	public IEnumerator MovePip(float x, Directions dir) {
		Pip.Instance.ClearPreCommands();
		Pip.Instance.ClearCommand();
		bool move = true;				
		Pip.Instance.MoveToPoint(x, () => {
			Pip.Instance.TurnPip(dir);
			move = false;
		});
		
		Pip.Instance.ExecuteCommands();
		while (Pip.Instance.CommandsCount != 0) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.25f);
	}

	public IEnumerator MovePipUntil(Directions dir, Func<bool> test) {
		Pip.Instance.ClearPreCommands();
		Pip.Instance.ClearCommand();
		bool move = true;
		// A target of ±1000 makes the walk run until it is stopped, not until it reaches a real
		// point.
		var x = dir == Directions.RIGHT ? 1000f : -1000f;
		Pip.Instance.MoveToPoint(x, null, () => {
			move = false;
		});
		Pip.Instance.ExecuteCommands();
		// The loop stops when test returns true or the move's third callback clears the flag. Pip
		// is then told to stop at its current x, and the coroutine waits for the queue to empty.
		while (!test() && move) {
			yield return new WaitForEndOfFrame();
		}
		Pip.Instance.MoveToPoint(Pip.Instance.transform.position.x);
		Pip.Instance.ExecuteCommands();
		while (Pip.Instance.CommandsCount != 0) {
			yield return new WaitForEndOfFrame();
		}
	}
}
