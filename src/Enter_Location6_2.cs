/*
 * Prepares location6_2 with the same Astral settings and wind loop as Enter_Location6, but with a
 * default zoom of 1.5 and no music call. LoadLevel calls LoadDefault(5) and plays an ArriveSecond
 * of the same CS_loc6_ArriveSecond type that Enter_Location6 uses.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location6_2 : EnterLocationBase
{
	public CS_loc6_2_Arrive Arrive;

	public CS_loc6_ArriveSecond ArriveSecond;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na", true);
		FollowingCamera.Instance.TraectoryHeight = false;
		FollowingCamera.Instance.DefaultZoom = 1.5f;
		FollowingCamera.Instance.Zoom = 1.5f;
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		Arrive.Play();
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		SoundManager.Instance.AddChannel("wind", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("wind", "apocalipt_wind");
		HelpManager.Instance.HelpEnabled = true;
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(5);
		// These zoom and Astral values match FirstStart's, so both coroutines finish with the
		// camera at 1.5 and the same Astral settings. Only FirstStart starts the wind loop.
		FollowingCamera.Instance.DefaultZoom = 1.5f;
		FollowingCamera.Instance.Zoom = 1.5f;
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		if (Globals.Instance.IsTransition && !Depo.LoadCard)
		{
			Pip.Instance.isActive = false;
			Pip.Instance.Hide();
			ArriveSecond.Play();
		}
		if (SceneEventsManager.Instance.GetState("inside"))
		{
			FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		}
	}
}
