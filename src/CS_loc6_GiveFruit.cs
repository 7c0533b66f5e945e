/*
 * Throws the fruit to the worm and sets up the eel. The coroutine speeds the worm's current clip
 * to 50 fps until that clip's trigger clears a "wait" mark, then restores 24 fps. It then removes
 * the fruit and plays "fruit", whose frame events drop three things and start the "electrug"
 * overlay. The other callback schedules a long sound timeline, creates the "electrug" channel that
 * GetElectrug later removes, and moves the camera. It ends on "idle2" and enables the get-electrug
 * bubble.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_GiveFruit : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Worm;

	public ClickBubble WormGiveFruitClickBubble;

	public CircleArea SfxWorm;

	public CircleArea SfxWorm2;

	public ClickBubble GetElectrugClickBubble;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(23f, -1f, Ease.InOutQuad, 1f, 1.5f));
		// The bubble is disabled before any waiting so it cannot be clicked again mid-scene.
		WormGiveFruitClickBubble.Enabled = false;
		AddMark("wait");
		// Doubling the clip rate gets the worm to its trigger frame sooner; the rate is set back
		// to 24 once the mark clears.
		Worm.CurrentAnimation.ClipFps = 50f;
		Worm.DoOnTrigger(delegate
		{
			RemoveMark("wait");
		});
		yield return StartCoroutine(WaitForAllMarks());
		Worm.CurrentAnimation.ClipFps = 24f;
		InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Fruit);
		// Event ints 0 to 4 map to: Pip active, thing1, thing2, the "electrug" overlay, thing3;
		// other values do nothing.
		yield return Worm.Play("fruit", null, delegate(tk2dSpriteAnimationFrame x)
		{
			switch (x.eventInt)
			{
			case 0:
				Pip.Instance.isActive = true;
				break;
			case 1:
				Worm.ActivateSprite("thing1", true);
				break;
			case 2:
				Worm.ActivateSprite("thing2", true);
				break;
			case 3:
				Worm.PlayAdditional("electrug", null, false);
				break;
			case 4:
				Worm.ActivateSprite("thing3", true);
				break;
			}
		}, delegate
		{
			Pip.Instance.isActive = false;
			SoundManager.Instance.StopChannel("worm");
			SoundManager.Instance.PlaySound("l_06.1__12_Pip_berry_throw");
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Crow_flight_and_catch", 0.7f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Crow_croak_slowdown", 0.8f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Crow_flyaway_croak", 3.3f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Crow_flyaway_wings", 3.3f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Rider_curse", 3.35f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_Worm_moving", 5.2f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_things_fall-1", 5.9f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_things_fall-2", 7f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_eel_flipping", 7.1f);
			SoundManager.Instance.PlaySoundWithDelay("l_06.1__12_things_fall-3", 8.3f);
			// The channel must exist before the delayed call plays the eel loop on it 6.7 s later.
			SoundManager.Instance.AddChannel("electrug", SoundManager.MixerGroups.Sfx);
			Delay.Instance.InvokeWithDelay(delegate
			{
				SoundManager.Instance.PlaySound2D("electrug", "l_06.1__12_eel_electroloop", SfxWorm, FollowingCamera.Instance.transform, true);
			}, 6.7f);
			// The camera is sent toward x 12, y -1, away from the worm's frame.
			FollowingCamera.Instance.MoveTo(12f, -1f, 1f, 5f, Ease.InOutQuad);
		});
		Worm.Play("idle2");
		SoundManager.Instance.PlaySound2D("worm", "l_06.1__10_Rider_on_the_worm1", SfxWorm2, FollowingCamera.Instance.transform, false);
		SceneEventsManager.Instance.SetState("fruit", true);
		// Enabling this bubble is what makes the GetElectrug cutscene reachable.
		GetElectrugClickBubble.Enabled = true;
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
