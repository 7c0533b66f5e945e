/*
 * Plays the hermits' conversation that hands Pip the forest lamp, which PlugToForest later uses.
 * Music is ducked to 20% for the scene and restored afterwards. Pip speaks over a random voice
 * loop until the "bubpip" bubble completes. The hermits then talk while the camera drifts and
 * their bubble pivot grows. After "getlamp", the hermits go to an idle loop with frame-event
 * sounds, the LampForest item is added, and the game saves to slot 0.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_OutSpeak : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Outs;

	public ClickBubble Speak1ClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-59.25f, 4.5f, Ease.InOutQuad, 1.8f, 1.5f));
		Speak1ClickBubble.Enabled = false;
		// The original music volume is kept in num; for example 0.8 becomes 0.16 during the talk
		// and returns to 0.8 before the cutscene ends.
		float num = SoundManager.Instance.MusVolume;
		SoundManager.Instance.MusVolume = num * 0.2f;
		Pip.Instance.DisableIdlesOnTime(30f);
		Pip.Instance.PlayPipAnim("Speak2");
		SoundManager.Instance.AddChannel("pipspeak", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlayRndSoundLoop("pipspeak", new string[9] { "pip_voice1", "pip_voice2", "pip_voice3", "pip_voice4", "pip_voice5", "pip_voice6", "pip_voice7", "pip_voice8", "pip_voice9" }, -1f, 0.1f);
		yield return Outs.PlayAdditional("bubpip", null, true);
		Pip.Instance.PlayPipAnim("Idle");
		// The fade only silences "pipspeak"; the channel itself is not removed here.
		SoundManager.Instance.GetChannelAudio("pipspeak").DOFade(0f, 0.5f);
		SoundManager.Instance.AddChannel("outsspeak", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.SetChannelVolume("outsspeak", 0.5f);
		SoundManager.Instance.PlayRndSoundLoop("outsspeak", new string[12]
		{
			"l_06.1__02_hermits_voice-01", "l_06.1__02_hermits_voice-02", "l_06.1__02_hermits_voice-03", "l_06.1__02_hermits_voice-04", "l_06.1__02_hermits_voice-05", "l_06.1__02_hermits_voice-06", "l_06.1__02_hermits_voice-07", "l_06.1__02_hermits_voice-08", "l_06.1__02_hermits_voice-09", "l_06.1__02_hermits_voice-10",
			"l_06.1__02_hermits_voice-11", "l_06.1__02_hermits_voice-12"
		}, -1f, 0.1f);
		Outs.Play("speak");
		FollowingCamera.Instance.MoveTo(-56f, 5.6f, 1.25f, 15f, Ease.InOutQuad);
		// A 30 s scale tween that is not awaited, so it continues through "bub1" and beyond.
		Outs.GetObject("bubpivot").transform.DOScale(new Vector3(1.6f, 1.6f, 1.6f), 30f);
		yield return Outs.PlayAdditional("bub1", null, true);
		SoundManager.Instance.PlaySound("l_06.1__00_lamp-giveout", 0.5f);
		yield return Outs.Play("getlamp", null, null, delegate
		{
			Pip.Instance.isActive = false;
		});
		SoundManager.Instance.RemoveChannel("outsspeak");
		// Pip is reactivated only after "getlamp" finishes, since its callback had hidden him.
		Pip.Instance.isActive = true;
		Outs.Play("idle", null, delegate(tk2dSpriteAnimationFrame x)
		{
			if (x.eventInt == 0)
			{
				SoundManager.Instance.PlaySound("l_06.1__01_hermit_jumps", 0.5f);
			}
			else
			{
				// Random.Range(0, 4) on ints returns 0 to 3, so the suffix is 1 to 4; a roll of 2
				// plays "…pulls_the_horns3".
				SoundManager.Instance.PlaySound("l_06.1__01_hermit_pulls_the_horns" + (Random.Range(0, 4) + 1), 0.5f);
			}
		});
		InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.LampForest);
		SoundManager.Instance.MusVolume = num;
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
