/*
 * Plays a scripted scene: Pip plugs in the lamp, the elevator fades open, the jet launches, then
 * the screen fades and location8 loads. Play starts the Cutscene coroutine, which sits between
 * CommonCutsceneBegin and CommonCutsceneEnd and waits on each animation or tween before the next
 * one. The three jet animations near the end are the exception: they are started together.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_com_PlugSpaceLamp : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;

	public MultiObjectAnimation Eye1;

	public MultiObjectAnimation Anim;

	public MultiObjectAnimation Jet;

	public GameObject ElevatorHolder;

	public tk2dSprite[] InsideSprites;

	public GameObject[] LampsGlow;

	public float JetHeight;

	public Vector2 CameraHeight;

	public float CamFlyTime;

	public float EleFlyTime;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin());
		yield return MovePip(PlayPosition, PlayDirection);
		Eye1.Disable();
		yield return Anim.PlayAdditional("pluglamp", null, false, delegate
		{
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySound("l08d_sound_12");
		});
		// The open sprite is set to alpha 0 first, so DoFade to 1 over 1.5 s fades it in, and
		// WaitForCompletion holds the coroutine until that tween ends.
		yield return Elevator.ActivateSprite("open").SetColor(new Color(0f, 0f, 0f, 0f)).DoFade(1f, 1.5f).WaitForCompletion();
		yield return Jet.PlayAdditional("start", null, false, delegate
		{
			Anim.ActivateAdditional("pluglamp", false);
			Helpers.SetActiveObjects(LampsGlow, false);
			for (int j = 0; j < InsideSprites.Length; j++)
			{
				InsideSprites[j].gameObject.SetActive(false);
			}
			Elevator.ActivateSprite("open", false);
			ElevatorHolder.SetActive(false);
			SoundManager.Instance.PlaySound("l08d_sound_13_14_15");
		}, delegate(tk2dSpriteAnimationFrame x)
		{
			// In the frame-event handler, an eventInt of 1 starts the jet's linear climb to
			// JetHeight over EleFlyTime. Any other value moves the camera to CameraHeight over
			// CamFlyTime.
			if (x.eventInt == 1)
			{
				Jet.transform.DOLocalMoveY(JetHeight, EleFlyTime).SetEase(Ease.Linear);
			}
			else
			{
				FollowingCamera.Instance.MoveTo(CameraHeight.x, CameraHeight.y, 1f, CamFlyTime, Ease.Linear);
			}
		});
		// These three calls are not yielded, so they play together and the coroutine goes straight
		// to the 2 s wait.
		Jet.PlayAdditional("jetleft");
		Jet.PlayAdditional("jetright");
		Jet.PlayAdditional("body", null, false, delegate
		{
			Jet.ActivateAdditional("start", false);
		});
		yield return new WaitForSeconds(2f);
		UIManagerNew.Instance.MakeFade(true, 0.5f, delegate
		{
			Globals.Instance.LoadScene("location8");
		});
		yield return new WaitForSeconds(10f);
		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
