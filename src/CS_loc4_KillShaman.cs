/*
 * Plays the shaman's death. The bubbles are hidden and the space lamp click bubble is enabled,
 * then "dead" starts on the shaman while the coroutine waits on the "kill" extra animation. Pip is
 * then reactivated and topped up to 13 spikes, the "kill" state is set and world event 1 is
 * recorded with the "kill" tag. The cutscene ends and slot 0 is saved.
 */
using System.Collections;
using UnityEngine;

public class CS_loc4_KillShaman : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Shaman;
	public RadioBubbles Bubbles;

    public ClickBubble GetSpaceLampCB;

	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		StartCoroutine (CommonCutsceneBegin ());

		Bubbles.DisableAll ();

		GetSpaceLampCB.Enable();
		
		Shaman.Play ("dead", () => {
			Shaman.ActivateAnimation ("dead", false);
			Shaman.ActivateSprite ("deadspr");
		}, null, () => {
			Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l08d_sound_39", 1f);
		});
		yield return Shaman.PlayAdditional ("kill");

		Pip.Instance.isActive = true;

		// Tops Pip up to 13 spikes. With 9 spikes addSpikes is 4; with 13 or more it is zero or
		// negative.
		var addSpikes = 13 - Pip.Instance.SpikesCount;
		yield return Pip.Instance.AddSpikes (addSpikes);

		SceneEventsManager.Instance.SetState("kill", true);


		// The number of events already tagged "kill" is read before this one is added, so the
		// first kill passes 0 and a second would pass 1.
		WorldEvents.Instance.AddEvent(1, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length,
						  null);

		yield return StartCoroutine (CommonCutsceneEnd ());
		SaveManager.Instance.Save(0);
	}
}
