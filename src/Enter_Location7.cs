/*
 * Prepares location7. Both coroutines call InitWorldColor, enable Astral with the same settings
 * and fade sounds in over 3 s. FirstStart also sets the camera zoom, plays Arrive, and starts the
 * ForestWildA loop and the 7_loc music. LoadLevel calls LoadDefault(6), plays ArriveSecond on a
 * transition that is not a card load, and makes the camera pursue itself when inside is set.
 */
using System.Collections;
using UnityEngine;

public class Enter_Location7 : EnterLocationBase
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
		InitWorldColor();
		FollowingCamera.Instance.TraectoryHeight = false;
		FollowingCamera.Instance.DefaultZoom = 1f;
		FollowingCamera.Instance.Zoom = 1.5f;
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		Arrive.Play();
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, DG.Tweening.Ease.Linear);
		SoundManager.Instance.AddChannel("forest", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("forest", "ForestWildA");
		SoundManager.Instance.SetChannelVolume("forest", 1f);
		SoundManager.Instance.PlayMusic("7_loc", 5f, 0.25f);
		HelpManager.Instance.HelpEnabled = true;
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

	/// <summary>
	/// Switches the shader at index 0 to physT and sets _Light and _Shift, then chooses _Power and
	/// the world colour from the result of HasEvent(10).
	/// </summary>
	private void InitWorldColor()
	{
		ShaderSwitcher.Instance.Switch(0, "physT");
		ShaderSwitcher.Instance.SetFloat("_Light", 1f);
		ShaderSwitcher.Instance.SetFloat("_Shift", 10f);
		// A result of zero or more selects _Power 0.25 and a green tint (0.5, 0.8275, 0.4784,
		// alpha 0.9). A negative result selects white with _Power 1.
		if (WorldEvents.Instance.HasEvent(10) >= 0)
		{
			ShaderSwitcher.Instance.SetFloat("_Power", 0.25f);
			AstralController.Instance.SetWorldColor(new Color(0.5f, 0.8275f, 0.4784f, 0.9f));
		}
		else
		{
			AstralController.Instance.SetWorldColor(Color.white);
			ShaderSwitcher.Instance.SetFloat("_Power", 1f);
		}
	}
}
