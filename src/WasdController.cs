/*
 * Turns keyboard axis input into hero movement along the current floor. Each configured tap-zone
 * object is paired with its FloorArea when the game starts. A change in speed either stops the
 * hero or sends it to one end of the floor it stands on. A floor counts only if its zone object is
 * active and its Clamp range contains the hero's x.
 */
using UnityEngine;

public class WasdController : MonoBehaviour
{
    public GameObject[] FloorTapZones;

    private FloorTapZone[] TapZones;
    /// <summary>
    /// Last speed received; Move acts only when the incoming value differs from it.
    /// </summary>
    private float _currentSpeed;
    private FloorArea _currentFloor;
    private Vector2 _range;

    private void Start()
    {
        TapZones = new FloorTapZone[FloorTapZones.Length];
        for (int i = 0; i < FloorTapZones.Length; i++)
        {
            TapZones[i] = new FloorTapZone {
                Obj = FloorTapZones[i],
                Floor = FloorTapZones[i].GetComponent<FloorArea>()
            };
        }
    }

    private void OnEnable()
    {
        InputController.OnWASD += Move;
    }

    private void OnDisable()
    {
        InputController.OnWASD -= Move;
    }

    private void Move(float speed)
    {
        // Key input is ignored while the hero is inactive or the game is not in Game mode.
        if (!Pip.Instance.isActive || Globals.Instance.GameMode != Globals.GameModes.Game)
            return;

        // _currentSpeed is updated even when no floor is found, so a repeated identical speed does
        // nothing until the value changes.
        if (_currentSpeed != speed)
        {
            _currentSpeed = speed;
            if (_currentSpeed == 0)
            {
                // Zero speed stops the hero where it stands and frees the camera.
                Pip.Instance.StopPip(Pip.Instance.transform.position.x);
                FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
            }
            else if (isCanMove(ref _range))
            {
                FollowingCamera.Instance.CameraAct = CameraAction.Following;
                // A positive speed heads for the floor's right bound (Clamp.y) and a negative one
                // for its left bound (Clamp.x). For example, with Clamp (-5, 10) and speed 1 the
                // hero walks to x = 10.
                if (_currentSpeed > 0)
                {
                    Pip.Instance.MoveToPoint(_range.y);
                    Pip.Instance.ExecuteCommands();
                }
                else if (_currentSpeed < 0)
                {
                    Pip.Instance.MoveToPoint(_range.x);
                    Pip.Instance.ExecuteCommands();
                }
            }
        }
    }

    private bool isCanMove(ref Vector2 range)
    {
        FloorArea floor = GetCurrentFloor(Pip.Instance.transform.position.x);
        _currentFloor = floor;
        // The range is zeroed before the lookup, so callers see (0, 0) whenever no floor matches.
        range = Vector2.zero;
        if (floor == null)
            return false;
        range = floor.Clamp;
        return true;
    }

    private FloorArea GetCurrentFloor(float x)
    {
        // Zones are checked in array order and the first active zone containing x wins where
        // floors overlap.
        for (int i = 0; i < TapZones.Length; i++)
        {
            if (TapZones[i].Obj.activeSelf)
            {
                // Bounds are inclusive: a hero standing exactly on a floor edge still matches
                // that floor.
                if (x >= TapZones[i].Floor.Clamp.x && x <= TapZones[i].Floor.Clamp.y)
                {
                    return TapZones[i].Floor;
                }
            }
        }
        return null;
    }

    public struct FloorTapZone
    {
        public GameObject Obj;
        public FloorArea Floor;
    }
}
