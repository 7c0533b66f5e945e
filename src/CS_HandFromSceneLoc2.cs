/*
 * Controls the hand that can carry Pip out of location 2. If Pip holds any spikes, the hand
 * pricks, returns to idle at its saved position, and the cutscene ends. Otherwise the hand takes
 * Pip away, the screen fades, and location1 loads from the fade's callback.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_HandFromSceneLoc2 : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Hand;
	
	public ClickBubble FromSceneClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-5.5f, -2.5f, Ease.InOutQuad, 2f, 1.5f, null, true));
		{
			// Any nonzero spike count takes the prick branch, and zero falls through to the exit.
			if (Pip.Instance.SpikesCount != 0)
			{
				// The hand's local position is read before HandPrick and written back after
				// HandIdle starts, so idle resumes where it began.
				Vector3 pos = Hand.CurrentAnimation.gameObject.transform.localPosition;
				Pip.Instance.isActive = false;
				
				Hand.Play("HandPrick");
				SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 0.7f);
				yield return StartCoroutine(Hand.WaitForAnimationCompleted());
				
				Pip.Instance.isActive = true;
				yield return new WaitForSeconds(0.1f);
				
				Hand.Play("HandIdle");
				Hand.CurrentAnimation.gameObject.transform.localPosition = pos;
				
				yield return StartCoroutine(CommonCutsceneEnd());
				// The early yield break keeps the exit path below from running after this branch
				// has ended the cutscene.
				yield break; 
			}
			
			// On the exit path the bubble threshold drops to 0 and CommonCutsceneEnd is not
			// called; the fade callback loads location1 instead.
			FromSceneClickBubble.Threshold = 0f;
			Pip.Instance.isActive = false;
			Hand.Play("HandFromScene");
			SoundManager.Instance.PlaySoundWithDelay("swish4", 0.5f);
			yield return StartCoroutine(Hand.WaitForAnimationCompleted());
			
			UIManagerNew.Instance.MakeFade(true, 0.5f, ()=>{
				Globals.Instance.LoadScene("location1");
			});
		}
	}
}
