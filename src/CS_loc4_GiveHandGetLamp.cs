/*
 * Plays Pip handing over the hand and getting the lamp. It records world event 13, sets the "hand"
 * scene state, hides the bubbles and plays the shaman's "btnhand" animation. Frame events in that
 * animation either show the "nakonechnik" sprite or hide the house's LampPhiz object. The callback
 * after the frame handler starts "givehand" and schedules sounds at 3.5, 8.75 and 12.15 seconds.
 * Next comes "getlamp", whose callback ends "givehand", starts the scratching sound on a new
 * "scratch" channel and chains "scratchin" into "scratch". Finally the Hand item is removed and,
 * with the inventory open, the Hand image fades out while HandOn fades in. The inventory closes,
 * the cutscene ends and slot 0 is saved.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_GiveHandGetLamp : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Shaman;
	public MultiObjectAnimation ShamanHouse;
	public RadioBubbles Bubbles;
    public CircleArea ShamanSfxArea;

	[ContextMenu ("Play")]
	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		// CommonCutsceneBegin is not awaited, so the event, state and bubble changes below happen
		// in the frame it starts.
		StartCoroutine (CommonCutsceneBegin ());

		WorldEvents.Instance.AddEvent(13, string.Empty, true, 0,
						  string.Empty);
		
		SceneEventsManager.Instance.SetState("hand", true);
		Bubbles.DisableAll();

		yield return Shaman.Play ("btnhand", null, (frame) => {
			// eventInt 0 shows the new sprite on the shaman. Every other value, for example 1,
			// hides the lamp in the house instead.
			if (frame.eventInt == 0) {
                        Shaman.ActivateSprite("nakonechnik");
			} else {
				ShamanHouse.ActivateObject ("LampPhiz", false);
			}
		}, () => {
			Shaman.PlayAdditional ("givehand", null, false, () => {
				Pip.Instance.isActive = false;
                            SoundManager.Instance.PlaySound(
                                "l04_sc04_Pip_aap_gives_handle",
                                1f);

                            SoundManager.Instance.PlaySoundWithDelay(
                                "l04_sc04_shaman_unbolts_old_handle",
                                3.5f);
                            SoundManager.Instance.PlaySoundWithDelay(
                                "l04_sc04_shaman_puts_on_the_new_handle",
                                8.75f);
			    SoundManager.Instance.PlaySoundWithDelay(
                                "l04_sc04_shaman_drops_the_bulb",
                                12.15f);
			});
		});

		yield return Shaman.PlayAdditional ("getlamp", null, true, () => {
			Shaman.ActivateAdditional ("givehand", false);
                        SoundManager.Instance.PlaySound("l04_sc04_shamans_joy",
                                                        1f);
                        // The channel is registered in the Sfx group before PlaySound2D refers to
                        // it by the "scratch" name. The sound's position comes from ShamanSfxArea.
                        SoundManager.Instance.AddChannel("scratch", SoundManager.MixerGroups.Sfx);
			SoundManager.Instance.PlaySound2D("scratch", "l04_sc04_shaman_scratches_his_back", ShamanSfxArea, true, 1f);

			// "scratchin" plays first, and its callback switches the shaman to "scratch".
			Shaman.Play ("scratchin", () => {
				Shaman.Play ("scratch");
			});

		    SoundManager.Instance.PlaySound("l04_sc04_Pip_aap_takes_bulb",
                                            1f);
		});

		Pip.Instance.isActive = true;

		InventoryController.Instance.Remove (InventoryController.InventoryItem.ItemTypes.Hand);

		yield return new WaitForSeconds (1.5f);
		InventoryController.Instance.Open ();
		yield return new WaitForSeconds (1.5f);

                SoundManager.Instance.PlaySound("chimes",
                                                1f);
                SoundManager.Instance.PlaySoundWithDelay(
                    "add_to_inventar",
                    2f);
                
                InventoryController.Instance.Hand.DOFade (0, 0.5f);
		InventoryController.Instance.HandOn.gameObject.SetActive (true);
		// HandOn is turned on at alpha 0 so its DOFade to 1 over one second starts from
		// transparent, while Hand fades to 0 over half a second.
		InventoryController.Instance.HandOn.color = new Color (1, 1, 1, 0);
		yield return InventoryController.Instance.HandOn.DOFade (1, 1);
		InventoryController.Instance.Hand.gameObject.SetActive (false);

		Debug.Break ();
		yield return new WaitForSeconds (2);
		InventoryController.Instance.Close ();

		yield return new WaitForSeconds (1);
		yield return StartCoroutine (CommonCutsceneEnd ());

		SaveManager.Instance.Save (0);

	}
}
