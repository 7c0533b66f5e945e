/*
 * Starts the tunnel scene with the elevator flying, the mouth playing, and three looping sound
 * channels. The astral ability is disabled and the long common begin runs to its end. The rate-me
 * dialog is then shown, camera free view is frozen, and the camera is left in cutscene mode.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CS_tonnel_begin : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Anims;
	public MultiObjectAnimation Eye1;
	public MultiObjectAnimation Elevator;

    public ClickBubble RoarClickBubbel;

	public SO_com_RateMe RateMe;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
		// The animations and loops start before the common begin, so they are already running as
		// it plays.
		Elevator.Play("flyidle");
        Anims.Play("mouth");
        Eye1.Play("idle");

		SoundManager.Instance.AddChannel("vint", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("vint", "lelevator_s03_sound_06_propeller_loop");
		SoundManager.Instance.AddChannel("mouth1", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("mouth1", "lperehod_scene_02__s01__stick_in_eyes_loop");
		SoundManager.Instance.AddChannel("mouth2", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("mouth2", "lperehod_scene_02__s02__mouth_groan_loop");

        // Disabling the ability happens before the common begin is awaited.
        AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);
        yield return StartCoroutine(CommonCutsceneBegin(0, 0, Ease.InOutQuad, 1.55f, 6f, null, true));

		RateMe.Show();

		// Setting FreeViewSpeed to 0 keeps free camera movement from having any effect.
		FollowingCamera.Instance.FreeViewSpeed = 0;

		yield return StartCoroutine(CommonCutsceneEnd());

		// This is set after CommonCutsceneEnd, so the camera stays in cutscene mode once the
		// cutscene is over.
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
    }

}
