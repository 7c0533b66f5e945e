/*
 * Plays the rope scene at platform 4. It swaps which click bubble is live and runs the RopeUse
 * animation with Pip held inactive. It then leaves the rope in its second idle sprite and shows
 * the bug on the totem. Last, it records "Rope4Used", activates the puzzle rock and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_UseRope4 : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Platform4, Totem;

	public ClickBubble UseRope4ClickBubble;
	public ClickBubble BugForEatClickBubble;

	public PuzzleRockController PuzzleRock;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	IEnumerator Cutscene()
	{
		// The bubbles are switched before the first yield. The rope bubble is therefore off for
		// the whole scene, and the bug bubble takes over from the start.
		UseRope4ClickBubble.Enabled = false;
		BugForEatClickBubble.Enabled = true;

		yield return StartCoroutine(CommonCutsceneBegin(5.36f, 0.47f, Ease.InOutQuad, 1.4f, 1.5f));

		Pip.Instance.isActive = false;
		Platform4.ActivateSprite("Fruit", false);
		Platform4.ActivateSprite("RopeIdle", false);

		Platform4.Play("RopeUse");
		SoundManager.Instance.PlaySoundWithDelay("tongue", 0.3f);
		SoundManager.Instance.PlaySoundWithDelay("110390__soundscalpel-com__cartoon-siren-whistle-001", 1.3f);
		yield return StartCoroutine(Platform4.WaitForAnimationCompleted());
		Totem.ActivateSprite("BugForEat", true);
		Platform4.ActivateSprite("RopeIdle2", true);
		Pip.Instance.isActive = true;

		yield return new WaitForSeconds(0.1f);

		Platform4.Disable();

		SceneEventsManager.Instance.SetState("Rope4Used", true);
		yield return new WaitForEndOfFrame();
		PuzzleRock.Activate();
		yield return StartCoroutine(CommonCutsceneEnd());
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0);
	}
}
