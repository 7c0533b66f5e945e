/*
 * Plays the mushroom pickup. With its click bubble disabled, it runs the shared opening and plays
 * take_shroom while Pip is inactive. When the animation completes it adds the Mashroom item, hides
 * the shroom object, closes the cutscene and saves slot 0.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_EatMashroom : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Shroom;
	
	public ClickBubble EatShroomClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		EatShroomClickBubble.Enabled = false;
		
		yield return StartCoroutine(CommonCutsceneBegin(7.2f, -1.5f, Ease.InOutQuad, 1.91f, 1.5f, null, true));
		{
			Shroom.Play("take_shroom");
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySoundWithDelay("tongue", 0.6f);
			yield return StartCoroutine(Shroom.WaitForAnimationCompleted());
			
			InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Mashroom);
			
			Pip.Instance.isActive = true;
			Shroom.Disable(true, true, true);
		}
		yield return StartCoroutine(CommonCutsceneEnd()); 

		// The save runs one frame end after the cutscene closes, so it records the state that
		// CommonCutsceneEnd leaves.
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
