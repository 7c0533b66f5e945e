/*
 * Prepares location8. FirstStart sets the camera zoom, plays Arrive, fades sounds in, starts the
 * 8_loc music and disables Astral. LoadLevel only calls LoadDefault(7) and fades sounds in, with
 * no transition, inside or Astral handling.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location8 : EnterLocationBase
{
	public CS_loc8_Arrive Arrive;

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
		Arrive.Play();
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		SoundManager.Instance.PlayMusic("8_loc", 5f, 0.3f);
		AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);
		HelpManager.Instance.HelpEnabled = true;
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(7);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
	}
}
