/*
 * Moves Pip into the shaman's house. The enter click area is turned off, the floor zones switch to
 * "HouseIn" and the door "open" animation runs to completion. Pip is sent to x 34, and the
 * coroutine polls once a second until he passes x 33.5. The seashore channel then drops to 0.2,
 * the door closes, the exit click area and "inside" state are switched on, and slot 0 is saved
 * after the cutscene ends.
 */
using System.Collections;
using UnityEngine;

public class CS_loc4_HouseEnter : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation ShamanHouse;
	public GameObject HouseEnterCA;
	public GameObject HouseExitCA;
	public ClickBubble KillCB;
	public ClickBubble HandCB;
	public ClickBubble SpeakSecondGoodCB;
	public RadioObjects FloorTapZones;

	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		yield return StartCoroutine (CommonCutsceneBegin (36f, 16f));

		HouseEnterCA.SetActive (false);
		FloorTapZones.SetActiveRadio ("HouseIn", true);
        SoundManager.Instance.PlaySound("l04_sc12_door_open", 1f);
		ShamanHouse.Play ("open");
		
		yield return StartCoroutine (ShamanHouse.WaitForAnimationCompleted ());
		ShamanHouse.ActivateObject ("door");

		Pip.Instance.ClearPreCommands ();
		Pip.Instance.MoveToPoint (34f);
		Pip.Instance.ExecuteCommands ();
		// The check runs once per second, so the door can start closing up to a second after Pip
		// passes 33.5. Because 33.5 lies short of the 34 target, the loop can end before he stops.
		while (Pip.Instance.transform.localPosition.x < 33.5f) {
			yield return new WaitForSeconds (1f);
		}

		SoundManager.Instance.SetChannelVolume("seashore", 0.2f);
		
		ShamanHouse.ActivateObject ("door", false);
        SoundManager.Instance.PlaySound("l04_sc12_door_close", 1f);
		yield return ShamanHouse.Play ("close");

		HouseExitCA.SetActive (true);
		SceneEventsManager.Instance.SetState ("outside", false);
		SceneEventsManager.Instance.SetState ("inside", true);

		yield return StartCoroutine (CommonCutsceneEnd ());
		// The frame waits keep CommonCutsceneEnd, the slot 0 save and the card 7 check below in
		// separate frames.
		yield return new WaitForEndOfFrame();

		SaveManager.Instance.Save(0);
		
		yield return new WaitForEndOfFrame();

        // Copy the autosave to card #7 once, while the hand is still in the inventory.
	    if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Hand) && !SaveManager.Instance.HasSaveBranch(7)) {
	        SaveManager.Instance.CopyAutoSaveToCard(7);
	        SaveManager.Instance.Save(7);
	    }
	}
}
