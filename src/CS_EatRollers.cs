/*
 * Plays Pip eating the rollers. It disables the rollers bubble, runs the shared opening and plays
 * the EatRollers overlay with a tongue sound 0.65 s in. After the overlay's mark clears, it hides
 * the overlay, enables the inventory, adds the Rollers item, ends the cutscene and saves slot 0.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_EatRollers : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Ass;
	
	public ClickBubble EatRollersClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		EatRollersClickBubble.Enabled = false;
		
		yield return StartCoroutine(CommonCutsceneBegin(-5f, -2.5f, Ease.InOutQuad, 1.8f, 1f, null, true));
		{
			Pip.Instance.isActive = false;
			
			// The mark is added before PlayAdditional so that it already exists when the
			// completion callback removes it.
			AddMark("EatRollers");
			Ass.PlayAdditional("EatRollers", ()=>{ RemoveMark("EatRollers");}, false );
			SoundManager.Instance.PlaySoundWithDelay("tongue", 0.65f);
			// The static Rollers sprite is hidden right after the overlay starts, so only the
			// animated rollers remain visible.
			Ass.ActivateSprite("Rollers", false);
			
			yield return StartCoroutine(WaitForAllMarks());
			
			Pip.Instance.isActive = true;
			// Pip is active again before the short pause, and the overlay is switched off only
			// after it.
			yield return new WaitForSeconds(0.1f);
			
			Ass.ActivateAdditional("EatRollers", false);
			InventoryController.Instance.Enabled = true;
			InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Rollers);
			yield return StartCoroutine(WaitForAllMarks());
		}
		yield return StartCoroutine(CommonCutsceneEnd()); 
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
