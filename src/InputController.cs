/*
 * Turns FingerGestures gesture callbacks and per-frame Unity input polling into static events that
 * other classes subscribe to, with one component reachable through the static Instance. Start
 * installs a global touch filter that blocks all touches while isHoverUI is set, and hooks the
 * pinch recognizer; OnDestroy unhooks it. The finger handlers forward events and set or clear the
 * shared Globals drag and pick objects. Update raycasts from the mouse each frame, caches the hit
 * for RaycastData and the hover and right-click listeners, then polls Escape, wheel, the
 * horizontal axis and the arrow keys.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Controller for handling all player's input
/// Can be manipulated with static events
/// Please not create any another listeners in your classes
/// Based on FingerGestures
/// </summary>
public class InputController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static InputController Instance;

    

    public bool DisableMouse;

    public Transform JoystickCursor;


    public delegate void TapAction(Gesture gesture);

    public static event TapAction OnTapAction;


    public delegate void DragAction(FingerDownEvent e);

    public static event DragAction OnDragAction;


    public delegate void MoveAction(FingerMotionEvent e);

    public static event MoveAction OnMoveAction;


    public delegate void DropAction(FingerUpEvent e);

    public static event DropAction OnDropAction;


    public delegate void DragGestureAction(DragGesture gesture);

    public static event DragGestureAction OnDragGesture;


    public delegate void PinchGestureAction(PinchGesture gesture);

    public static event PinchGestureAction OnPinchGesture;


    public delegate void HoverAction(ScreenRaycastData d);

    public static event HoverAction OnHoverAction;

    public delegate void DoubleTapAction(GameObject pickedObject, Vector2 tapPosition);

    public static event DoubleTapAction OnDoubleTapAction;

    public delegate void RmbAction(ScreenRaycastData raycastData);

    public static event RmbAction OnRmbAction;

    public static event Action OnEscape;

    public delegate void WheelSpinAction(float wheelSpeed);

    public static event WheelSpinAction OnWheel;

    public delegate void WASDevent(float move);

    public static event WASDevent OnWASD;

    public static event Action OnArrowUp;

    public static event Action OnArrowDown;

    public Vector2 RelativeMousePos
    {
        get { return _relativeMousePos; }
    }

    public float MouseExposition
    {
        get { return _mouseExposition; }
    }

    /// <summary>
    /// Read by the global touch filter and by OnTap; it is changed only through the isHoverUI
    /// property.
    /// </summary>
    private bool _isHoverUI;
    private ScreenRaycaster _raycaster;
    private ScreenRaycastData _data;
    private Vector2 _relativeMousePos;
    private float _mouseExposition;
    private Vector3 _prevMousePos;
    private Vector3 _mouseSpeed;
    private bool _enableAstral;
    private Vector2 _touchSpeed;
    private Vector2 _joystickMousePos;
    private float _joystickMouseSpeed = 1f;
    private float _joystickSmooth = 10f;
    private bool _altRight;

    public ScreenRaycastData RaycastData
    {
        get { return _data; }
    }

    public bool isHoverUI
    {
        get { return _isHoverUI; }
        set { _isHoverUI = value; }
    }

    public Vector2 MouseSpeed
    {
        get { return new Vector2(_mouseSpeed.x, _mouseSpeed.y); }
    }

    public Vector2 TouchSpeed
    {
        get { return _touchSpeed; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
        // Mirrors the subscription made in Start, so the recognizer stops calling into a destroyed
        // component.
        GetComponent<PinchRecognizer>().OnGesture -= OnPinch;
    }

    void Start()
    {
        // The filter ignores finger index and position and rejects every touch while _isHoverUI is
        // true.
        FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
        _raycaster = GetComponent<ScreenRaycaster>();
        GetComponent<PinchRecognizer>().OnGesture += OnPinch;
    }

    private bool ShouldProcessTouch(int fingerIndex, Vector2 position)
    {
        return !_isHoverUI;
    }

    void OnDrag(DragGesture gesture)
    {
        if (OnDragGesture != null) OnDragGesture(gesture);
        // Keeps the last drag delta and is never reset here, so TouchSpeed still reports the final
        // delta after a drag ends.
        _touchSpeed = gesture.DeltaMove;
    }

    void OnPinch(PinchGesture gesture)
    {
        Debug.Log("Pinch::" + gesture.Delta);
        if (OnPinchGesture != null)
        {
            OnPinchGesture(gesture);
        }
    }


    void OnTap(Gesture gesture)
    {
        // Taps inside the fixed screen regions checked by isTapHoverUI are dropped before the
        // isHoverUI check.
        if (isTapHoverUI(gesture.Position))
        {
            return;
        }
        Debug.Log("Tap:" + gesture.Position);
        if (OnTapAction != null && !isHoverUI) OnTapAction(gesture);
    }

    void OnDoubleTap(Gesture gesture)
    {
        if (OnDoubleTapAction != null) OnDoubleTapAction(gesture.Selection, gesture.Position);
    }

    /// <summary>
    /// Works in screen fractions: the bottom-left 20% square, the strip with x below 0.1 and y
    /// above 0.9, and, while the inventory is open, the band with y above 0.8. On a 1000x500
    /// screen, a tap at (100,50) maps to (0.1,0.1) and is rejected.
    /// </summary>
    private bool isTapHoverUI(Vector2 tapPosition)
    {
        Vector2 screenRelative = ScreenCoordToRelative(tapPosition);

        if ((screenRelative.x < 0.2f && screenRelative.y < 0.2f) ||
            (screenRelative.x < 0.1f && screenRelative.y > 0.9f) ||
            (InventoryController.Instance.CurrentState == InventoryController.States.Opened && screenRelative.y > 0.8f))
        {
            return true;
        }
        return false;
    }

    private Vector2 ScreenCoordToRelative(Vector2 coord)
    {
        return new Vector2(coord.x / (float)Screen.width, coord.y / (float)Screen.height);
    }


    void OnFingerUp(FingerUpEvent e)
    {
        if (OnDropAction != null) OnDropAction(e);
        // Cleared after the drop listeners run, so they can still read the picked and dragged
        // objects.
        Globals.Instance.PickedObject = null;
        Globals.Instance.DragObject = null;
    }

    void OnFingerDown(FingerDownEvent e)
    {
        if (OnDragAction != null)
        {
            // DragObject is set only when a drag listener exists and a selection was hit;
            // otherwise the previous value stays.
            if (e.Selection != null)
            {
                Globals.Instance.DragObject = e.Selection;
            }

            OnDragAction(e);
        }
    }

    void OnFingerMove(FingerMotionEvent e)
    {
        Debug.Log("Finger move");
        if (OnMoveAction != null) OnMoveAction(e);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Helpers.InvokeIfNotNull(OnEscape, false);
        // Refreshes _data before the hover and right-click listeners read it, so both see this
        // frame's raycast.
        _raycaster.Raycast(Input.mousePosition, out _data);
        if (OnHoverAction != null) OnHoverAction(_data);
        if (OnRmbAction != null && Input.GetMouseButtonDown(1)) OnRmbAction(_data);
        // The nonzero check means OnWheel fires only on frames with actual scrolling.
        if (OnWheel != null && Input.GetAxisRaw("Mouse ScrollWheel") != 0f) OnWheel(Input.GetAxisRaw("Mouse ScrollWheel"));
        // Unlike the wheel, this fires every frame, passing 0 when no horizontal key is held.
        if (OnWASD != null) OnWASD(Input.GetAxisRaw("Horizontal"));
        if (OnArrowUp != null && Input.GetKeyDown(KeyCode.UpArrow)) OnArrowUp();
        if (OnArrowDown != null && Input.GetKeyDown(KeyCode.DownArrow)) OnArrowDown();
    }
}
