/*
 * Prepares location5. FirstStart turns trajectory height off and sets DefaultZoom to 1 while the
 * current Zoom starts at 1.5. It enables Astral, fades sounds in over about 0.9 s, plays Arrive
 * and starts the 5_loc music. LoadLevel calls LoadDefault(4), fades in and enables Astral again.
 * It plays ArriveSecond on a transition that is not a card load, and makes the camera pursue
 * itself when inside is set.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location5 : EnterLocationBase
{
	public CS_loc5_ElevatorArrive Arrive;

	public MultiObjectAnimation PhizLamps;

	public MultiObjectAnimation AstralLamps;

	public CS_loc5_ArriveSecond ArriveSecond;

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
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 0.90000004f, DG.Tweening.Ease.Linear);
		Arrive.Play();
		SoundManager.Instance.PlayMusic("5_loc", 5f, 0.3f);
		HelpManager.Instance.HelpEnabled = true;
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(4);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 0.90000004f, DG.Tweening.Ease.Linear);
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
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
