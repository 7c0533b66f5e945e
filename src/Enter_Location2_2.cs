/*
 * Prepares location2_2. FirstStart fades sounds in over 3 s and starts the drips loop and 1_loc
 * music with the channel at 0.1. It then sets the help tag to fly, enables Astral with its
 * settings and plays Arrive. LoadLevel calls LoadDefault(4), fades in and enables Astral again.
 * This means both coroutines leave the ability on.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_Location2_2 : EnterLocationBase
{
	public CS_loc2_2_Arrive Arrive;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na", true);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
		SoundManager.Instance.AddChannel("drips", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("drips", "everythingsounds__cave-drips");
		SoundManager.Instance.PlayMusic("1_loc", 0f);
		SoundManager.Instance.SetChannelVolume("mus", 0.1f);
		HelpManager.Instance.HelpEnabled = true;
		HelpManager.Instance.CurrentTag = "fly";
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1f, 0.2f, true);
		Arrive.Play();
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(4);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
	}
}
