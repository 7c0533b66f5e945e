/*
 * On each enable, after load, sets up the shaman from saved scene states. A kill hides him, and
 * "hand" starts scratching with a looping sound. Otherwise it restores the saved mood and polls
 * once a second until Pip reaches CheckLevel. There it switches the mask to angry or calm to match
 * whether Pip carries spikes, and saves "angry" when the mask animation ends. It then enables the
 * one dialogue bubble set that fits spikes, talk progress, inventory and world events, so the
 * check runs once per enable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShamanController : MonoBehaviour
{
	public MultiObjectAnimation Shaman;
	public RadioBubbles Bubbles;
	public CircleArea ShamanSfxArea;

	public float CheckLevel = 35f;
	bool _isAngry;

	void OnEnable()
	{ 
		Debug.Log("LOCAL= Shaman controller enabled");
		// Clears every bubble, so none shows until UpdateBubbles picks one.
		Bubbles.DisableAll();
		StartCoroutine(UpdateCntr()); 
	}

	IEnumerator UpdateCntr()
	{
		yield return Globals.Instance.WaitForLoad();

		if(SceneEventsManager.Instance.GetState("kill"))
		{
			Shaman.Disable(true, true, false);
			yield break;
		}
		if(SceneEventsManager.Instance.GetState("hand"))
		{
			Shaman.Play("scratch");
            SoundManager.Instance.AddChannel("scratch", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound2D("scratch", "l04_sc04_shaman_scratches_his_back", ShamanSfxArea, true);
			yield break;
		}
		
		_isAngry = SceneEventsManager.Instance.GetState("angry");
		Debug.Log("LOCAL= Shaman load state::" + _isAngry);

		// The idle plays here only if Pip starts at x 31 or beyond and his spikes match the saved
		// mood; a mismatch is left for the loop to resolve.
		if(Pip.Instance.transform.position.x >= 31f)
		{
			if(Pip.Instance.SpikesCount > 0 && _isAngry)
				Shaman.Play("idleangry");
			else if(Pip.Instance.SpikesCount == 0 && !_isAngry)
				Shaman.Play("idle");
		}

		while(true)
		{
			yield return new WaitForSeconds(1f);

			// Ends the loop if the object has been deactivated.
			if(!gameObject.activeSelf)
				yield break;

			if(Pip.Instance.transform.position.x >= CheckLevel)
			{
				if(_isAngry)
				{
					if(Pip.Instance.SpikesCount == 0)
					{
						_isAngry = false;
						SoundManager.Instance.PlaySound("l04_sc03_shaman_mask_hide");
						SoundManager.Instance.PlaySoundWithDelay("l04_sc03_shaman_mask_show", 0.5f);
						// The "angry" state is saved only when the mask animation finishes.
						Shaman.Play("idlemask", () => 
						{
							SceneEventsManager.Instance.SetState("angry", false);
							Shaman.Play("idle"); 
						});
					}
				}
				else
				{
					if(Pip.Instance.SpikesCount != 0)
					{
						Debug.Log("LOCAL= Shaman change to angry");
						_isAngry = true;
						SoundManager.Instance.PlaySound("l04_sc03_shaman_mask_hide");
						SoundManager.Instance.PlaySoundWithDelay("l04_sc03_shaman_mask_show", 0.5f);
						Shaman.Play("angrymask", () => 
						{
							SceneEventsManager.Instance.SetState("angry", true);
							Shaman.Play("idleangry"); 
						});
					}
				}

				// Bubbles follow the current spike count right away, without waiting for the mask
				// animation.
				UpdateBubbles();
				yield break;
			}
		}
	}

	void UpdateBubbles()
	{
		Debug.Log("LOCAL= Shaman ctrl update bubbles");
		
		if(!SceneEventsManager.Instance.GetState("kill"))
		{
			if(Pip.Instance.SpikesCount == 0)
			{
				// Calm path: the first talk, then offering the hand if it is in the inventory,
				// otherwise the second talk.
				if(!SceneEventsManager.Instance.GetState("speak_good"))
					Bubbles.EnableRadio("CB_SpeakFirstGood");
				else if(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Hand))
					Bubbles.EnableRadio("CB_GiveHand");
				else Bubbles.EnableRadio("CB_SpeakSecondGood");
			}
			else
			{
				// Angry path: world event 10 and a weapon lead to the kill options, and event 7
				// narrows them to a single kill bubble.
				if(WorldEvents.Instance.HasEvent(10) >= 0)
				{
					if(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Weapon))
					{
						if(WorldEvents.Instance.HasEvent(7) >= 0)
							Bubbles.EnableRadio("CB_KillShaman2");
						else Bubbles.EnableRadio("CB_SpeakAngry2Kill", "CB_KillShaman");
					}
					else{ Bubbles.EnableRadio("CB_SpeakAngry2"); }
				}
				else{ Bubbles.EnableRadio("CB_SpeakAngry"); }
			}
		}
	}
}
