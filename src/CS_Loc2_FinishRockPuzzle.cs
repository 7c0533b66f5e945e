/*
 * Finishes the rock puzzle. It frames the area, starts RopeFall3 without waiting for it, and plays
 * LeaveEye. It then waits for the "leave" mark, which LeaveEye's OnComplete clears, before
 * enabling the pull bubble and saving.
 */
using UnityEngine;
using System.Collections;

public class CS_Loc2_FinishRockPuzzle : CutsceneBase
{
  [Header("Local elements")]
  public CS_LeaveEye LeaveEye;
  public CS_RopeFall3 RopeFall3;
  public ClickBubble PullEyeClickBubble;

  [ContextMenu("Play")]
  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    yield return StartCoroutine(
      CommonCutsceneBegin(5.36f, 0.47f, DG.Tweening.Ease.InOutQuad, 1.4f, 1.5f));

    RopeFall3.Play();

    AddMark("leave");
    // The callback is set before Play, so it is in place when LeaveEye finishes and clears the
    // callback.
    LeaveEye.OnComplete = () => RemoveMark("leave");
    LeaveEye.Play();

    yield return StartCoroutine(WaitForAllMarks());

    PullEyeClickBubble.Enabled = true;

    yield return StartCoroutine(CommonCutsceneEnd());
    
    yield return new WaitForEndOfFrame();

    SaveManager.Instance.Save(0, true);
  }
}
