/*
 * Shows the end screen of the public demo and returns to the first scene. It runs the common begin
 * without a camera target and hides the bottom-right indicator. After one frame, it forces
 * cutscene camera mode and centres Misc on the camera. It plays "october", fades a black overlay
 * to 70% alpha and shows the cursor. The coroutine then polls each frame for Escape, Space, Return
 * or keypad Enter, and loads scene 0 instead of calling CommonCutsceneEnd.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_Pax : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Misc;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(null));
		BottomRightIndicatorController.Instance.Enabled = false;
		yield return new WaitForEndOfFrame();
		FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
		// Only x and y follow the camera; Misc keeps its own z so its draw depth is unchanged.
		Misc.transform.position = new Vector3(FollowingCamera.Instance.transform.position.x, FollowingCamera.Instance.transform.position.y, Misc.transform.position.z);
		Misc.PlayAdditional("october", null, false);
		tk2dSprite fade = Misc.GetSprite("fade");
		fade.gameObject.SetActive(true);
		// DOTween.To drives the colour through a getter and setter, reaching (0, 0, 0, 0.7) after
		// 1 s.
		DOTween.To(() => fade.color, delegate(Color x)
		{
			fade.color = x;
		}, new Color(0f, 0f, 0f, 0.7f), 1f);
		Cursor.visible = true;
		while (true)
		{
			// A key that is pressed in the same frame the loop checks breaks out at once;
			// otherwise the coroutine waits a frame and logs once per waiting frame.
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				break;
			}
			yield return new WaitForEndOfFrame();
			Debug.Log("LOCAL= Wait for any key");
		}
		Debug.Log("LOCAL= Finish PUBLIC DEMO");
		// Application.LoadLevel(0) loads the scene at build index 0.
		Application.LoadLevel(0);
	}
}
