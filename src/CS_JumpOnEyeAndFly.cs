/*
 * Runs the cutscene in which Pip rides a flying eye taken from the incubator, and then one of
 * several outcomes plays out. GetEye must run before Play, because the coroutine uses _flyingEye
 * as soon as the first animation ends. GotoPortal and JumpOnRope only set flags, and the coroutine
 * polls those flags once per frame. The "TubesWork" scene state picks the route. When it is set,
 * the flight ends when Pip rises high enough or when the portal is requested. When it is not set,
 * the eye follows PathWithJump and then hovers, giving the player a short window to jump onto the
 * rope. Marks from CutsceneBase make the coroutine wait for tweens and animation callbacks.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_JumpOnEyeAndFly : CutsceneBase
{
  [Header("Local elements")]
  public MultiObjectAnimation EyeRidge;
  public MultiObjectAnimation Platform4;
  public MultiObjectAnimation Totem;
  public EyesIncubator Incubator;
  public ClickBubble QuestRope4ClickBubble;
  public ClickBubble JumpRope4ClickBubble;
  public ClickBubble BugForEatClickBubble;
  public Spline PathWithJump;
  public tk2dSpriteAnimator PortalAnimator;
  public Transform CameraBorderTop;
  public tk2dSpriteAnimator Timer;
  public PuzzleRockController PuzzleRock;

  public bool isDemo;

  /// <summary>
  /// Set by GotoPortal and read in the "TubesWork" loop. When it is true, control leaves the loop
  /// and the portal sequence runs.
  /// </summary>
  private bool _gotoPortal = false;
  /// <summary>
  /// Set by JumpOnRope during the hover window. It chooses between landing on the rope and falling,
  /// and is reset to false once the rope sequence finishes.
  /// </summary>
  private bool _jumpOnRope = false;

  /// <summary>
  /// Stays null until GetEye fills it from the incubator.
  /// </summary>
  private FlyingEyeController _flyingEye;

  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    yield return StartCoroutine(
      CommonCutsceneBegin(-3.5f, -3f, Ease.InOutQuad, 1.91f, 1.5f));

    // Raises the top camera border to 6.5 so the camera can follow the flight upward. Each ending
    // puts it back at 3.
    CameraBorderTop.position = new Vector3(0, 6.5f, 0);

    Pip.Instance.isActive = false;

    SoundManager.Instance.PlaySoundWithDelay("swish_fast", 0.25f);
    SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 0.7f);

    yield return EyeRidge.Play("JumpOnEye");

    // Makes Pip's body kinematic so physics does not pull it away while it is parented to the
    // moving eye. Both ground landings turn physics back on.
    Pip.Instance.GetComponent<Rigidbody2D>().isKinematic = true;

    Pip.Instance.transform.position = new Vector3(_flyingEye.transform.position.x,
                                                  _flyingEye.transform.position.y, 
                                                  Pip.Instance.transform.position.z);

    // Pip is first snapped to the eye's world x and y, keeping its own z. It is then parented to
    // the eye and given a fixed local offset of (-0.22, 1.57), so it rides on top of the eye.
    Pip.Instance.transform.parent = _flyingEye.transform;
    Pip.Instance.transform.localPosition = new Vector3(-0.22f, 1.57f, Pip.Instance.transform.localPosition.z);
    Pip.Instance.transform.position = new Vector3(Pip.Instance.transform.position.x,
                                                  Pip.Instance.transform.position.y,
                                                  Pip.Instance.transform.position.z);

    // A true value means the "TubesWork" state is set, and the eye keeps its current path. A false
    // value switches the eye to PathWithJump and leads to the hover-and-rope branch.
    var pathType = SceneEventsManager.Instance.GetState("TubesWork");

    if (!pathType)
      _flyingEye.Path = PathWithJump;

    // This flag is cleared only after Pip is attached to the eye.
    _flyingEye.WaitForPip = false;

    Pip.Instance.isActive = true;
    EyeRidge.Disable();

    FollowingCamera.Instance.CameraAct = CameraAction.Following;
    FollowingCamera.Instance.CamAnimator.enabled = false;

    // The game is in ActionScene mode while flying. Each outcome switches it back to Cutscene.
    Globals.Instance.GameMode = Globals.GameModes.ActionScene;

    AbilityManager.Instance.ShowHidenAbility(AbilityManager.Abilities.Astral);

    // On the jump path the zoom tweens to 1 over 1 second and the cutscene waits for it. On the
    // tubes path the camera is moved in cutscene mode instead, and that move is not awaited.
    if (!pathType)
    {
      yield return DOTween.To(
        getter:  () => FollowingCamera.Instance.ForceZoom,
        setter:  (x) => FollowingCamera.Instance.ForceZoom = x,
        endValue: 1f,
        duration: 1f).WaitForCompletion();
    }
    else
    {
      FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
      FollowingCamera.Instance.MoveTo(-3.5f, 1f, 2f, 5f, Ease.InOutQuad);
    }

    // Checks once per frame. The loop ends only through a break, either after an outcome has
    // finished or when the portal is requested.
    while (true)
    {
      yield return new WaitForEndOfFrame();

      if (pathType)
      {
        // A portal request leaves the loop without ending the cutscene, because the portal
        // sequence below handles the rest.
        if (_gotoPortal)
          break;

        // On the tubes route, Pip climbing above y 2.9 ends the flight. The eye is killed, and
        // "JumpDownTrue" drops Pip onto the ground at (-4.18, -3.66).
        if (Pip.Instance.transform.position.y > 2.9f)
        {
          _gotoPortal = false;

          Globals.Instance.GameMode = Globals.GameModes.Cutscene;

          StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-3, 0f, -500), 1.4f, 1f, Ease.InOutQuad));

          _flyingEye.Kill();

          Pip.Instance.isActive = false;

          yield return EyeRidge.Play("JumpDownTrue",
                                     () =>
                                     {
                                       Pip.Instance.transform.parent = Parallax.Instance.BlackHolder;
                                       Pip.Instance.PlacePip(-4.18f, -3.66f, Directions.RIGHT);
                                       Helpers.SetDepth(Pip.Instance.transform, 1.9f);
                                       Pip.Instance.isActive = true;
                                       EyeRidge.Disable();
                                       Pip.Instance.GetComponent<Rigidbody2D>().isKinematic = false;
                                     });

          CameraBorderTop.position = new Vector3(0, 3, 0);

          yield return StartCoroutine(CommonCutsceneEnd());
          break;
        }
      }
      else
      {
        // Once the eye passes x 3.5, the camera takes over in cutscene mode. The CameraAct check
        // stops this MoveTo from restarting every frame.
        if (_flyingEye.transform.position.x > 3.5f && FollowingCamera.Instance.CameraAct != CameraAction.CutScene)
        {
          FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
          StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(6.5f, 1.5f, -500), 1.8f, 2f, Ease.InOutQuad));
        }

        // The eye rising above y 1 stops the flight and opens the rope window.
        if (_flyingEye.transform.position.y > 1f)
        {
          _flyingEye.Stop();

          float wait = 4f;

          // Snaps the eye to the hover point (8, 1.42) in 0.1 seconds, then waits 0.15 seconds so
          // the snap has finished before the bobbing starts.
          _flyingEye.transform.DOLocalMove(new Vector3(8f, 1.42f, -12.7f), 0.1f);

          yield return new WaitForSeconds(0.15f);

          Timer.Play();
          // Bobs between y 1.22 and y 1.42, at 0.5 seconds each way, so each loop takes 1 second.
          // Twenty loops last 20 seconds, far longer than the 4-second window, and the sequence is
          // killed once the window closes.
          Sequence seq = DOTween.Sequence();
          seq.SetLoops(20);
          
          seq.Append(_flyingEye.transform.DOLocalMove(new Vector3(8f, 1.22f, -12.7f), 0.5f).SetEase(Ease.InOutQuad));
          seq.Append(_flyingEye.transform.DOLocalMove(new Vector3(8f, 1.42f, -12.7f), 0.5f).SetEase(Ease.InOutQuad));
          seq.Play();

          // Counts down by frame time, so the window is about 4 seconds. The flag is checked after
          // each yield, so a jump request ends the wait on the next frame.
          while (wait > 0)
          {
            wait -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
            if (_jumpOnRope)
              break;
          }

          // The "jump" mark holds the coroutine until the eye has slid back to the hover point.
          // This means both branches start from the same known position.
          AddMark("jump");
          seq.Kill();

          _flyingEye.transform.DOLocalMove(new Vector3(8f, 1.42f, -12.7f), 0.5f)
                              .OnComplete(() => RemoveMark("jump"));

          yield return StartCoroutine(WaitForMark("jump"));

          Globals.Instance.GameMode = Globals.GameModes.Cutscene;
          AstralController.Instance.EnableAstral = false;

          yield return new WaitForSeconds(1f);

          // If Pip did not jump, the eye is killed here. If it did jump, the eye flies off and is
          // killed later, from inside the rope animation's start callback.
          if (!_jumpOnRope)
            _flyingEye.Kill();

          StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(7f, -1.5f, -500), 1.4f, 2f, Ease.InOutQuad));

          if (_jumpOnRope)
          {
            // After a rope landing only the bug bubble stays clickable, and both rope bubbles are
            // switched off.
            QuestRope4ClickBubble.Enabled = false;
            JumpRope4ClickBubble.Enabled = false;
            BugForEatClickBubble.Enabled = true;

            // "jump" is cleared when JumpOnRope completes and "bug" when Fruit completes.
            // WaitForAllMarks below waits for both of them.
            AddMark("jump");
            AddMark("bug");

            Platform4.PlayAdditional("JumpOnRope", () =>
            {
              RemoveMark("jump");

              Debug.Log("LOCAL= Jump on rope finish");

              // On completion Pip is re-parented to BlackHolder and placed at (6.48, -3.3) facing
              // left. Its queued commands are cleared so that input given during the animation
              // does not replay.
              Pip.Instance.transform.parent = Parallax.Instance.BlackHolder;
              Pip.Instance.PlacePip(6.48f, -3.3f, Directions.LEFT);
              Helpers.SetDepth(Pip.Instance.transform, 2.1f, true);

              Pip.Instance.ClearCommand();
              Pip.Instance.ClearPreCommands();
              Pip.Instance.isActive = true;

            }, onStart: () =>
            {
              Debug.Log("LOCAL= Jump on rope start");

              Platform4.ActivateSprite("RopeIdle", false);

              SoundManager.Instance.PlaySoundWithDelay("pip_aa", 0.6f);
              SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 0.6f);
              SoundManager.Instance.PlaySoundWithDelay("swish1", 1f);
              SoundManager.Instance.PlaySoundWithDelay("41631__datasoundsample__rubber", 1.3f);

              SoundManager.Instance.PlaySoundWithDelay("vargan_fast2", 3.1f);
              SoundManager.Instance.PlaySoundWithDelay("160740__cosmicembers__body-fall-2", 3.3f);
              SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 3.7f);

              Pip.Instance.isActive = false;

              // 1.5 seconds after the animation starts, the eye flies to (20, 6) over 2.5 seconds
              // and is killed when it arrives.
              Delay.Instance.InvokeWithDelay(() =>
              {
                _flyingEye.transform.DOMove(new Vector3(20, 6, _flyingEye.transform.position.z), 2.5f)
                                    .OnComplete(() => _flyingEye.Kill());
              }, 1.5f);

            });

            // Fruit starts 1.25 seconds after JumpOnRope was started, while that animation is
            // still playing, because PlayAdditional is not awaited.
            yield return new WaitForSeconds(1.25f);

            Platform4.PlayAdditional("Fruit", () =>
            {
              RemoveMark("bug");
            });

            yield return StartCoroutine(WaitForAllMarks());

            Totem.ActivateSprite("BugForEat");

            Platform4.ActivateSprite("RopeIdle2");
            Platform4.ActivateAdditional("Fruit", false);

            // Records the rope as used, activates the puzzle rock, and clears the flag so a later
            // run starts without a jump.
            SceneEventsManager.Instance.SetState("Rope4Used", true);

            PuzzleRock.Activate();

            _jumpOnRope = false;
          }
          else
          {
            // If Pip missed the rope, "JumpDownFalse" drops it to (7.764, -3.284) facing right.
            yield return EyeRidge.Play("JumpDownFalse",
                () =>
                {
                  Pip.Instance.transform.parent = Parallax.Instance.BlackHolder;
                  Pip.Instance.PlacePip(7.764f, -3.284f, Directions.RIGHT);
                  Helpers.SetDepth(Pip.Instance.transform, 1.9f);
                  Pip.Instance.isActive = true;
                });
          }

          // Cleanup shared by both branches: depth, input, the rope animation, physics, and the
          // camera border.
          Helpers.SetDepth(Pip.Instance.transform, 1.9f);
          Pip.Instance.isActive = true;

          Platform4.ActivateAdditional("JumpOnRope", false);

          EyeRidge.Disable();

          Pip.Instance.isActive = true;
          Pip.Instance.GetComponent<Rigidbody2D>().isKinematic = false;

          CameraBorderTop.position = new Vector3(0, 3, 0);

          yield return StartCoroutine(CommonCutsceneEnd());
          break;
        }
      }
    }

    // Portal sequence. The eye ridge animation carries Pip into the portal, then the camera
    // recenters, and the cutscene either ends the demo or loads the next location.
    if (_gotoPortal)
    {
      Globals.Instance.GameMode = Globals.GameModes.Cutscene;

      HelpManager.Instance.DisableHelp("fly");

      Pip.Instance.transform.SetParent(Parallax.Instance.BlackHolder);

      // The astral ability is enabled only during the portal approach, and it is turned off again
      // after the 1.25-second wait.
      AstralController.Instance.DisableInCutscene = false;
      AstralController.Instance.EnableAstral = true;

      yield return Pip.Instance.transform.DOLocalMove(
        new Vector3(-4.1f, 2f, Pip.Instance.transform.position.z), 0.35f).SetEase(Ease.InQuad).WaitForCompletion();
      Pip.Instance.isActive = false;


      SoundManager.Instance.PlaySoundWithDelay("portal_begin", 0.15f);
      SoundManager.Instance.PlaySoundWithDelay("portal", 0.7f);

      yield return EyeRidge.Play("PipToPortal");

      PortalAnimator.Play();

      EyeRidge.Disable();

      yield return new WaitForSeconds(1.25f);

      AstralController.Instance.EnableAstral = false;
      FollowingCamera.Instance.CameraAct = CameraAction.CutScene;

      yield return FollowingCamera.Instance.MoveTo(0, 0, 1, 1, Ease.InOutQuad).WaitForCompletion();

      PortalAnimator.gameObject.SetActive(false);

      Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_THROUGH_PORTAL);

      // In a demo build, "Continued" plays and the fade sprite darkens to 75% black over 1.5
      // seconds. The game then waits for any key and quits. Otherwise the screen fades out over
      // 1.5 seconds and "location3" loads in the fade callback.
      if (isDemo)
      {
        EyeRidge.PlayAdditional("Continued");
        tk2dSprite fade = EyeRidge.GetSprite("Fade");

        fade.gameObject.SetActive(true);
        DOTween.To(() => fade.color,
                   (x) => fade.color = x,
                   new Color(0f, 0f, 0f, 0.75f), 1.5f);

        // Checked once per frame, so the quit happens on the first frame after a key press.
        while (!Input.anyKeyDown)
          yield return new WaitForEndOfFrame();

        Application.Quit();
      }
      else
      {
        UIManagerNew.Instance.MakeFade(true, 1.5f, () =>
                                                   {
                                                     Globals.Instance.LoadScene("location3");
                                                   });
      }
    }

    CameraBorderTop.position = new Vector3(0, 3, 0);
    yield return StartCoroutine(CommonCutsceneEnd());
  }

  /// <summary>
  /// Must be called before Play. It stores the eye that the cutscene rides and controls.
  /// </summary>
  public void GetEye()
  {
    _flyingEye = Incubator.GetEye();
  }

  public void GotoPortal()
  {
    _gotoPortal = true;
  }

  public void JumpOnRope()
  {
    _jumpOnRope = true;
  }
}
