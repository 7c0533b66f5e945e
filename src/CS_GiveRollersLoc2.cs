/*
 * Plays Pip kicking the character and receiving rollers. It disables the give bubble, enables the
 * kick and eat bubbles, and raises the from-scene bubble's threshold to 4. After the shared
 * opening it plays the kick and then GiveRollers with timed sounds. It shows the Rollers sprite,
 * hands control back to Pip with the Tail animation, ends and saves slot 0.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_GiveRollersLoc2 : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Ass;
	
	public ClickBubble GiveRollersClickBubble;
	public ClickBubble KickClickBubble;
	public ClickBubble EatRollersClickBubble;
	public ClickBubble FromSceneClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		GiveRollersClickBubble.Enabled = false;
		KickClickBubble.Enabled = true;
		EatRollersClickBubble.Enabled = true;
		FromSceneClickBubble.Threshold = 4f;
		
		yield return StartCoroutine(CommonCutsceneBegin(-5f, -2.5f, Ease.InOutQuad, 1.91f, 0.5f, null, true));
		{
			Pip.Instance.isActive = false;
			
			// The kick overlay has no callback and is not awaited, so a fixed 1 s wait sets when
			// GiveRollers starts.
			Ass.PlayAdditional("KickAss", null, false);
			SoundManager.Instance.PlaySoundWithDelay("punch", 0.29f);
			yield return new WaitForSeconds(1f);
			
			Ass.Play("GiveRollers");
			SoundManager.Instance.PlaySoundWithDelay("vargan_fast2", 0.2f);
			SoundManager.Instance.PlaySoundWithDelay("rocks-falling", 0.6f);
			// The Rollers sprite appears only once GiveRollers has completed.
			yield return StartCoroutine(Ass.WaitForAnimationCompleted());
			
			Ass.ActivateSprite("Rollers", true);
			
			Pip.Instance.isActive = true;
			Ass.Play("Tail");
			// The KickAss overlay is switched off only after Tail has started.
			Ass.ActivateAdditional("KickAss", false);
		}
		yield return StartCoroutine(CommonCutsceneEnd()); 
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
