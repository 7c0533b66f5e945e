/*
 * Plays Pip's successful jump onto the palm and hands control to the palm action scene. Half a
 * second after the cutscene start, the bubbleman is disabled, a camera move starts in parallel and
 * "jump2" plays, with a callback that freezes Pip and schedules four sounds. After completion the
 * "onpalm" extra and the "onpalmidle" loop start, astral is disabled, PalmCtrl.OnPalm is called
 * and help switches from "climb" to "palm". Zoom, camera action and game mode are set last, after
 * CommonCutsceneEnd returns.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_PalmJump : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Palm;
	public ClickBubble JumpClickBubble;
	public PalmCtrlSM PalmCtrl;
    public ClickBubble BubblemanCB;

	public override void Play() {
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene() {
		yield return StartCoroutine(CommonCutsceneBegin(5, -3.5f, Ease.InOutQuad, 0.7f, 1f));
		yield return new WaitForSeconds (0.5f);

        BubblemanCB.Disable();

        // This MoveTo overload runs as its own coroutine and is not awaited, so the jump starts
        // while the camera is still moving.
        StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(5, -2.5f, -500), 1, 4.5f, Ease.InOutQuad));

		JumpClickBubble.Enabled = false;
		Palm.Play ("jump2", null, null, () => {
            Pip.Instance.isActive = false;
            // The delays of 1, 1.1, 1.9 and 3.5 seconds count from when this callback runs, not
            // from the start of the cutscene.
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-3_Pip_jump", 1);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-5_Pip_aap", 1.1f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-5_Pip_flight", 1.9f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-5_Pip_bump", 3.5f);
		});

		yield return StartCoroutine (Palm.WaitForAnimationCompleted ());
		Palm.PlayAdditional ("onpalm", null, false);
		Palm.Play ("onpalmidle");

		FollowingCamera.Instance.TraectoryHeightOffset = 11f;
		FollowingCamera.Instance.DragDropEnabled = false;

		AbilityManager.Instance.DisableAbility (AbilityManager.Abilities.Astral);

        PalmCtrl.OnPalm();

        HelpManager.Instance.DisableHelp("climb");
        HelpManager.Instance.WaitForHelp("palm");

        yield return StartCoroutine(CommonCutsceneEnd());

        FollowingCamera.Instance.Zoom = 0.8f;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;
    }
}
