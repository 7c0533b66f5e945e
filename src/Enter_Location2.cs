/*
 * Sets up location2 on entry. Start passes the FirstStart and LoadLevel coroutines to EnterStart,
 * and starts GuruLevitation once that returns. FirstStart starts the cave-drips loop, sets the
 * music channel to a fifth of MusVolume and plays HandToScene. LoadLevel calls LoadDefault(1) and
 * fades the sound in. On a transition that is not a card load, it hides Pip and picks one of two
 * arrival cutscenes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_Location2 : EnterLocationBase
{
	public CS_HandToSceneLoc2 HandToScene;

	public CS_HandToSceneSpike HandToSceneSpike;

	public Animation GuruLevitation;

	public ClickBubble KickClickBubble;

	public ClickBubble EatRollersClickBubble;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
		GuruLevitation.Play();
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("ass");
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 1f, Ease.Linear);
		SoundManager.Instance.AddChannel("drips", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("drips", "everythingsounds__cave-drips");
		SoundManager.Instance.SetChannelVolume("mus", SoundManager.Instance.MusVolume / 5f);
		HelpManager.Instance.HelpEnabled = true;
		HandToScene.Play();
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(1);
		// Set outright, as Enter_Location4 does: 0.4 of the default 0.25, however often the level
		// loads.
		SoundManager.Instance.MusVolume = 0.1f;
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 1f, Ease.Linear);
		if (Globals.Instance.IsTransition && !Depo.LoadCard)
		{
			Pip.Instance.isActive = false;
			Pip.Instance.Hide();
			// The spike arrival needs all four of these: KickClickBubble on, EatRollersClickBubble
			// off, no Rollers held and AssPrick unset. It also sets SpikesCount to 1. If any one
			// fails, HandToScene plays.
			if (KickClickBubble.Enabled && !EatRollersClickBubble.Enabled && !InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Rollers) && !SceneEventsManager.Instance.GetState("AssPrick"))
			{
				Pip.Instance.SpikesCount = 1;
				HandToSceneSpike.Play();
			}
			else
			{
				HandToScene.Play();
			}
		}
	}
}
