/*
 * Plays the "PrickAss" animation, swaps the active cross areas and widens the camera bounds, then
 * records the "AssPrick" state and points the player toward the guru help. After the common ending
 * it starts GuruPuzzle, but only if the "gurupuzzle" mark is still held at that point.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_KickOrPrickAss : CutsceneBase
{
  [Header("Local elements")]
  public MultiObjectAnimation Ass;
  public GameObject CrossAreaAss;
  public GameObject CrossAreaSpiders;
  public ClickBubble PrickClickBubble;
  public CS_ShowGuruPuzzle GuruPuzzle;
  public Transform CameraRightBorder;
  public Transform CameraTopBorder;

  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    yield return StartCoroutine(CommonCutsceneBegin());

    PrickClickBubble.Enabled = false;

    CrossAreaAss.SetActive(false);
    CrossAreaSpiders.SetActive(true);

    // Moves the camera's right border to local x 6 and its top border to local y 4, so the camera
    // can cover the area that opens up.
    Helpers.MoveToLocalX(CameraRightBorder, 6f);
    Helpers.MoveToLocalY(CameraTopBorder, 4f);

    // "movie" clears when the animation ends, "prick" when it starts, so the effects below are
    // timed from the animation's start.
    AddMark("movie");

    AddMark("prick");

    Ass.PlayAdditional("PrickAss", () =>
      {
        RemoveMark("movie");
        Pip.Instance.isActive = true;
      }, onStart: () =>
        {
          RemoveMark("prick");
        });

    yield return StartCoroutine(WaitForMark("prick"));

    // Pip's input goes off once the animation has started, and the completion callback turns it
    // back on.
    Pip.Instance.isActive = false;

    Ass.Disable(true, false, false);

    SoundManager.Instance.PlaySoundWithDelay("swish1", 0.33f);
    SoundManager.Instance.PlaySoundWithDelay("vargan_fast2", 0.78f);
    SoundManager.Instance.PlaySoundWithDelay("pig-scream", 0.9f);
    SoundManager.Instance.PlaySoundWithDelay("neck-crack", 1.44f);
    SoundManager.Instance.PlaySoundWithDelay("kick", 1.45f);
    SoundManager.Instance.PlaySoundWithDelay("swish4", 1.72f);
    
    SoundManager.Instance.PlaySoundWithDelay("fast_steps", 1.94f);

    SoundManager.Instance.PlaySoundWithDelay("water-pouring", 2f);
    SoundManager.Instance.PlaySoundWithDelay("falling_stones", 2.61f);
    SoundManager.Instance.PlaySoundWithDelay("falling-rock", 3.05f);
    
    Ass.ActivateObject("Support", false);

    // Resets Pip's spike count to 0.
    Pip.Instance.SpikesCount = 0;

    yield return StartCoroutine(WaitForAllMarks());

    yield return new WaitForSeconds(0.05f);

    Ass.Disable(true, true, true);

    // Added after WaitForAllMarks, so this mark does not hold the cutscene. It is only checked
    // below to decide whether the guru puzzle follows.
    AddMark("gurupuzzle");

    SceneEventsManager.Instance.SetState("AssPrick", true);

    HelpManager.Instance.HideHelp("ass", true, false);
    HelpManager.Instance.WaitForHelp("guru");

    Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_ASS_PRICK);

    yield return StartCoroutine(CommonCutsceneEnd());

    if (HasMark("gurupuzzle"))
    {
      GuruPuzzle.Play();
    }
  }
}
