/*
 * Prepares location6. FirstStart sets DefaultZoom to 1 with Zoom at 1.5, enables Astral, plays
 * Arrive, fades sounds in over 3 s, and starts the apocalipt_wind loop and the 6_loc music.
 * LoadLevel calls LoadDefault(5), fades in and enables Astral again. It then plays ArriveSecond on
 * a transition that is not a card load.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location6 : EnterLocationBase
{
	public CS_loc6_Arrive Arrive;

	public CS_loc6_ArriveSecond ArriveSecond;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na", true);
		FollowingCamera.Instance.TraectoryHeight = false;
		FollowingCamera.Instance.DefaultZoom = 1f;
		FollowingCamera.Instance.Zoom = 1.5f;
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		Arrive.Play();
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		SoundManager.Instance.AddChannel("wind", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("wind", "apocalipt_wind");
		SoundManager.Instance.PlayMusic("6_loc", 5f, 0.1f);
		HelpManager.Instance.HelpEnabled = true;
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(5);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		if (Globals.Instance.IsTransition && !Depo.LoadCard)
		{
			Pip.Instance.isActive = false;
			Pip.Instance.Hide();
			ArriveSecond.Play();
		}
		// Unlike Enter_Location4, there is no check on Pip's position: the inside state alone
		// makes the camera pursue its own GameObject.
		if (SceneEventsManager.Instance.GetState("inside"))
		{
			FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		}
	}
}
