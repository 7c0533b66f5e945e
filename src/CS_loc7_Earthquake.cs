/*
 * Runs the earthquake sequence as one coroutine. After CommonCutsceneBegin it changes scene state
 * and click bubbles, fades the music and forest audio, and starts looping quake and scream
 * channels. It tweens the shader and world colour, plays three spike animations, then runs the
 * up2/down descent while the camera follows. It then plays the MrCap and spider reactions, grants
 * the energon item and waits until the inventory holds it, then refreshes the elevator, ends the
 * cutscene and saves. Animation callbacks and the "wait" mark tie the descent to the "down"
 * animation, and the tweens and delayed calls are not tracked, so they keep running after the
 * coroutine moves on.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc7_Earthquake : CutsceneBase
{

	[Header("Local elements")]
	public MultiObjectAnimation JumpDown;
	public MultiObjectAnimation MrCap;
	public MultiObjectAnimation Spider;
	public MultiObjectAnimation Pals;
	public MultiObjectAnimation King;
	public MultiObjectAnimation BrokTree;
	public MultiObjectAnimation PewTree;
	public MultiObjectAnimation Take;
	public ClickBubble[] DisableClickBubbles;
	public ClickBubble[] EnableClickBubbles;
	public ClickBubble MrCapHelpCB;
	public ClickBubble MrCapEatCB;
	public GameObject[] DisableObjects;
	public GameObject[] ActivateObjects;
	public SO_loc7_Misc MiscCtrl;
	public SO_loc7_SpiderCtrl SpiderCtrl;
	public CircleArea MrCapLoopSfxArea;
	public ElevatorLocalCtrl ElevatorLocCtrl;
	public CS_loc7_TakeSmall GetEnergon;
	public CircleArea FoolsSfxArea;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{        
		yield return StartCoroutine(CommonCutsceneBegin());
		MrCapEatCB.Enabled = true;
		MrCapHelpCB.Enabled = true;

		SceneEventsManager.Instance.SetState("earthquake", true);
		WorldEvents.Instance.AddEvent(10);

		foreach (var d in DisableClickBubbles)
		{
			d.Enabled = false;
		}

		foreach (var d in EnableClickBubbles)
		{
			d.Enabled = true;
		}

		Pals.Play("dead");
		BrokTree.ActivateAdditional("face", false);
		BrokTree.PlayAdditional("face2", null, false, null, null);

		Helpers.SetActiveObjects(DisableObjects, false);

		// Waits for up1 to finish. Its parameterless callback hides edownloop, which
		// CS_loc7_EnergonOut left running, takes control from Pip and plays the take sound. The
		// callback with a frame argument shows the stop sprite.
		yield return Take.PlayAdditional("up1", null, false, () =>
		{
			Take.ActivateAdditional("edownloop", false);
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySound("pip_take_energon2", 1f);
		}, (frame) =>
				{
					Take.ActivateSprite("stop", true);
				});

		FollowingCamera.Instance.MoveTo(-4, 1f, 2, .7f);

		Delay.Instance.InvokeWithDelay(() =>
		{
			Helpers.SetActiveObjects(ActivateObjects, true);
		}, 1);

		//forest
		float musVolume = 0;
		// musVolume is the target and val is the start value. Two seconds after this call, val
		// runs linearly from 0.25 to 0 over 5 s, and each update writes it to MusVolume. Music is
		// therefore set to 0.25 on the first update and reaches 0 about 7 s from now.
		float val = 0.25f;
		Delay.Instance.InvokeWithDelay(() =>
		{
			DOTween.To(() => val, x => val = x, musVolume, 5).SetEase(Ease.Linear).OnUpdate(() =>
			{
				SoundManager.Instance.MusVolume = val;
			});

		}, 2);

		SoundManager.Instance.GetChannelAudio("forest").DOFade(0, 3);

		//earthquake
		SoundManager.Instance.AddChannel("earthquake", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("earthquake", "EartQuake-5sec");

		//screams
		SoundManager.Instance.AddChannel("animals", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("animals", "animals_screams");

		//earthquake2
		SoundManager.Instance.AddChannel("earthquake2", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("earthquake2", "EarthQuake-only-forest-30sec");

		//fools
		SoundManager.Instance.PlaySound2D("fools", "l08d_sound_65", FoolsSfxArea, true);

		//shader
		float power = 1;
		// Power tweens from 1 to 0.25 and the world colour from white to the given tint. Both
		// tweens last 1.5 s, and each update pushes the current value to ShaderSwitcher or
		// AstralController.
		DOTween.To(() => power, x => power = x, 0.25f, 1.5f).OnUpdate(() =>
		{
			ShaderSwitcher.Instance.SetFloat("_Power", power);
		});

		Color newBackColor = Color.white;
		DOTween.To(() => newBackColor, x => newBackColor = x, new Color(0.50f, 0.8275f, 0.4784f, 0.9f), 1.5f).OnUpdate(() =>
		{
			AstralController.Instance.SetWorldColor(newBackColor);
		});

		//astral spikes

		ShaderSwitcher.Instance.Switch(2, "physT");
		ShaderSwitcher.Instance.SetFloat("_Light", 1);
		ShaderSwitcher.Instance.SetFloat("_Shift", 10);

		// Plays three spike animations numbered from the current count. For example, with
		// SpikesCount 2, i runs 2, 3 and 4 and plays Spike03, Spike04 and Spike05, each waited on
		// in turn. The count is raised by 3 only after the loop, so the bound stays fixed while it
		// runs.
		for (int i = Pip.Instance.SpikesCount; i < Pip.Instance.SpikesCount + 3; i++)
		{
			SoundManager.Instance.PlaySound("wood-creak", 1f);
			yield return Take.PlayAdditional("Spike0" + (i + 1), null, false, null, null);
		}

		Pip.Instance.SpikesCount += 3;

		FollowingCamera.Instance.MoveTo(-4, 0.3f, 1.7f, .6f);

		yield return new WaitForSeconds(0.5f);

		MiscCtrl.ShakeCam();

		// The wait mark keeps WaitForAllMarks below from returning until the callback of the down
		// animation removes it. All five spike layers are hidden, whichever three were played.
		AddMark("wait");
		Take.ActivateAdditional("Spike01", false);
		Take.ActivateAdditional("Spike02", false);
		Take.ActivateAdditional("Spike03", false);
		Take.ActivateAdditional("Spike04", false);
		Take.ActivateAdditional("Spike05", false);


		FollowingCamera.Instance.MoveTo(-4, -29, 1.7f, 4);

		// Not yielded, so up2 runs alongside the camera move. Its callback with a frame argument
		// starts down, whose callback releases the wait mark.
		Take.PlayAdditional("up2", null, true, () =>
		{
			Take.ActivateAdditional("up1", false);
		}, (frame) =>
				{
					Take.PlayAdditional("down", () =>
					{
						RemoveMark("wait");
					});
				});

		yield return WaitForAllMarks();

		Pip.Instance.PlacePip(-5.507f, -30.749f, Directions.RIGHT);
		Pip.Instance.isActive = true;
		yield return new WaitForSeconds(1);

		// MoveTo returns a tween, so this line waits for the camera to arrive before the
		// half-second pause.
		yield return FollowingCamera.Instance.MoveTo(12, -17, 1.6f, 2).WaitForCompletion();
		yield return new WaitForSeconds(0.5f);
		FollowingCamera.Instance.MoveTo(16, -26, 1.2f, 1f);


		SoundManager.Instance.PlaySound("l07_mrcap2", 1f);

		yield return MrCap.Play("falling", null, (frame) =>
		{
			MrCap.ActivateSprite("brevno1", false);
		});


		// Not yielded, so the loop keeps playing. Its frame callback plays the MrCap sound within
		// MrCapLoopSfxArea.
		MrCap.Play("loop", null, (frame) =>
		{
			SoundManager.Instance.PlaySound2D("mrcap", "l07_mrcap3", MrCapLoopSfxArea, false);
		});

		FollowingCamera.Instance.MoveTo(16, -29, 2, 2);

		yield return new WaitForSeconds(3f);

		FollowingCamera.Instance.MoveTo(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y + 1, 1.5f, 1.5f);

		Spider.Play("angryidle");

		SpiderCtrl.Angry();

		PewTree.ActivateSprite("mouth", false);
		PewTree.ActivateSprite("eyes", false);
		PewTree.Play("loop");

		// The item is added, then polled every 0.5 s until HasItem reports it. If the item is
		// already present, the loop exits at the first check and the elevator refresh follows at
		// once.
		InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Energon);

		while (!InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Energon))
			yield return new WaitForSeconds(0.5f);

		ElevatorLocCtrl.Refresh();
		yield return new WaitForSeconds(1f);


		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save();
	}

	[ContextMenu("Test")]
	void Test()
	{

	}
}
