/*
 * Plays a help animation, either attached to Pip or at a fixed spot the camera is moved to. Show
 * starts the animation and a polling coroutine. Hide runs on animation completion, or when polling
 * sees the game leave Game mode or the astral view switch on. It calls the stored callback and
 * returns the camera to free view. The Animator object's active state keeps Show and Hide from
 * running twice.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HelpAnimation : MonoBehaviour, IHelpObject 
{ 
	//Flags
	public bool CanShowInCutscene { get { return CutsceneShow; } } 
	public bool CanShowInActCutscene { get { return ActiveCutsceneShow; } } 

	//Members
	public tk2dSpriteAnimator Animator;		
	public bool FixedPosition;				
	public Vector2 CameraPosition;			
	public bool CutsceneShow;				 
	public bool ActiveCutsceneShow;			
	private System.Action _onComplete;		
	/// <summary>
	/// Polling interval in seconds for CheckPipAction.
	/// </summary>
	private float _updateCheckTime = 0.2f;	
	/// <summary>
	/// Z value applied in Start, and again as a local offset when the help is parented to Pip.
	/// </summary>
	private float _depth = -100;


	private void Start()
	{
		Animator.AnimationCompleted = (animator, clip) => Hide ();

		Animator.AnimationEventTriggered = (animator, clip, frame) => 
		{ 
			// Each animation event frame plays the sound named by its eventInfo at volume 1.
			SoundManager.Instance.PlaySound(clip.GetFrame(frame).eventInfo, 1.0f);
		};

		transform.position = new Vector3 (transform.position.x, transform.position.y, _depth);
	}

	// Shows animation
	// OnComplete - callbackAction 
	public void Show(System.Action onComplete, Vector3 pivot)
	{
		if (Animator.gameObject.activeSelf) 
			return;

		_onComplete = onComplete;
		if (!FixedPosition) 
		{
			// Non-fixed help moves under Pip at its local origin and then shifts by _depth on z,
			// so it follows Pip.
			transform.parent = Pip.Instance.transform;
			transform.localPosition = Vector3.zero;
			transform.Translate(0, 0, _depth); 
		} else 
		{
			// Fixed help switches the camera to cutscene mode and moves it to CameraPosition; Hide
			// sets it back to FreeView.
			FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
			FollowingCamera.Instance.MoveTo(CameraPosition.x, CameraPosition.y, 1.0f, 1.5f, Ease.InOutCubic);
		}
		Animator.gameObject.SetActive (true);
		Animator.Play ();
		StartCoroutine (CheckPipAction ());
	}

	private IEnumerator CheckPipAction()
	{
		while (true) 
		{
			yield return new WaitForSeconds (_updateCheckTime);
			if ((Globals.Instance.GameMode != Globals.GameModes.Game) || (AstralController.Instance != null && AstralController.Instance.EnableAstral)) 
			{
				Hide ();
				yield break;
			}
		}
	}

	// Hides animation
	public void Hide()
	{
		if (!Animator.gameObject.activeSelf) 
			return;
		
		// Hide sets the camera to FreeView even when Show never changed it.
		Helpers.InvokeIfNotNull(_onComplete);
		FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		Animator.gameObject.SetActive (false);
	}
}
