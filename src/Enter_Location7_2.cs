/*
 * Prepares location7_2. It uses Enter_Location7's Arrive and ArriveSecond types, the same camera,
 * Astral and fade setup, and LoadDefault(6), but makes no ambient or music calls. Its
 * InitWorldColor has no event test: it uses shader index 2 with _Power 0.25 and the same green
 * tint that Enter_Location7 chooses when HasEvent(10) is zero or more.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location7_2 : EnterLocationBase
{
	public CS_loc7_Arrive Arrive;

	public CS_loc7_ArriveSecond ArriveSecond;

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
		HelpManager.Instance.HelpEnabled = true;
		// FirstStart calls InitWorldColor last, after Arrive.Play. LoadLevel calls it straight
		// after LoadDefault.
		InitWorldColor();
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(6);
		InitWorldColor();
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

	private void InitWorldColor()
	{
		ShaderSwitcher.Instance.Switch(2, "physT");
		ShaderSwitcher.Instance.SetFloat("_Power", 0.25f);
		ShaderSwitcher.Instance.SetFloat("_Light", 1f);
		ShaderSwitcher.Instance.SetFloat("_Shift", 10f);
		AstralController.Instance.SetWorldColor(new Color(0.5f, 0.8275f, 0.4784f, 0.9f));
	}
}
