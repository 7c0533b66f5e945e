/*
 * Polls Pip's x once a second in Game mode and feeds it to three write-only properties. Each
 * setter acts only when its value changes, so the work happens when Pip crosses a boundary. Below
 * x -12.5, Pip's rigidbody becomes heavy and damped. Between -25 and -15, the camera pans once to
 * (-21, 3). Past 111, the footstep sounds change. InElevatorRange follows the same change-only
 * pattern and swaps the camera, borders and mobile UI between elevator and walking setups.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SO_loc5_PipGroundCtrl : MonoBehaviour
{
    public Rigidbody2D PipRig;

    public Transform PipT;

    public ElevatorDisks Elevator;

    public Transform BorderRight;

    public Transform BorderLeft;

    public GameObject ButtonBlock;

    public MultiObjectAnimation MobileUI;
    public MultiObjectAnimation Nosorog;

    public GameObject ElevatorFloor;

    //Cave

    [Header("Cave Elements")]
    public tk2dSprite[] CaveMain;
    public GameObject CaveFloor;
    public GameObject LifterLight;
    public GameObject LifterCtrl;
    public ParticleSystem[] SnowParticles;
    public tk2dSprite[] SpritesToBlack;
    public Transform BorderLeftTough;
    public tk2dSprite BlackCover;
    public GameObject SnowHolder;
    public PipStepSfx StepSfx;
    public CircleArea FireGameMusicArea;

    public GameObject[] HideObjects;

    public CircleArea AquaSfx;

    public bool InHillRange
    {
        set
        {
            if (_inHillRange != value)
            {
                _inHillRange = value;
                if (_inHillRange)
                {
                    // Mass 1000 and drag 5 inside the range, 10 and 1 outside.
                    PipRig.mass = 1000f;
                    PipRig.drag = 5f;
                    PipRig.angularDrag = 1f;
                }
                else
                {
                    PipRig.mass = 10f;
                    PipRig.drag = 1f;
                    PipRig.angularDrag = 1f;
                }

                
            }
        }
    }

    bool PipNearCave
    {
        set
        {
            if (_pipNearCave != value)
            {
                _pipNearCave = value;

                if (_pipNearCave)
                {
                    // Entering switches to the four "step" sounds only when "cave" is set. The
                    // flag still turns true, so without that state nothing changes until Pip drops
                    // below 111 and crosses back.
                    if (SceneEventsManager.Instance.GetState("cave"))
                    {
                        StepSfx.SfxName = "step";
                        StepSfx.SfxCount = 4;
                    }
                }
                else
                {
                    // The field starts false, so a scene that begins with Pip below 111 keeps
                    // StepSfx's own settings until the first crossing.
                    StepSfx.SfxName = "snow_walk";
                    StepSfx.SfxCount = 6;
                }
            }

        }

    }

    bool PipClimbing
    {
        set
        {
            if (_pipClimbing != value)
            {
                _pipClimbing = value;
                if (_pipClimbing)
                {
                    // _climbFocus limits the pan to one per entry into the band, and leaving
                    // clears it.
                    if (!_climbFocus)
                    {
                        _climbFocus = true;
                        FollowingCamera.Instance.MoveTo(-21f, 3f, FollowingCamera.Instance.Zoom, 2f, Ease.InOutQuad);
                    }
                }
                else
                {
                    _climbFocus = false;
                }
            }
        }
    }

    bool _pipClimbing;
    bool _pipNearCave;

    Tweener _caveEnterTween;

    bool _inHillRange;
    public bool InElevatorRange
    {
        set
        {
            if (_inElevatorRange != value)
            {
                _inElevatorRange = value;
                if (value)
                {
                    // Borders narrow to 0..16, zoom goes to 1.5, and the UI fades in from alpha 0
                    // over 1 s.
                    Elevator.Enabled = true;
                    Helpers.MoveToX(BorderRight, 16f);
                    Helpers.MoveToX(BorderLeft, 0f);
                    ElevatorFloor.SetActive(false);
                    FollowingCamera.Instance.Zoom = 1.5f;
                    FollowingCamera.Instance.DragDropEnabled = false;
                    ButtonBlock.SetActive(false);
                    MobileUI.ActivateObject("collider");
                    Helpers.DoFade(Helpers.SetColor(MobileUI.ActivateSprite("ui", true), new Color(1f, 1f, 1f, 0f)), 1f, 1f);
                }
                else
                {
                    // Restores the -37.28..149.6 borders, zoom 1 and drag-drop, and fades the UI
                    // out over 1 s.
                    ElevatorFloor.SetActive(true);
                    Elevator.Enabled = false;
                    Helpers.MoveToX(BorderRight, 149.6f);
                    Helpers.MoveToX(BorderLeft, -37.28f);
                    FollowingCamera.Instance.Zoom = 1f;
                    FollowingCamera.Instance.DragDropEnabled = true;
                    ButtonBlock.SetActive(true);
                    MobileUI.ActivateObject("collider", false);
                    Helpers.DoFade(MobileUI.GetSprite("ui"), 0f, 1f, null, true);
                }
            }
        }
    }
    bool _inElevatorRange;
    bool _climbFocus;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        // The firegame loop starts only if Nosorog is already on "final" when loading ends.
        if (Nosorog.CurrentAnimation != null && Nosorog.CurrentAnimation.name == "final")
        {
            SoundManager.Instance.PlaySound2D("firegame", "5loc_sham_play", FireGameMusicArea, FollowingCamera.Instance.transform, true, true, 0f, 1f);
        }
        yield return new WaitForSeconds(3f);

        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (Globals.Instance.GameMode != Globals.GameModes.Game)
            {
                // Outside Game mode, the properties keep their last values.
                continue;
            }


            // Example: at x -20 Pip is in both the hill and climb ranges; at -13 only the hill
            // range; at -30 the hill range but not the climb band.
            InHillRange = PipT.position.x < -12.5f;
            PipClimbing = PipT.position.x < -15f && PipT.position.x > -25f;
            PipNearCave = PipT.position.x > 111f;
        }
    }
}
