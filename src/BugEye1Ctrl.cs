/*
 * Runs the eye-throw sequence for Bugeye1. ThrowEye opens it, pops the eye out spinning and
 * rising, and then opens a half-second click window on the eye. GetEye is called during that
 * window. It makes the eye's Rigidbody2D non-kinematic and flings it sideways, and the sequence
 * detects this and closes without pulling the eye back. If the window passes without a grab, the
 * eye drops back in, the creature closes, and its own click area is turned back on so the player
 * can try again.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BugEye1Ctrl : MonoBehaviour
{	
	public MultiObjectAnimation Bugeye1;
	public ClickArea Bugeye1ClickArea;
	public ClickArea Bugeye1EyeClickArea;
	public ClickBubble Bugeye1TakeEye;
	
	public void ThrowEye()
	{
		StartCoroutine(ThrowEyeProcess());
	}
	
	IEnumerator ThrowEyeProcess()
	{
		// Disabled so the sequence cannot be restarted while it runs. Only the un-grabbed path
		// turns it back on.
		Bugeye1ClickArea.gameObject.SetActive(false);
		Bugeye1.ActivateSprite("idle", false);
		Bugeye1.Play("open");
		
		SoundManager.Instance.PlaySound("be1_open");
		
		yield return StartCoroutine(Bugeye1.WaitForAnimationCompleted());
		Transform eye = Bugeye1.ActivateSprite("eye", true).transform;
		Rigidbody2D rig = Bugeye1.GetSprite("eye").gameObject.GetComponent<Rigidbody2D>();
		eye.DOLocalRotate(new Vector3(0f, 0f, 360f), 3f, RotateMode.FastBeyond360);
		
		SoundManager.Instance.PlaySound("l07_be1.2-1_bugeye_up");
		
		yield return eye.DOLocalMoveY(1.75f, 0.5f).SetEase(Ease.OutQuart).WaitForCompletion();
		
		Bugeye1EyeClickArea.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(.5f);
		
		// A non-kinematic body here means GetEye ran during the wait. The eye stays out and
		// Bugeye1ClickArea stays off.
		if (!rig.isKinematic)
		{
			SoundManager.Instance.PlaySound("be1_close");
			Bugeye1.Play("close");
			yield return StartCoroutine(Bugeye1.WaitForAnimationCompleted());
			Bugeye1.Disable();
			Bugeye1.ActivateSprite("idle", true);
			yield break;
		}
		
		Bugeye1EyeClickArea.gameObject.SetActive(false);
		
		SoundManager.Instance.PlaySound("l07_be1.2-2_bugeye_down");
		
		yield return eye.DOLocalMoveY(-.5f, 0.5f).SetEase(Ease.InQuad).WaitForCompletion();
		
		SoundManager.Instance.PlaySound("be1_close");
		Bugeye1.Play("close");
		yield return StartCoroutine(Bugeye1.WaitForAnimationCompleted());
		Bugeye1.Disable();
		Bugeye1.ActivateSprite("idle", true);
		Bugeye1.ActivateSprite("eye", false);
		Bugeye1ClickArea.gameObject.SetActive(true);
	}
	
	public void GetEye()
	{
		Bugeye1EyeClickArea.gameObject.SetActive(false);
		Rigidbody2D rig = Bugeye1.GetSprite("eye").gameObject.GetComponent<Rigidbody2D>();
		rig.isKinematic = false;
		// The push strength is drawn from 70 to 125 and multiplied by Helpers.RandPosOrNeg().
		rig.AddForce(new Vector2(Random.Range(70f, 125f), 0f)*Helpers.RandPosOrNeg());
		Bugeye1TakeEye.Enabled = true;
		Helpers.SetDepth(rig.transform, -2.1f, true);
		SoundManager.Instance.PlaySoundWithDelay("l07_be1.2-3_bugeyefalling");
	}
}
