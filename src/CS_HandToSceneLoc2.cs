/*
 * Brings Pip into location 2 in the hand. It enables the first-location bubble, waits 2 s, plays
 * HandToScene and places Pip at a fixed spot facing right. It ends the cutscene with zoom 1.8 and
 * saves slot 0, then fills slot 1 from the autosave only if that slot has no branch yet.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_HandToSceneLoc2 : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Hand;
	
	public ClickBubble GoLocFirstClickBubble;
	public ClickBubble KickForRollerCB;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-5f, -2.14f, Ease.InOutQuad, 1.8f, 0.1f, null, true));
		{
			GoLocFirstClickBubble.Enabled = true;
			// The first-location bubble's threshold is set to 0 only while the kick-for-roller
			// bubble is enabled.
			if(KickForRollerCB.Enabled) GoLocFirstClickBubble.Threshold = 0f;
			yield return new WaitForSeconds(2f);
			
			Hand.Play("HandToScene");
			SoundManager.Instance.PlaySound("swish4", 1f);
			yield return StartCoroutine(Hand.WaitForAnimationCompleted());
			
			Pip.Instance.isActive = true;
			// Pip is placed after the hand animation completes, and the hand switches to idle one
			// frame end later.
			Pip.Instance.PlacePip(-9.219907f, -3.705782f, Directions.RIGHT);
			
			yield return new WaitForEndOfFrame();
			Hand.Play("HandIdle");
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		// Zoom is set after CommonCutsceneEnd, so 1.8 replaces whatever zoom that call leaves.
		FollowingCamera.Instance.Zoom = 1.8f;
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
		
		yield return new WaitForSeconds(0.1f);
		// Slot 1 is written only once: HasSaveBranch(1) guards the copy, so later entries keep the
		// existing slot 1.
		if (!SaveManager.Instance.HasSaveBranch(1))
		{
			SaveManager.Instance.CopyAutoSaveToCard(1);
			SaveManager.Instance.Save(1, true);
		}
	}
	
}
