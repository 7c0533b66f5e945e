/*
 * Sets up the Outs animation and sounds from scene states, then chooses which speech bubbles are
 * offered. With "energon" set, "kill" leaves only ash, "hit" plays the stunned pose with stars,
 * and otherwise Outs laughs over two looping sounds. Without "energon", it plays the idle with
 * jump and horn sounds plus the stakan drop sounds. UpdateBubbles is public and re-reads the same
 * states and the inventory, so it can be called again after they change.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_2_OutsCtrl : MonoBehaviour
{
	public MultiObjectAnimation Outs;
	public RadioBubbles Bubbles;
	public CircleArea SfxOuts;
	
	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		if (SceneEventsManager.Instance.GetState("energon"))
		{
			if (SceneEventsManager.Instance.GetState("kill"))
			{
				Outs.Disable(true, true, true);
				Outs.ActivateSprite("ash", true);
			}
			else if (SceneEventsManager.Instance.GetState("hit"))
			{
				Outs.Play("hited");
				Outs.PlayAdditional("stars");
			}
			else
			{
				// Channels are added only on this branch because it is the only one that plays on
				// named channels.
				SoundManager.Instance.AddChannel("outs", SoundManager.MixerGroups.Sfx);
				SoundManager.Instance.AddChannel("laugh", SoundManager.MixerGroups.Sfx);
				
				SoundManager.Instance.PlaySound2D("outs", "l08d_sound_4-energon_loop_shifted", SfxOuts, true, 1f);
				SoundManager.Instance.PlaySound2D("laugh", "l_06.1__05_hermits_laugher_loop", SfxOuts, true, 1f);
				
				Outs.Play("laugh");
			}
		}
		else
		{
			Outs.Play("idle", null, (x) => 
			{
				// Idle event 0 plays the jump sound. Any other value plays one of the horn-pull
				// variants, suffix 1 to 4.
				if (x.eventInt == 0)
					SoundManager.Instance.PlaySound2D("l_06.1__01_hermit_jumps", SfxOuts, FollowingCamera.Instance.transform);
				else
					SoundManager.Instance.PlaySound2D("l_06.1__01_hermit_pulls_the_horns" + (Random.Range(0, 4) + 1), SfxOuts, FollowingCamera.Instance.transform);
			});
			Outs.PlayAdditional("stakan", null, false, null, (x) => 
			{
				SoundManager.Instance.PlaySound2D("l_06.1__00_drop" + (Random.Range(0, 3) + 1), SfxOuts, FollowingCamera.Instance.transform);
			});
		}

		UpdateBubbles();
	}
	
	public void UpdateBubbles()
	{
		if (SceneEventsManager.Instance.GetState("energon"))
		{
			// After kill or hit, no bubble is offered.
			if (SceneEventsManager.Instance.GetState("kill") || SceneEventsManager.Instance.GetState("hit"))
			{
				Bubbles.DisableAll();
			}
			else if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Wrench))
			{
				Bubbles.EnableRadio("CB_Wrench");
			}
			else
			{
				Bubbles.EnableRadio("CB_Quest");
			}
		}
		else
		{
			// Weapon is checked before Energon, so holding both offers the pair CB_Energon2 and
			// CB_Kill2.
			if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Weapon))
			{
				Bubbles.EnableRadio(new string[] { "CB_Energon2", "CB_Kill2" });
			}
			else if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Energon))
			{
				Bubbles.EnableRadio("CB_Energon");
			}
			else
			{
				Bubbles.EnableRadio("CB_Quest");
			}
		}
	}
}
