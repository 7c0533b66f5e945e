/*
 * Trades Pip's energon to the hermits for the hand item. After the camera framing, a radio bubble
 * is chosen based on whether Pip already holds the wrench, and the energon is removed. The
 * coroutine then waits for the "change" animation, whose frame events hide the cup and hand and
 * start the exchange, energon and laugh sounds. Afterwards it starts the laugh loop, adds the Hand
 * item, sets the "energon" scene state and saves to slot 0.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_GiveEnergon : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Outs;

	public RadioBubbles Bubbels;

	public CircleArea SfxOuts;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-59.25f, 4.5f, Ease.InOutQuad, 1.8f, 1.5f));
		// Exactly one of the two radio bubbles is enabled: "CB_Wrench" if the wrench is already
		// held, otherwise "CB_Quest".
		if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Wrench))
		{
			Bubbels.EnableRadio("CB_Wrench");
		}
		else
		{
			Bubbels.EnableRadio("CB_Quest");
		}
		InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Energon);
		yield return Outs.Play("change", null, delegate(tk2dSpriteAnimationFrame x)
		{
			// Only event ints 0 to 3 do anything; any other value falls through the switch.
			switch (x.eventInt)
			{
			case 0:
				Outs.ActivateAdditional("stakan", false);
				Outs.ActivateSprite("hand", false);
				break;
			case 1:
				Pip.Instance.isActive = true;
				break;
			case 2:
				SoundManager.Instance.PlaySound("l_06.1__04_obmen_predmetami");
				// Plays on the "energon" channel, which the other callback creates with
				// AddChannel.
				SoundManager.Instance.PlaySound2D("energon", "energhon_loop", SfxOuts, FollowingCamera.Instance.transform, true);
				break;
			case 3:
				SoundManager.Instance.PlaySound("l_06.1__04_hermits_laugher_start");
				// The laugh loop and the "outs" loop start 5.9 s after event 3, by which point the
				// coroutine may already have moved on.
				Delay.Instance.InvokeWithDelay(delegate
				{
					SoundManager.Instance.PlaySound2D("laugh", "l_06.1__05_hermits_laugher_loop", SfxOuts, FollowingCamera.Instance.transform, true);
					SoundManager.Instance.AddChannel("outs", SoundManager.MixerGroups.Sfx);
					SoundManager.Instance.PlaySound2D("outs", "l08d_sound_4-energon_loop_shifted", SfxOuts);
				}, 5.9f);
				break;
			}
		}, delegate
		{
			// Besides hiding Pip, this callback creates the "energon" and "laugh" channels that
			// the frame events play on.
			Pip.Instance.isActive = false;
			SoundManager.Instance.AddChannel("energon", SoundManager.MixerGroups.Sfx);
			SoundManager.Instance.AddChannel("laugh", SoundManager.MixerGroups.Sfx);
			SoundManager.Instance.PlaySoundWithDelay("l05_cave_s12_Pip_takes_the_lamp", 0.33f);
		});
		// Not awaited; the laugh loop keeps running while the cutscene ends.
		Outs.Play("laugh");
		InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Hand);
		SceneEventsManager.Instance.SetState("energon", true);
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
