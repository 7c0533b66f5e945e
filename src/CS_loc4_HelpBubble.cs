/*
 * Shows the help bubble. After the cutscene start, Pip turns right, waits a second, speaks, and
 * the "help_bubble" animation plays. The inventory opens, and a second later Target pops in from
 * scale zero at half alpha. The inventory closes two seconds after that, the elevator exit click
 * area is switched on and the camera pans to a fixed point. The cutscene then ends and slot 0 is
 * saved.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CS_loc4_HelpBubble : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Animations;
	public GameObject Target;
	public GameObject ElevatorExitCA;

	[ContextMenu ("Play")]
	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		yield return StartCoroutine (CommonCutsceneBegin ());

		Pip.Instance.TurnPip (Directions.RIGHT);
		yield return new WaitForSeconds (1f);

		yield return StartCoroutine (CommonPipSpeak());

		yield return Animations.PlayAdditional ("help_bubble");

		InventoryController.Instance.Open ();

		yield return new WaitForSeconds (1f);

		Target.SetActive (true);
		// Scale is reset to zero before DOScale so the OutBack tween grows the target from nothing
		// over 0.7 seconds, overshooting slightly before settling at one.
		Target.transform.localScale = Vector3.zero;
		Target.GetComponent <Image> ().color = new Color (1, 1, 1, 0.5f);
		Target.transform.DOScale (Vector3.one, 0.7f).SetEase (Ease.OutBack);

		yield return new WaitForSeconds (2f);

		InventoryController.Instance.Close ();

		ElevatorExitCA.SetActive(true);

		yield return FollowingCamera.Instance.MoveTo (-36.8f, -4.2f, 1.5f, 1, Ease.InOutQuad).WaitForCompletion ();

		yield return StartCoroutine (CommonCutsceneEnd ());
		SaveManager.Instance.Save(0);
	}
}
