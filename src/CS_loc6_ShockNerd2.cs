/*
 * Plays Pip shocking the second nerd. It disables the shock bubble and awaits the "nerd2shock"
 * overlay, whose callback hides Pip and the "nerd2fall" overlay left by ShockNerd1. It then
 * restores Pip, sets "nerd2shock", records a "kill" event, adds a spike, ends, and saves to slot
 * 0.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_ShockNerd2 : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Nerds;

	public ClickBubble Nerd2ShockClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(16f, 0.5f, Ease.InOutQuad, 1f, 1.5f));
		Nerd2ShockClickBubble.Enabled = false;
		yield return Nerds.PlayAdditional("nerd2shock", null, false, delegate
		{
			Pip.Instance.isActive = false;
			Nerds.ActivateAdditional("nerd2fall", false);
			SoundManager.Instance.PlaySound("l_06.1__14_Pip_the_punisher-2");
		});
		Pip.Instance.isActive = true;
		SceneEventsManager.Instance.SetState("nerd2shock", true);
		// Event 2 is tagged "kill" with the current kill count as its last argument, as in
		// ShockNerd1 with event 5.
		WorldEvents.Instance.AddEvent(2, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);
		yield return Pip.Instance.AddSpikes(1);
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
