/*
 * Moves the camera to (-3.77, 1.6) using the "Cam_FirstSpeak" setting, then ends the cutscene
 * straight away.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_PrickHand : CutsceneBase
{
  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    yield return StartCoroutine(
      CommonCutsceneBegin(-3.77f, 1.6f, Ease.InOutQuad, 1.91f, 1.5f, "Cam_FirstSpeak"));

    yield return StartCoroutine(CommonCutsceneEnd());
  }
}
