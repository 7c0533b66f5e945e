/*
 * Releases the energon. The bubbles are swapped, the static energhon object is hidden, and the
 * energon animation plays while the leaf sprite spins and moves away. After 2.5 s the edown
 * animation plays, and its callback moves the camera. The edownloop is then left running, and
 * CS_loc7_Earthquake hides it later.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc7_EnergonOut : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Take;
	public MultiObjectAnimation Misc;
	public ClickBubble TakeEnergonCB;
	public ClickBubble InputQuestCB;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin());

		TakeEnergonCB.Enable();
		InputQuestCB.Disable();

		Misc.GetObject("energhon").SetActive(false);
		SoundManager.Instance.PlaySound("l07_mac7", 1f);
		Take.PlayAdditional("energon");
		tk2dSprite spr = Take.GetSprite("leaf");
		// FastBeyond360 lets the 1000-degree target spin past full turns instead of taking the
		// shortest path.
		spr.transform.DOLocalRotate(new Vector3(0, 0, 1000), 1f, RotateMode.FastBeyond360);
		spr.transform.DOLocalMove(new Vector3(38, 43, -2), 1, false);

		yield return new WaitForSeconds(2.5f);

		yield return Take.PlayAdditional("edown", null, true, () =>
		{
			Take.ActivateAdditional("energon", false);
			FollowingCamera.Instance.MoveTo(-2.9f, 3.4f, 1.8f, 2.7f);
			SoundManager.Instance.PlaySound("spusk_energona", 1f);
		}, null
		);
		spr.gameObject.SetActive(false);
		Take.PlayAdditional("edownloop");

		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
