/*
 * Plays the eye leaving the rope and swirling back, then places Pip, re-enables the floor, resets
 * the puzzle rock, and reports that the rocks puzzle is finished. If ActivateTubes was called and
 * "RockPuzzlePart3" is set, the tube activation runs first. An OnComplete callback, when one is
 * set, runs once at the end.
 */
using UnityEngine;
using System.Collections;

public class CS_LeaveEye : CutsceneBase
{
  [Header("Local elements")]
  public MultiObjectAnimation EyeOnTheRope;
  public ClickBubble PullClickBubble;
  public ClickBubble LeaveClickBubble;
  public PuzzleRockController PuzzleRock;

  /// <summary>
  /// Set by ActivateTubes and used up by the next Play that runs the tube activation.
  /// </summary>
  private bool _activateTubes = false;

  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    LeaveClickBubble.Enabled = false;

    // Both the saved state and the flag must be true. The flag is cleared first so the tube
    // activation runs only once.
    if (SceneEventsManager.Instance.GetState("RockPuzzlePart3") && _activateTubes)
    {
      _activateTubes = false;
      yield return StartCoroutine(PuzzleRock.TubesActivationCutscene());
    }

    HelpManager.Instance.HideHelp("rocks", true, true);

    yield return StartCoroutine(
      CommonCutsceneBegin(-0.5f, -1.6f, DG.Tweening.Ease.InOutQuad, 1.91f, 1f));

    EyeOnTheRope.Play("Leave");

    SoundManager.Instance.PlaySoundWithDelay("pip_openmouth", 0.3f);

    // Each eye animation is awaited before the next step, so Pip is placed only after "Leave"
    // ends.
    yield return StartCoroutine(EyeOnTheRope.WaitForAnimationCompleted());

    Pip.Instance.PlacePip(-2.28f, -3.5f, Directions.RIGHT);
    Pip.Instance.isActive = true;

    EyeOnTheRope.ActivateAnimation("Leave", false);
    EyeOnTheRope.Play("Swirlback");

    yield return StartCoroutine(EyeOnTheRope.WaitForAnimationCompleted());
    
    PuzzleRock.Deactivate();

    Globals.Instance.isFloorDisabled = false;
    CursorManager.Instance.IgnoreFloor = false;

    // Recenters the camera on (-0.5, -1.1) at the current zoom over 1 second, without waiting for
    // it to finish.
    StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-0.5f, -1.1f, -500),
      FollowingCamera.Instance.Zoom, 1f, DG.Tweening.Ease.InOutQuad));

    PuzzleRock.Activate();

    Pip.Instance.ClearPreCommands();

    Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_FINISH_ROCKS_PUZZLE);

    yield return StartCoroutine(CommonCutsceneEnd());

    // The callback is cleared after it runs, so a later Play does not call an old callback again.
    if (OnComplete != null)
    {
      OnComplete();
      OnComplete = null;
    }
  }

  public void ActivateTubes()
  {
    _activateTubes = true;
  }
}
