/*
 * Plays Pip shocking the first nerd with the eel. Its bubble is swapped for the second nerd's,
 * which leads to ShockNerd2. A delayed camera pan runs while "nerdsshock" plays. The coroutine
 * then starts the second nerd's fall and the first nerd's shocked overlay with frame-event sounds,
 * awaits "win" before looping "winloop", and sets the "nerd1shock" state. Finally it removes a
 * spike, records a "kill" world event, ends and saves.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_ShockNerd1 : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Nerds;

	public ClickBubble ShockNerd1ClickBubble;

	public ClickBubble Nerd2ShockClickBubble;

	public SO_loc6_NerdsCtrl NerdsCtrl;

	public CircleArea SfxArea;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-7.5f, 0.5f, Ease.InOutQuad, 1f, 1.5f));
		ShockNerd1ClickBubble.Enabled = false;
		Nerd2ShockClickBubble.Enabled = true;
		// The pan to x 10 fires 2 s into the shock, while the awaited animation is still running.
		Delay.Instance.InvokeWithDelay(delegate
		{
			FollowingCamera.Instance.MoveTo(10f, 0.5f, 1f, 2f, Ease.InOutQuad);
		}, 2f);
		yield return Nerds.Play("nerdsshock", null, delegate
		{
			Pip.Instance.isActive = true;
		}, delegate
		{
			Pip.Instance.isActive = false;
			SoundManager.Instance.StopChannel("nerds");
			SoundManager.Instance.PlaySound("l_06.1__14_Pip_the_punisher-1");
			SoundManager.Instance.PlaySound("l_06.1__14_2nd_gopnik_runaway");
		});
		// Not awaited; its callback shows the hat. ShockNerd2 later hides this "nerd2fall"
		// overlay.
		Nerds.PlayAdditional("nerd2fall", null, false, delegate
		{
			Nerds.ActivateSprite("hat", true);
		});
		SoundManager.Instance.AddChannel("nerdshock", SoundManager.MixerGroups.Sfx);
		// Event int 0 plays the slump sound and any other value plays the short electric sound,
		// both on the "nerdshock" channel created just above.
		Nerds.PlayAdditional("nerd1shoked", null, false, null, delegate(tk2dSpriteAnimationFrame x)
		{
			if (x.eventInt == 0)
			{
				SoundManager.Instance.PlaySound2D("nerdshock", "botan1_slun", SfxArea, FollowingCamera.Instance.transform, false);
			}
			else
			{
				SoundManager.Instance.PlaySound2D("nerdshock", "botan1_electring_short", SfxArea, FollowingCamera.Instance.transform, false);
			}
		});
		SoundManager.Instance.PlaySound("l_06.1__14_Ochkareek_wins!");
		yield return Nerds.Play("win");
		Nerds.Play("winloop");
		SceneEventsManager.Instance.SetState("nerd1shock", true);
		NerdsCtrl.PlayBotanWinSfx();
		// This scene passes -1 to AddSpikes, while ShockNerd2 passes 1.
		yield return Pip.Instance.AddSpikes(-1);
		// The last argument is the current count of "kill"-tagged events; for example, with two
		// already recorded it passes 2.
		WorldEvents.Instance.AddEvent(5, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
