/*
 * Plays the "KickAss" animation with Pip's input turned off. The cutscene waits on the "kick"
 * mark, which the animation's completion callback clears, and then restores input and ends the
 * cutscene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_KickAss : CutsceneBase
{
  [Header("Local elements")]
  public MultiObjectAnimation Ass;

  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    yield return StartCoroutine(
      CommonCutsceneBegin(-5f, -2.5f, Ease.InOutQuad, 1.91f, 0.5f));

    Pip.Instance.isActive = false;

    AddMark("kick");
    // The last callback shakes the active animation's transform. It moves out by 0.12 in 0.1
    // seconds, then bounces back over 0.45 seconds to the x position read when the callback runs.
    Ass.PlayAdditional("KickAss", () => RemoveMark("kick"), false, null,
      (x) =>
      {
        Sequence directionSeq = DOTween.Sequence();

        Transform camT = Ass.GetActiveAnimation().transform;

        float baseValueX = camT.localPosition.x;

        directionSeq.Append(camT.DOLocalMoveX(baseValueX + 0.12f, 0.1f));
        directionSeq.Append(camT.DOLocalMoveX(baseValueX, 0.45f).SetEase(Ease.OutBounce));

        directionSeq.Play();
      });

    // The punch sound is timed to land 0.29 seconds into the kick.
    SoundManager.Instance.PlaySoundWithDelay("punch", 0.29f);

    yield return StartCoroutine(WaitForAllMarks());

    Pip.Instance.isActive = true;

    Ass.ActivateAdditional("KickAss", false);

    yield return StartCoroutine(CommonCutsceneEnd());
  }
}
