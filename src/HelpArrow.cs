/*
 * Shows a help pointer that, once shown with LinkToScreen set, is repositioned every LateUpdate.
 * It follows a UI Target's screen position plus Offset, or sits at a viewport point at z -100 when
 * no Target is set. Show first swaps in the Finger animator and FingerOffset.
 */
using System;
using UnityEngine;

public class HelpArrow : MonoBehaviour, IHelpObject
{	
	//Flags
	public bool CanShowInCutscene { get { return CutsceneShow; } }
	public bool CanShowInActCutscene { get { return ActiveCutsceneShow; } }

	//Members
	public tk2dSpriteAnimator AnimatorArrow;	
	public tk2dSpriteAnimator Finger;			
	public bool LinkToScreen;					
	public Vector2 ScreenCoord;					
	public RectTransform Target;				
	public Vector3 Offset;						
	public Vector3 FingerOffset;					
	public bool CutsceneShow;					 
	public bool ActiveCutsceneShow;				
	private bool _linked = false;				

	//Shows arrow
	[ContextMenu("Show")]
	public void Show(System.Action onComplete, Vector3 pivot)
	{
		AnimatorArrow = Finger;
		Offset = FingerOffset;
		if (AnimatorArrow.gameObject.activeSelf)
			return;

		AnimatorArrow.gameObject.SetActive (true);

		if (LinkToScreen) 
		{
			// The viewport x is scaled by aspect as 0.43 * (height / width) / 0.75. On 1024x768
			// that gives 0.43; on 1920x1080 it gives 0.43 * 0.5625 / 0.75 = 0.3225.
			ScreenCoord.x = 0.43f * ((float) Camera.main.pixelHeight / (float) Camera.main.pixelWidth)/ 0.75f;
			_linked = true;
		}
		AnimatorArrow.Play ();

	}

	// Hides arrow 
	public void Hide()
	{
		if (!AnimatorArrow.gameObject.activeSelf) 
			return;
		
		AnimatorArrow.Stop ();
		AnimatorArrow.gameObject.SetActive (false);
		// With _linked false, LateUpdate stops moving the arrow. Without LinkToScreen it is never
		// set, and the arrow stays where it was placed.
		_linked = false;
	}
	
	private void LateUpdate () 
	{
		if (!_linked)
			return;

		if (Target !=null)
		{
			// The Target's position goes to screen space with no camera, then into world space
			// through the main camera; z comes from Offset.z.
			var pos = Camera.main.ScreenToWorldPoint(RectTransformUtility.WorldToScreenPoint(null, Target.position));
			transform.position = new Vector3 (pos.x + Offset.x, pos.y + Offset.y, Offset.z);
		}else
		{
			transform.position = Camera.main.ViewportToWorldPoint(new Vector3(ScreenCoord.x, ScreenCoord.y, 0));		
			transform.position = new Vector3 (transform.position.x, transform.position.y, -100);
		}
	}

	[ContextMenu("Test")]
	private void Test()
	{
		Show(null, Vector3.zero);
	}

}
