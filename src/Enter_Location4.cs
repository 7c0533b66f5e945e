/*
 * Prepares location4. FirstStart sets the zoom to 1.5, enables Astral, starts two looping ambient
 * channels at volumes 0.5 and 0.4, and sets MusVolume to 0.5 before PlayMusic. It then binds the
 * music to MusicSoundArea around the camera and plays ElevatorArrive. LoadLevel calls
 * LoadDefault(3), binds the music area again and enables Astral.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location4 : EnterLocationBase
{
	public CS_loc4_PartyStartElevatorArrive ElevatorArrive;

	public CircleArea MusicSoundArea;

	public MultiObjectAnimation PhizLamps;

	public MultiObjectAnimation AstralLamps;

	public CS_loc4_ArriveSecond ArriveSecond;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na", true);
		FollowingCamera.Instance.DefaultZoom = 1.5f;
		FollowingCamera.Instance.Zoom = 1.5f;
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 1.25f, DG.Tweening.Ease.Linear);
		SoundManager.Instance.AddChannel("ptichki", SoundManager.MixerGroups.Loop);
		SoundManager.Instance.PlaySoundLoop("ptichki", "Pti4ki");
		SoundManager.Instance.SetChannelVolume("ptichki", 0.5f);
		SoundManager.Instance.AddChannel("seashore", SoundManager.MixerGroups.Loop);
		SoundManager.Instance.PlaySoundLoop("seashore", "Seashore");
		SoundManager.Instance.SetChannelVolume("seashore", 0.4f);
		SoundManager.Instance.MusVolume = 0.5f;
		SoundManager.Instance.PlayMusic("4_loc", 5f, 1f);
		SoundManager.Instance.SetMusicArea(MusicSoundArea, FollowingCamera.Instance.transform);
		HelpManager.Instance.HelpEnabled = true;
		ElevatorArrive.Play();
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(3);
		Debug.Log("LOCAL= load level 4");
		SoundManager.Instance.SetMusicArea(MusicSoundArea, FollowingCamera.Instance.transform);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		// ArriveSecond plays only on a transition that is not a card load. Pip is deactivated and
		// hidden first.
		if (Globals.Instance.IsTransition && !Depo.LoadCard)
		{
			Pip.Instance.isActive = false;
			Pip.Instance.Hide();
			ArriveSecond.Play();
		}
		// Both tests must pass. For example, with inside set, Pip at x = -40 makes the camera
		// pursue itself, while at x = -20 it does not.
		if (Pip.Instance.transform.position.x < -30f && SceneEventsManager.Instance.GetState("inside"))
		{
			FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		}
	}
}
