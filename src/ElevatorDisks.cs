/*
 * Turns a big and a small disk by drag gestures or arrow/WASD keys, snaps them to 60-degree steps,
 * then asks the IDisks component to evaluate the arrangement. Depending on the resulting state it
 * plays a light-on cutscene or raises the start button with a radio choice. The first drag frame
 * cancels any lit state and hides the button. _cheking stays set while an evaluation or its
 * follow-up animation is pending, and blocks dragging until cleared. A coroutine polled every
 * quarter second fades the on-screen disk overlay in or out with game mode and astral
 * availability.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;

public class ElevatorDisks : MonoBehaviour
{
    /// <summary>
    /// Pivot for drag angles; Rotate projects its world position to screen space and compares it
    /// with the finger position.
    /// </summary>
    public Transform Centre;
    public GameObject BigDisk;
    public GameObject SmallDisk;

    public Transform BigDiskSpriteAstral;
    public Transform BigDiskSpritePhys;

    public Transform SmallDiskSpriteAstral;
    public Transform SmallDiskSpritePhys;

    /// <summary>
    /// Angle offsets, in degrees, added to the snapped angles of the big and small disk sprites;
    /// SetRotationDisk copies the chosen one into _diskShift.
    /// </summary>
    public float BigDiskShift;
    public float SmallDiskShift;

    /// <summary>
    /// Holds the start-button animations btnstartapp and btnstartdis; the active state of
    /// btnstartapp also tells other methods whether the button is shown.
    /// </summary>
    public MultiObjectAnimation Elevator;

    /// <summary>
    /// On-screen disk overlay: the sprites ui_big and ui_small, plus a collider object whose active
    /// state MobileUIctrl uses as its shown/hidden flag.
    /// </summary>
    public MultiObjectAnimation MobileUI;

    /// <summary>
    /// Objects carrying an ICutscene component: Check plays the On ones when a state is reached,
    /// and Rotate plays the Off ones when a drag leaves that state.
    /// </summary>
    public GameObject PartyOn;
    public GameObject PartyOff;
    public GameObject TechOn;
    public GameObject TechOff;
    public GameObject TreeOn;
    public GameObject TreeOff;
    public GameObject SnowOn;
    public GameObject SnowOff;

    /// <summary>
    /// Radio choices shown with the start button; the Fun methods select ca_flash or ca_water, and
    /// HideButton deactivates all of them.
    /// </summary>
    public RadioObjects Button;

    /// <summary>
    /// Drags that start on this object, and left/right keys, turn the small disk; anything else
    /// turns the big disk.
    /// </summary>
    public GameObject MobileCollider;

    public enum ElevatorStates
    {
        None,
        Party,
        Tech,
        Tree,
        Snow,
        Fish,
        Blitz
    }

    public MultiObjectAnimation Eye1;

    public GameObject DisksInterfaceHandler;

    /// <summary>
    /// Records which lit state last had its on-cutscene played, so a repeated Check does not replay
    /// it and CancelElevatorPrep knows which off-cutscene to run.
    /// </summary>
    private ElevatorStates ElevatorState = ElevatorStates.None;

    /// <summary>
    /// True from the first Rotate frame of a drag until a snap; while it is false, the next Rotate
    /// frame captures the finger offset and cancels lit states.
    /// </summary>
    private bool _rotate = false;

    /// <summary>
    /// Set by Check and cleared when the evaluation and any follow-up animation finish; Rotate
    /// ignores drags while it is set.
    /// </summary>
    private bool _cheking = false;

    /// <summary>
    /// Sprite angle minus finger angle, plus shift, captured at drag start and added to each later
    /// finger angle, so the disk keeps its offset to the finger instead of jumping to it.
    /// </summary>
    private float _initAngle;
    private Transform _rotDisk;

    /// <summary>
    /// Set while an off-cutscene plays, so a second cancel cannot start another one.
    /// </summary>
    private bool _lightOffProcess = false;

    private bool _isBigDisk = false;

    private Transform _rotSprite;

    private float _diskShift;

    private IDisks _disks;

    private Tweener _diskTween;
    /// <summary>
    /// One disk step in degrees; snapping rounds to multiples of it, and keys move by exactly one
    /// step.
    /// </summary>
    private float _diskStep = 60f;

    /// <summary>
    /// Overlay alpha at rest and while a disk is selected.
    /// </summary>
    private float _defaultAlpha = 0.35f;
    private float _selectAlpha = 0.65f;


    /// <summary>
    /// Setting it to true when it was false starts the MobileUIctrl loop; setting it to false lets
    /// that loop exit at its next check.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            if (_enabled != value)
            {
                _enabled = value;
                if (_enabled)
                {
                    StartCoroutine(MobileUIctrl());
                }
            }
        }
    }
    private bool _enabled = false;


    private Tweener _mobileUIBigTween;
    private Tweener _mobileUISmallTween;
    private Transform _mobileUIBig;
    private Transform _mobileUISmall;

    /// <summary>
    /// Resolves _disks and the overlay transforms only after Globals.Instance.WaitForLoad
    /// completes.
    /// </summary>
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        if (DisksInterfaceHandler != null)
        {
            _disks = DisksInterfaceHandler.GetComponent<IDisks>();
        }

        _disks.SetDisksState(7); //world state free-moon
        Elevator.ActivateAdditional("btnstartapp", false);
        Elevator.ActivateAdditional("btnstartdis", false);
        _mobileUIBig = MobileUI.GetSprite("ui_big").transform;
        _mobileUISmall = MobileUI.GetSprite("ui_small").transform;
        // Starting with the inside state already set enables the overlay directly, bypassing the
        // Enabled setter, and starts its polling loop.
        if (SceneEventsManager.Instance.GetState("inside"))
        {
            _enabled = true;
            StartCoroutine(MobileUIctrl());
        }

        // Key handlers are attached only when WASD control is on; OnDisable detaches them under
        // the same condition.
        if (Globals.Instance.wasdContol)
        {
            InputController.OnArrowUp += ArrowUp;
            InputController.OnArrowDown += ArrowDown;
            InputController.OnWASD += ArrowRightLeft;
        }
    }
    /// <summary>
    /// The drag handler follows enable and disable, unlike the key handlers, which Start attaches
    /// once.
    /// </summary>
    void OnEnable()
    {
        InputController.OnDragGesture += Drag;
    }
    void OnDisable()
    {
        InputController.OnDragGesture -= Drag;

        if (Globals.Instance.wasdContol)
        {
            InputController.OnArrowUp -= ArrowUp;
            InputController.OnArrowDown -= ArrowDown;
            InputController.OnWASD -= ArrowRightLeft;
        }
    }

    /// <summary>
    /// Up and down turn the big disk one step forward or back, and only while enabled with astral
    /// interaction allowed.
    /// </summary>
    void ArrowUp()
    {
        if (_enabled && AstralController.Instance.EnableAstral)
        {
            SetRotationDisk(BigDisk);
            SnapAdd(_diskStep);
        }
    }
    void ArrowDown()
    {
        if (_enabled && AstralController.Instance.EnableAstral)
        {
            SetRotationDisk(BigDisk);
            SnapAdd(-_diskStep);
        }
    }
    /// <summary>
    /// Left/right turn the small disk against the sign of value: a positive value turns by -60
    /// degrees, and zero is ignored.
    /// </summary>
    void ArrowRightLeft(float value)
    {
        if (_enabled && AstralController.Instance.EnableAstral)
        {
            if (value != 0)
            {
                SetRotationDisk(MobileCollider);
                SnapAdd(-_diskStep * Mathf.Sign(value));
            }
        }
    }
    public void Drag(DragGesture gesture)
    {
        if (!Enabled)
            return;
         // Drags count only in Game mode and while astral interaction is allowed;
         // PrepareElevator and the Fun methods turn that off during cutscenes.
         if(Globals.Instance.GameMode!= Globals.GameModes.Game)
            return;
        if (!AstralController.Instance.EnableAstral)
            return;
        // Started picks the disk from what the drag began on, InProgress follows the finger, and
        // Ended snaps to the nearest step.
        switch (gesture.State)
        {
            case GestureRecognitionState.Started:
                SetRotationDisk(gesture.StartSelection);
                break;
            case GestureRecognitionState.InProgress:
                Rotate(gesture);
                break;
            case GestureRecognitionState.Ended:
                Snap();
                break;

        }
    }
    /// <summary>
    /// Follows the finger around Centre; nothing moves until a disk has been chosen, nor while an
    /// evaluation is pending.
    /// </summary>
    void Rotate(DragGesture g)
    {
        if (_rotDisk == null || _cheking)
            return;

        Vector3 v3 = Camera.main.WorldToScreenPoint(new Vector3(Centre.position.x, Centre.position.y, 0f));

        Vector2 dir = v3 - new Vector3(g.Position.x, g.Position.y, 0f);

        // Gives the finger's polar angle around the centre, counter-clockwise from screen right,
        // in [0, 360). A finger right of centre gives dir=(-d,0), Atan2 -90, then -(-90)-90=0. A
        // finger above gives dir=(0,-d), Atan2 180, then -270, which wraps to 90.
        var angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
        angle = -angle - 90;

        if (angle < 0)
        {
            angle = 360 - Mathf.Abs(angle);
        }

        float angleMobile = 0f;
        // On the first frame of a drag, capture the finger offset, cancel whichever lit state the
        // disks are in, disconnect them and hide the start button, all before anything turns.
        if (!_rotate)
        {
            _rotate = true;
            // Example with zero shift: a sprite at 120 and a finger at 30 give 90; when the finger
            // later reaches 50, the sprite goes to 50+90=140, a 20-degree turn matching the
            // finger.
            _initAngle = _rotSprite.transform.localRotation.eulerAngles.z - angle + _diskShift;

            if (_isBigDisk)
                angleMobile = _mobileUIBig.rotation.eulerAngles.z - angle;
            else
                angleMobile = _mobileUISmall.rotation.eulerAngles.z - angle;

            // Each cancel plays its off-cutscene only if that state is the one recorded in
            // ElevatorState.
            if (_disks.State == (int)IDisks.DisksStates.Tech)
            {
                CancelElevatorPrep(ElevatorStates.Tech, TechOff);
            }
            if (_disks.State == (int)IDisks.DisksStates.Party)
            {
                CancelElevatorPrep(ElevatorStates.Party, PartyOff);
            }
            if (_disks.State == (int)IDisks.DisksStates.Snow)
            {
                CancelElevatorPrep(ElevatorStates.Snow, SnowOff);
            }
            if (_disks.State == (int)IDisks.DisksStates.Tree)
            {
                CancelElevatorPrep(ElevatorStates.Tree, TreeOff);
            }
            _disks.Disconnect();

            HideButton();
        }

        if (_isBigDisk)
            _mobileUIBig.rotation = Quaternion.Euler(new Vector3(0, 0, angle + angleMobile));
        else
            _mobileUISmall.rotation = Quaternion.Euler(new Vector3(0, 0, angle + angleMobile));

        // _diskShift was added into _initAngle, so subtracting it here leaves the sprite at its
        // drag-start angle plus the finger's turn.
        angle += _initAngle - _diskShift;
        _rotSprite.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // Both pairs are copied because the sprite being turned may belong to either disk.
        SmallDiskSpritePhys.localRotation = SmallDiskSpriteAstral.localRotation;
        BigDiskSpritePhys.localRotation = BigDiskSpriteAstral.localRotation;
    }

    /// <summary>
    /// Moves the selected disk one step from its nearest snapped position, then runs the same
    /// evaluation and idle follow-up as Snap.
    /// </summary>
    void SnapAdd(float addAngle)
    {
        if (_rotDisk == null)
            return;

        // Rounds to the nearest multiple of 60: 125 gives 2.08, rounded to 2, so 120 plus shift,
        // and with addAngle 60 the target becomes 180 plus shift. Math.Round on a double rounds
        // halves to even, so 150 gives 2.5, then 2, then 120.
        var angle = (float)Math.Round(_rotSprite.transform.localRotation.eulerAngles.z / _diskStep);
        angle = angle * _diskStep;

        angle += _diskShift;

        if (_diskTween != null)
        {
            // Killing the running tween stops two rotations from fighting when keys are pressed
            // faster than a step completes.
            _diskTween.Kill();
        }
        // Turns at 150 degrees per second along the shorter way, copies astral rotations to the
        // physical sprites on each update, and evaluates the disks once the rotation ends.
        _diskTween = _rotSprite
                .DOLocalRotate(new Vector3(0f, 0f, angle + addAngle), 150f, RotateMode.Fast)
                .SetEase(Ease.Linear)
                .SetSpeedBased(true)
                .OnUpdate(() =>
                {
                    SmallDiskSpritePhys.localRotation = SmallDiskSpriteAstral.localRotation;
                    BigDiskSpritePhys.localRotation = BigDiskSpriteAstral.localRotation;
                })
                .OnComplete(() =>
                {
                    Check();
                });


        //idle the eye
        Delay.Instance.InvokeWithDelay(() =>
        {
            // Two seconds later, the eye plays up and then idle at 24 fps, but only if no drag has
            // begun, the start button is hidden, the eye has no active animation and the disks
            // rest in the Moon state.
            if (!_rotate
                    && !Elevator.GetAdditional("btnstartapp").gameObject.activeSelf
                    && Eye1.GetActiveAnimation() == null
                    && _disks.State == (int)IDisks.DisksStates.Moon)
            {
                Debug.Log("LOCAL= Disks state::" + _disks.State);
                Debug.Break();
                Eye1.Play("up", () =>
                 {
                     Eye1.Play("idle");
                     Eye1.SetAnimFps(24);
                 });
            }

        }, 2f);
        // Clears the drag flag so the next drag captures a fresh finger offset; the overlay
        // sprites then fade back to the rest alpha.
        _rotate = false;
        if (_mobileUIBigTween != null)
            _mobileUIBigTween.Kill();
        if (_mobileUISmallTween != null)
            _mobileUISmallTween.Kill();

        _mobileUIBigTween = MobileUI.ActivateSprite("ui_big", true).DoFade(_defaultAlpha, .1f);
        _mobileUISmallTween = MobileUI.ActivateSprite("ui_small", true).DoFade(_defaultAlpha, .1f);

    }

    /// <summary>
    /// Works like SnapAdd without the extra step: the dragged disk settles on the nearest multiple
    /// of 60 plus its shift, so z = 200 gives 3.33, rounded to 3, which is 180.
    /// </summary>
    void Snap()
    {
        if (_rotDisk == null)
            return;
        var angle = (float)Math.Round(_rotSprite.transform.localRotation.eulerAngles.z / _diskStep);
        angle = angle * _diskStep;

        angle += _diskShift;

        if (_diskTween != null)
        {
            _diskTween.Kill();
        }
        _diskTween = _rotSprite
                .DOLocalRotate(new Vector3(0f, 0f, angle), 150f, RotateMode.Fast)
                .SetEase(Ease.Linear)
                .SetSpeedBased(true)
                .OnUpdate(() =>
                {
                    SmallDiskSpritePhys.localRotation = SmallDiskSpriteAstral.localRotation;
                    BigDiskSpritePhys.localRotation = BigDiskSpriteAstral.localRotation;
                })
                .OnComplete(() =>
                {
                    Check();
                });
        //idle the eye
        Delay.Instance.InvokeWithDelay(() =>
        {
            if (!_rotate
                    && !Elevator.GetAdditional("btnstartapp").gameObject.activeSelf
                    && Eye1.GetActiveAnimation() == null
                    && _disks.State == (int)IDisks.DisksStates.Moon)
            {
                Debug.Log("LOCAL= Disks state::" + _disks.State);
                Debug.Break();
                Eye1.Play("up", () =>
                {
                    Eye1.Play("idle");
                    Eye1.SetAnimFps(24);
                });
            }

        }, 2f);
        _rotate = false;
        if (_mobileUIBigTween != null)
            _mobileUIBigTween.Kill();
        if (_mobileUISmallTween != null)
            _mobileUISmallTween.Kill();

        _mobileUIBigTween = MobileUI.ActivateSprite("ui_big", true).DoFade(_defaultAlpha, .1f);
        _mobileUISmallTween = MobileUI.ActivateSprite("ui_small", true).DoFade(_defaultAlpha, .1f);

    }

    /// <summary>
    /// Asks IDisks to evaluate the arrangement and dispatches on the resulting state. _cheking is
    /// set here; the Moon branch clears it at once, and the handled branches leave that to
    /// PrepareElevator, PrepareFun1 or PrepareFun2.
    /// </summary>
    void Check()
    {
        _rotate = false;
        _cheking = true;
        _disks.Check(() =>
        {
            if (_disks.State != (int)IDisks.DisksStates.Moon)
            {
                switch (_disks.State)
                {
                    case (int)IDisks.DisksStates.Neo:
                        PrepareFun1();
                        break;
                    case (int)IDisks.DisksStates.Tech:
                        PrepareElevator("tech", ElevatorStates.Tech, TechOn);
                        break;
                    case (int)IDisks.DisksStates.Party:
                        PrepareElevator("disco", ElevatorStates.Party, PartyOn);
                        break;

                    case (int)IDisks.DisksStates.Blitz:
                        PrepareFun2();
                        break;
                    case (int)IDisks.DisksStates.Snow:
                        PrepareElevator("snow", ElevatorStates.Snow, SnowOn);
                        break;
                    case (int)IDisks.DisksStates.Tree:
                        PrepareElevator("tree", ElevatorStates.Tree, TreeOn);
                        break;
                    default:
                        Debug.Log("Check disks::" + _disks.State);
                        break;
                }
            }
            else
            {
                _cheking = false;
            }
        });
    }

    /// <summary>
    /// Deactivates the radio choices. If the start button is up, it is hidden with a sound and the
    /// btnstartdis animation, and _cheking clears when that ends; otherwise _cheking clears at
    /// once.
    /// </summary>
    void HideButton()
    {
        Button.SetActiveAll(false);
        if (Elevator.GetAdditional("btnstartapp").gameObject.activeSelf)
        {
            Elevator.ActivateAdditional("btnstartapp", false);
            SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down", 1f);
            Elevator.PlayAdditional("btnstartdis", () =>
            {
                _cheking = false;
            }, true);
        }
        else
        {
            _cheking = false;
        }
    }

    /// <summary>
    /// Plays prepCutscene when the disks have the lamp named needLamp and that state is not already
    /// lit; astral input is turned off, and _cheking clears when the cutscene completes. Without
    /// the lamp, or when the state is already lit, only _cheking is cleared.
    /// </summary>
    void PrepareElevator(string needLamp, ElevatorStates prepState, GameObject prepCutscene)
    {
        if (_disks.HasLamp(needLamp))
        {
            if (ElevatorState != prepState)
            {
                AstralController.Instance.EnableAstral = false;
                ElevatorState = prepState;
                ICutscene onCutscene = prepCutscene.GetComponent<ICutscene>();
                onCutscene.OnComplete = () => { _cheking = false; };
                onCutscene.Play();
            }
            else
            {
                _cheking = false;
            }
        }
        else
        {
            Debug.Log("LOCAL= Try prepare elevator::" + prepState.ToString() + ", but dont have lamp::" + needLamp);
            _cheking = false;
        }
    }

    /// <summary>
    /// Plays the off-cutscene only when this state is the lit one and no other off-cutscene is
    /// running. ElevatorState returns to None when it completes, or at once if no cutscene is
    /// given.
    /// </summary>
    void CancelElevatorPrep(ElevatorStates prepState, GameObject cancelCutscene)
    {
        if (!_lightOffProcess && ElevatorState == prepState)
        {
            if (cancelCutscene != null)
            {
                _lightOffProcess = true;
                ICutscene offCutscene = cancelCutscene.GetComponent<ICutscene>();
                offCutscene.OnComplete = () => { ElevatorState = ElevatorStates.None; _lightOffProcess = false; };
                offCutscene.Play();
            }
            else
            {
                Debug.Log("LOCAL= try cancel elevator state::" + prepState.ToString() + ", but cancel cutscene is Null");
                ElevatorState = ElevatorStates.None;
            }
        }
    }

    /// <summary>
    /// With the fun1 lamp, hides the eye and then raises the start button with the ca_flash choice.
    /// An eye in its idle animation is sped up to 50 fps and hidden on its next trigger; otherwise
    /// it is hidden at once.
    /// </summary>
    void PrepareFun1()
    {
        if (_disks.HasLamp("fun1"))
        {
            AstralController.Instance.EnableAstral = false;
            // waitEye is a local captured by both lambdas, so when the trigger callback clears it,
            // the condition handed to InvokeWaitUntil sees the change.
            bool waitEye = Eye1.CurrentAnimation != null
                           && Eye1.CurrentAnimation.Playing;
            if ((Eye1.CurrentAnimation != null)
                    && Eye1.CurrentAnimation.name.Equals("idle"))
            {
                Eye1.SetAnimFps(50);
                Eye1.DoOnTrigger(() =>
                {
                    Eye1.Disable(true, true, true);
                    waitEye = false;
                }, true);
            }
            else
            {
                Eye1.Disable(true, true, true);
                waitEye = false;
            }
            Delay.Instance.InvokeWaitUntil(() =>
            {
                SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up", 1f);
                Elevator.PlayAdditional("btnstartapp");
                Button.SetActiveRadio("ca_flash", true);
                _cheking = false;
            }, () => { return waitEye; });
        }
        else
        {
            _cheking = false;
        }
    }

    /// <summary>
    /// Same flow as PrepareFun1, with the fish lamp and the ca_water choice.
    /// </summary>
    void PrepareFun2()
    {
        if (_disks.HasLamp("fish"))
        {
            AstralController.Instance.EnableAstral = false;
            bool waitEye = Eye1.CurrentAnimation != null
                           && Eye1.CurrentAnimation.Playing;
            if (Eye1.CurrentAnimation != null
                    && Eye1.CurrentAnimation.name.Equals("idle"))
            {
                Eye1.SetAnimFps(50);
                Eye1.DoOnTrigger(() =>
                {
                    Eye1.Disable(true, true, true);
                    waitEye = false;
                }, true);
            }
            else
            {
                Eye1.Disable(true, true, true);
                waitEye = false;
            }
            Delay.Instance.InvokeWaitUntil(() =>
            {
                Button.SetActiveRadio("ca_water", true);
                SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up", 1f);
                Elevator.PlayAdditional("btnstartapp");
                _cheking = false;
            }, () => { return waitEye; });
        }
        else
        {
            _cheking = false;
        }
    }

    /// <summary>
    /// Kills running fades first so a fade-out cannot overlap a fade-in. Showing resets both
    /// sprites to fully transparent white and fades them to the rest alpha over one second; hiding
    /// fades them to zero over one second. The collider switches along with them.
    /// </summary>
    private void ActivateMobileUI(bool activate)
    {
        if (_mobileUIBigTween != null)
            _mobileUIBigTween.Kill();
        if (_mobileUISmallTween != null)
            _mobileUISmallTween.Kill();

        if (activate)
        {

            MobileUI.ActivateObject("collider", true);
            _mobileUIBigTween = MobileUI.ActivateSprite("ui_big", true)
                .SetColor(new Color(1f, 1f, 1f, 0f))
                .DoFade(_defaultAlpha, 1f);
            _mobileUISmallTween = MobileUI.ActivateSprite("ui_small", true)
                .SetColor(new Color(1f, 1f, 1f, 0f))
                .DoFade(_defaultAlpha, 1f);
        }
        else
        {
            MobileUI.ActivateObject("collider", false);
            _mobileUIBigTween = MobileUI.GetSprite("ui_big")
                .DoFade(0f, 1f, null, true);

            _mobileUISmallTween = MobileUI.GetSprite("ui_small")
                .DoFade(0f, 1f, null, true);
        }
    }

    /// <summary>
    /// Every quarter second, hides the overlay when not in Game mode or when astral input is off,
    /// and shows it in Game mode with astral input on. Checking the collider's active state keeps a
    /// fade that has already started from being repeated.
    /// </summary>
    IEnumerator MobileUIctrl()
    {
        while (_enabled)
        {
            yield return new WaitForSeconds(.25f);
            if (Globals.Instance.GameMode != Globals.GameModes.Game || (!AstralController.Instance.EnableAstral))
            {
                if (MobileUI.GetObject("collider").activeSelf)
                {
                    ActivateMobileUI(false);
                }
            }

            if (Globals.Instance.GameMode == Globals.GameModes.Game && (!MobileUI.GetObject("collider").activeSelf) && (AstralController.Instance.EnableAstral))
            {
                ActivateMobileUI(true);
            }
        }
    }

    /// <summary>
    /// Selects the disk to turn: MobileCollider picks the small disk, and any other object, null
    /// included, picks the big one. The chosen overlay sprite fades to the select alpha.
    /// </summary>
    void SetRotationDisk(GameObject obj)
    {
        if (_mobileUIBigTween != null)
            _mobileUIBigTween.Kill();
        if (_mobileUISmallTween != null)
            _mobileUISmallTween.Kill();

        if ((obj != null) && obj.Equals(MobileCollider))
        {
            _rotDisk = SmallDisk.transform;
            _rotSprite = SmallDiskSpriteAstral;
            _diskShift = SmallDiskShift;
            _isBigDisk = false;
            _mobileUISmallTween = MobileUI.ActivateSprite("ui_small", true)
                .DoFade(_selectAlpha, .075f);

        }
        else
        {
            _rotDisk = BigDisk.transform;
            _rotSprite = BigDiskSpriteAstral;
            _diskShift = BigDiskShift;
            _isBigDisk = true;
            _mobileUIBigTween = MobileUI.ActivateSprite("ui_big", true)
                .DoFade(_selectAlpha, .075f);
        }
    }
}
