/*
 * Brings Pip in through the HandToSceneSpike animation. It enables the prick bubble and disables
 * the kick bubble, waits 2 s, then plays the hand with swish and vargan sounds. Once the animation
 * completes it places Pip facing right, sends the spike analytics event, ends with zoom 1.8 and
 * saves slot 0.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_HandToSceneSpike : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Hand;
	
	public ClickBubble PrickClickBubble;
	public ClickBubble KickClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		// The bubbles are switched before the opening, so prick is available and kick is not once
		// Pip arrives.
		PrickClickBubble.Enabled = true;
		KickClickBubble.Enabled = false;
		
		yield return StartCoroutine(CommonCutsceneBegin(-5f, -2.14f, Ease.InOutQuad, 1.8f, 0.1f, null, true));
		{
			yield return new WaitForSeconds(2f);
			
			Hand.Play("HandToSceneSpike");
			SoundManager.Instance.PlaySound("swish4", 1f);
			SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 0.7f);
			yield return StartCoroutine(Hand.WaitForAnimationCompleted());
			
			// Pip is reactivated only after the hand animation completes.
			Pip.Instance.isActive = true;
			// This spot is close to the one in HandToSceneLoc2: -9.21 against -9.219907 on x, and
			// -3.83 against -3.705782 on y, which is about 0.12 lower.
			Pip.Instance.PlacePip(-9.21f, -3.83f, Directions.RIGHT);
			
			yield return new WaitForEndOfFrame();
			Hand.Play("HandIdle");
			Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_TO_LOC2_WITH_SPIKE);
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		// Zoom is set after CommonCutsceneEnd, so 1.8 is in place before the save.
		FollowingCamera.Instance.Zoom = 1.8f;
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
