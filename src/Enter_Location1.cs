using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Entry script for the first level. The first visit plays the dragon birth cutscene; a later entry
/// plays the hand-to-scene cutscene only when arriving by transition.
/// </summary>
public class Enter_Location1 : EnterLocationBase
{
	public CS_DragonBirth Cutscene_DragonBirth;

	public CS_HandToScene Cutscene_ToScene;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na");
		FollowingCamera.Instance.CoverSetActive(false);
		SoundManager.Instance.AddChannel("kluv", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.AddChannel("chorus", SoundManager.MixerGroups.Sfx);
		// The chorus loop plays on its own channel at 30 percent volume.
		SoundManager.Instance.SetChannelVolume("chorus", 0.3f);
		SoundManager.Instance.PlaySoundLoop("chorus", "brightonchorus3");
		yield return SoundManager.Instance.PlayMusic("1_loc", 0f);
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		HelpManager.Instance.HelpEnabled = false;
		Cutscene_DragonBirth.Play();
		// The music started above (it starts at the end of a frame: it is waited for) is stopped
		// again, so on the first visit only the chorus loop is heard until the dragon's soul.
		SoundManager.Instance.StopChannel("mus");
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 0.25f, Ease.Linear);
		SoundManager.Instance.Mute(false);
	}

	private IEnumerator LoadLevel()
	{
		// LoadCard is cleared before loading, so other levels that check !Depo.LoadCard see it as
		// false after passing through here.
		Depo.LoadCard = false;
		yield return LoadDefault(1);
		yield return new WaitForEndOfFrame();
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 1f, Ease.Linear);
		if (Globals.Instance.IsTransition)
		{
			Pip.Instance.isActive = false;
			Pip.Instance.Hide();
			// Pip is disabled and hidden first so the cutscene can show the arrival itself.
			Cutscene_ToScene.Play();
		}
	}
}
