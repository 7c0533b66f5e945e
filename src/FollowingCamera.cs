/*
 * Drives a 2D camera that follows a target, focuses on a point, tracks an object, or lets the
 * player drag, throw and pinch-zoom it freely, depending on CameraAct. Each Update runs once Start
 * has finished waiting for Globals to load. It turns the soft and tough border transforms into
 * ranges for the camera centre, eases the tk2dCamera zoom toward Zoom, and then runs the branch
 * for the current action. Static InputController events only record gesture state, and Update
 * consumes that state. The MoveTo-style methods hand movement to DOTween tweens, and OnPreCull
 * re-clamps the camera to the tough borders whenever the zoom has changed in game mode.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FollowingCamera : MonoBehaviour {
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDestroy and OnDisable, so the last enabled
    /// instance wins and the field is null while the component is disabled.
    /// </summary>
    public static FollowingCamera Instance;

    [Tooltip("Transform to lock camera inside left borders")]
    public Transform LeftBorder;
    [Tooltip("Transform to lock camera inside right borders")]
    public Transform RightBorder;
    [Tooltip("Transform to lock camera inside top borders")]
    public Transform TopBorder;
    [Tooltip("Transform to lock camera inside bottom borders")]
    public Transform BottomBorder;

    /// <summary>
    /// Hard limits: drag, throw inertia, CropPosition and OnPreCull clamp the camera so the view
    /// edges stay inside these. The soft borders above only bound following, focusing and the
    /// free-view spring-back.
    /// </summary>
    public Transform ToughLeftBorder;
    public Transform ToughRightBorder;
    public Transform ToughTopBorder;
    public Transform ToughBottomBorder;

    /// <summary>
    /// Read as x = left, y = bottom, z = right, w = top by the gizmo lines and
    /// CameraRelativePosition.
    /// </summary>
    public Vector4 LevelBorders;

    [Tooltip("Camera follow or autoPursuit on app run")]
    public GameObject PursuitObject;

    //speed of cam-movement to game object
    public float FollowSpeed = 0.5f;

    //current camera focus position
    public Vector3 Focus;
    //speed of cam movement to current focus
    public float FreeViewSpeed = 2f;
    //speed of camera zoom changing
    public float ZoomSpeed = 1f;

    /// <summary>
    /// True when the camera moved more than 0.0005 units horizontally since the previous Update;
    /// vertical motion is not counted.
    /// </summary>
    public bool IsMoving;

    //cam position before action
    public Vector3 PreActionCamPos;

    public Transform FollowObject;
    public tk2dSprite Cover;

    public Parallax ParallaxController;

    public Animator CamAnimator;

    public Spline Traectory;
    public bool TraectoryAngle;
    public bool TraectoryHeight;
    public float TraectoryHeightOffset;
    public float TraectoryHeightSmooth = 1f;
    public float AngleReturnSpeed = 3f;
    public float AngleSmooth = 2f;
    public AnimationCurve AngleZoomSens;

    public float MoveAreaRelative = .02f;

    public float MaxFreeViewSpeed;
    public float MinFreeViewSpeed;
    public float FreeViewSpeedAcceleration;
    public float FreeViewInertion;  

    public bool DragDropEnabled;
    //camera comeback speed to center in free view
    public float ComebackSpeed;

    /// <summary>
    /// Awake derives the pinch limits from this range: with (1, 2), pinching may go from 0.9 to
    /// 2.25 and then springs back into 1..2. Start later overrides the upper limits based on screen
    /// size.
    /// </summary>
    public Vector2 LevelZoomRange = new Vector2(1f, 2f);

    private Vector3 _prevPosition;
    tk2dCamera _camera;

    //max width, visible by camera
    private float _maxViewWorldWidth;
    //max width, visible by camera with zoom range restriction
    private float _oneViewWorldWidth;
    //max height, visible by camera
    private float _maxViewWorldHeight;
    //max height, visible by camera with zoom range restriction
    private float _oneViewWorldHeight;

    private float _maxHorShift;
    private float _maxVerShift;

    //pinch-to-zoom 
    private float _pinchDelta;
    //animated pinch value
    private float _pinchProcess;
    //minimal pinch zoom value
    private float _minPinchZoom = 1f;
    //maximal pinch zoom value
    private float _maxPinchZoom = 1.9f;
    //minimal target pinch zoom value
    private float _minZoomTarget = 1f;
    //maximal target pinch zoom value
    private float _maxZoomTarget = 1.6f;
    //pinch zoom descending speed, pinches per second
    private float _pinchDescending = 5f;
    //pinch recovery speed after minimal or maximal target zoom value reaching
    private float _pinchSpring = 5f;
    private GestureRecognitionState _pinchState;

    //camera zoom change value
    private float _minZoom = 1f;
    private float _maxZoom = 2f;
    //visible zoom
    private float _zoom;
    /// <summary>
    /// Target zoom. Update eases the camera's ZoomFactor toward it, so setting it gives a smooth
    /// zoom, whereas ForceZoom jumps at once.
    /// </summary>
    public float Zoom
    {
        get
        {
            return _zoom;
        }
        set
        {
            _zoom = value;
        }
    }

    //drag to move on target speed change sens
    //maximal drag throw speed
    private float _maxThrowSpeed = 15f;
    //speed of camera return ot center and smoothing
    private float _dragSmoothing = 7f;
    //sens of drag action
    private float _dragSensitivity = 0.75f;

    //free view speed
    private float _freeViewSpeed;
    //time of comeback speed increase after switching to free view
    private const float freeviewSpeedIncreaseTime = 4f;
    private const float gizmoDepth = -50f;
    private const float pinchZoomSpeedCoef = 20f;
    private const float defaultFreeviewSpeed = 0.5f;

    //camera drag delta speed
    private Vector2 _dragDelta;
    //state of drag recognition
    private GestureRecognitionState _dragState;
    //start position of drag
    private Vector2 _dragStart, _dragEnd;
    //cached position of tape
    private Vector2 _dragPos;
    //cached camera position before drag
    private Vector3 _dragStartCamPos;
    //temp drag delta
    private Vector2 _dragDeltaTemp = Vector2.zero;

	/// <summary>
	/// Applied by ResetZoom and by the SetDefaultZoom context-menu item.
	/// </summary>
	public float DefaultZoom = 1.1f;

    //speed of camera move to focus
    private float _focusSpeed = 2f;
    //camera shift ahead of moving character
    private float _overtaking = 5f;
    //cover fade time
    private float _fadeTime = 5f;

    /// <summary>
    /// Accumulated mouse-wheel input; OnWheel resets it whenever the scroll direction reverses.
    /// </summary>
    private float _wheelZoom;
    private float _wheelZoomSens = 1f;
    private float _wheelZoomDesc = 0.95f;

    //zoom on last border recalculation
    private float _prevZoom;

	[SerializeField]
	CameraAction _cameraAct;
    /// <summary>
    /// Changing the action resets the speeds tied to free view; assigning the same value does
    /// nothing.
    /// </summary>
    public CameraAction CameraAct
    {
        get
        {
            return _cameraAct;
        }
        set
        {
            //reset all that collapses
            if (_cameraAct != value)
            {
                _cameraAct = value;              
                if (_cameraAct == CameraAction.FreeView)
                {
                    //to prevent sudden free view speed fall, if last action is following to 0
                    //because of return from comeback speed to normal value
                    float startValue = ComebackSpeed;
                    //to prevent stuck of camera, if comeback speed is 0
                    _comebackSpeed = 0f;
                    // Ramps the spring-back speed from 0 to ComebackSpeed over 4 s with an InQuad
                    // ease. Right after the switch the camera barely pulls back toward the soft
                    // borders, and the pull grows over time.
                    DOTween.To(() => _comebackSpeed, x => _comebackSpeed = x, startValue, freeviewSpeedIncreaseTime)
                        .SetEase(Ease.InQuad);
                }
                else
                {
                    // Leaving free view zeroes its speed; only Start sets it again.
                    _freeViewSpeed = 0f;
                }
            }
        }
    }

    //temp var for accuracy board
    private bool _coverProgress;

    /// <summary>
    /// Soft range for the camera centre, recomputed every Update from the border transforms and the
    /// current view size.
    /// </summary>
    private float _topBorder;
    private float _bottomBorder;
    private float _leftBorder;
    private float _rightBorder;

    /// <summary>
    /// Hard range for the camera centre. It is recomputed in Update and, after a zoom change, in
    /// OnPreCull, where an inverted range is collapsed to its midpoint.
    /// </summary>
    private float _toughTopBorder;
    private float _toughBottomBorder;
    private float _toughLeftBorder;
    private float _toughRightBorder;

    private Vector2 _screenWorldSize;
    public Vector2 ScreenWorldSize {
        get {
            return _screenWorldSize;
        }
    }

    /// <summary>
    /// Camera position as fractions 0..1 across the level. Horizontally it is 0 at the leftmost
    /// centre a full view allows and 1 at the rightmost; vertically it is measured from topLevel.
    /// </summary>
    public Vector2 CameraRelativePosition {
        get {
            float leftLevel = LevelBorders.x + _screenWorldSize.x * .5f;
            float rightLevel = LevelBorders.z - _screenWorldSize.x * .5f;

            float bottomLevel = LevelBorders.y - _screenWorldSize.y * .5f;
            float topLevel = LevelBorders.w + _screenWorldSize.y * .5f;

            // Example: LevelBorders.x = 0, z = 20 and a view 10 wide give leftLevel 5 and
            // rightLevel 15, so a camera at x = 10 yields 5 / 10 = 0.5. Clamp01 caps the value
            // once the camera passes either end.
            float Hdem = Mathf.Clamp01(Mathf.Abs(transform.position.x - leftLevel) / Mathf.Abs(rightLevel - leftLevel));
            float Vdem = Mathf.Clamp01(Mathf.Abs(transform.position.y - topLevel) / Mathf.Abs(bottomLevel - topLevel));
            return new Vector2(Hdem, Vdem);
        }
    }

    private Vector3 _topRightPoint, _bottomLeftPoint;

	//camera comeback speed to center
	private float _comebackSpeed;

    /// <summary>
    /// Draws the four LevelBorders as long lines at z = -25 in the scene view when the object is
    /// selected: vertical lines for x and z, horizontal lines for y and w.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawLine(new Vector3(LevelBorders.x, gizmoDepth, -25), new Vector3(LevelBorders.x, 50, -25));
        Gizmos.DrawLine(new Vector3(LevelBorders.z, gizmoDepth, -25), new Vector3(LevelBorders.z, 50, -25));
		
        Gizmos.DrawLine(new Vector3(gizmoDepth, LevelBorders.y, -25), new Vector3(50, LevelBorders.y, -25));
        Gizmos.DrawLine(new Vector3(gizmoDepth, LevelBorders.w, -25), new Vector3(50, LevelBorders.w, -25));
    }

	void Awake() {
        Instance = this;

        // CoverSetActive returns early if the cover is already in the requested state, so it must
        // be active here for a later CoverSetActive(false) to fade it.
        Cover.gameObject.SetActive(true);

        // Pinching may overshoot the level range by 0.1 below and 0.25 above; Update then springs
        // ZoomFactor back into _minZoomTarget.._maxZoomTarget.
        _minPinchZoom = LevelZoomRange.x - .1f;		
		_maxPinchZoom = LevelZoomRange.y  + .25f;
		_minZoomTarget = LevelZoomRange.x;		
		_maxZoomTarget = LevelZoomRange.y;				

        // Starting zoom target; _camera.ZoomFactor eases toward it once Update runs.
        Zoom = 2f;
	}
    void OnDestroy()
    {
        Instance = null;
    }

    [ContextMenu("Set default zoom")]
    void SetDefaultZoom()
    {
        ForceZoom = DefaultZoom;
    }

	// Use this for initialization
	IEnumerator Start() {

        _prevPosition = transform.position;

        // _camera is assigned only here, so ForceZoom, the MoveTo methods and Update's zoom code
        // depend on Start having run. Update checks _ready for that.
        _camera = gameObject.GetComponent<tk2dCamera>();
		_freeViewSpeed = FreeViewSpeed;
		_comebackSpeed = ComebackSpeed;		

		//adaptive zoom
		Debug.Log("Width::" + Camera.main.pixelWidth + "::dpi::" + Screen.dpi);
		// Screen diagonal in inches. For example, 1280 x 720 px at 320 dpi gives sqrt(1280² +
		// 720²) ≈ 1468.6 px, about 4.6 in, so the small-screen branch is skipped. If Screen.dpi is
		// 0, the float division yields infinity and the else branch is taken.
		float screenSize = Mathf.Sqrt((Camera.main.pixelWidth * Camera.main.pixelWidth + (Camera.main.pixelHeight * Camera.main.pixelHeight))) / Screen.dpi;
		// Screens under 4 inches get a much wider zoom-in range (targets up to 2.6 instead of
		// 1.5), overriding the values Awake derived from LevelZoomRange.
		if (screenSize < 4)
		{
			_maxPinchZoom = 2.9f;
			_maxZoomTarget = 2.6f;
		} else {
			_maxPinchZoom = 1.75f;
			_maxZoomTarget = 1.5f;
		}
        
        Debug.Log ("MPZ::" + _maxPinchZoom + "::MZT::" + _maxZoomTarget);
        // Holds _ready back until Globals reports loading done and one more frame has ended, so
        // Update never reads the border transforms or the camera earlier.
        yield return Globals.Instance.WaitForLoad();
        yield return new WaitForEndOfFrame();

        _ready = true;
	}

	private bool _ready;

	void Update() {
        if (Camera.main == null || !_ready)
        {
            return;
        }

        // Viewport corners in world space give the visible size at the current zoom. Every border
        // range below depends on it, so the ranges shrink as the view grows.
        _topRightPoint = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        _bottomLeftPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        _screenWorldSize = new Vector2(Mathf.Abs(_topRightPoint.x - _bottomLeftPoint.x), Mathf.Abs(_topRightPoint.y - _bottomLeftPoint.y));

        // Each border becomes a limit for the camera centre: the current position plus the gap
        // between the border and the matching view edge. Example: camera y = 0, view top at 5 and
        // TopBorder at 8 give _topBorder = 3, so the centre may rise to 3 before the view's top
        // reaches 8.
        _topBorder = transform.position.y + (TopBorder.position.y - _topRightPoint.y);
        _bottomBorder = transform.position.y + (BottomBorder.position.y - _bottomLeftPoint.y);
        _leftBorder = transform.position.x + (LeftBorder.position.x - _bottomLeftPoint.x);
        _rightBorder = transform.position.x + (RightBorder.position.x - _topRightPoint.x);
        
        _toughTopBorder = transform.position.y + (ToughTopBorder.position.y - _topRightPoint.y);
        _toughBottomBorder = transform.position.y + (ToughBottomBorder.position.y - _bottomLeftPoint.y);
        _toughLeftBorder = transform.position.x + (ToughLeftBorder.position.x - _bottomLeftPoint.x);
        _toughRightBorder = transform.position.x + (ToughRightBorder.position.x - _topRightPoint.x);

        IsMoving = Mathf.Abs(_prevPosition.x - transform.position.x) > 0.0005f;
        _prevPosition = transform.position;

        //correct Z zoom to actual to prevent toooblique correction
        if (_cameraAct != CameraAction.CutScene) {
            // Each frame ZoomFactor covers the fraction Time.deltaTime * ZoomSpeed of the gap to
            // Zoom. Cut scenes are skipped so their own zoom changes are not overridden.
            _camera.ZoomFactor = Mathf.Lerp(_camera.ZoomFactor, Zoom, Time.deltaTime * ZoomSpeed);
        }

        //inside borders and reaction for low pinching
        if (_cameraAct == CameraAction.FreeView)
        {
           
            // _pinchProcess stays nonzero for half a second after each pinch event; borders and
            // zoom limits are enforced only once it has run out.
            if (_pinchProcess == 0)
            {
                Vector3 position = transform.position;

                // If the view is wider than the soft borders, the range is inverted, so the target
                // becomes its midpoint instead of a clamped value.
                if (_leftBorder < _rightBorder)
                {
                    position.x = Mathf.Clamp(transform.position.x, _leftBorder, _rightBorder);
                }
                else
                {
                    position.x = (_leftBorder + _rightBorder) * 0.5f;
                }
                if (_bottomBorder < _topBorder)
                {
                    position.y = Mathf.Clamp(transform.position.y, _bottomBorder, _topBorder);
                }
                else
                {
                    position.y = (_topBorder + _bottomBorder) * 0.5f;
                }

                // Offset from the current position back into the soft range; it is zero when the
                // camera is already inside.
                Vector3 shift = position - transform.position;
                float shiftMagnitude = shift.magnitude;
                shiftMagnitude = shiftMagnitude < 1f ? 1f : shiftMagnitude * shiftMagnitude;

                // Caps the throw velocity on each axis at ±15 units per second.
                _dragDeltaTemp.x = Mathf.Clamp(_dragDeltaTemp.x, -_maxThrowSpeed, _maxThrowSpeed);
                _dragDeltaTemp.y = Mathf.Clamp(_dragDeltaTemp.y, -_maxThrowSpeed, _maxThrowSpeed);

                // Without an active drag, the camera springs back toward the soft range at
                // _comebackSpeed. The release velocity then decays and carries the camera along,
                // and the result is hard-clamped to the tough range.
                if (_dragState != GestureRecognitionState.InProgress)
                {
                    transform.Translate(shift * Time.deltaTime * _comebackSpeed);

                    //decelearate dragdelta
                    _dragDeltaTemp = Vector2.Lerp(_dragDeltaTemp, Vector2.zero, Time.deltaTime * _dragSmoothing);
                    // Negated as in the drag branch below, where the camera moves opposite to the
                    // finger so the content appears to follow it.
                    transform.Translate(new Vector3(-_dragDeltaTemp.x, -_dragDeltaTemp.y, 0) * Time.deltaTime);

                    //inside borders
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, _toughLeftBorder, _toughRightBorder), Mathf.Clamp(transform.position.y, _toughBottomBorder, _toughTopBorder), transform.position.z);
                    
                }
                else if (_pinchState != GestureRecognitionState.InProgress && !InputController.Instance.isHoverUI && !InventoryController.Instance.isOnDrag)
                {
                    // Maps both screen points to world space and offsets the camera from where it
                    // was when the drag began, so the point under the finger stays put. The result
                    // is clamped to the tough range, and the step is skipped while pinching, over
                    // UI or during an inventory drag.
                    Vector3 delta = (Camera.main.ScreenToWorldPoint(new Vector3(_dragPos.x, _dragPos.y, 0)) - Camera.main.ScreenToWorldPoint(new Vector3(_dragStart.x, _dragStart.y, 0)));
                    transform.position = CropPosition(_dragStartCamPos - delta);             
                }

                //corrent zoom inside borders
                if (_cameraAct != CameraAction.CutScene) {
					// After a pinch leaves ZoomFactor outside the target range, it is pulled back
					// toward the nearest limit. The value is also copied into _zoom so the Update
					// lerp above does not push it away again.
					if (_camera.ZoomFactor < _minZoomTarget)
					{
						_camera.ZoomFactor = Mathf.Lerp (_camera.ZoomFactor, _minZoomTarget, Time.deltaTime * _pinchSpring);
						_zoom = _camera.ZoomFactor;
					}
					else if (_camera.ZoomFactor > _maxZoomTarget)
					{
						_camera.ZoomFactor = Mathf.Lerp (_camera.ZoomFactor, _maxZoomTarget, Time.deltaTime * _pinchSpring);
						_zoom = _camera.ZoomFactor;
					}
                }

            }
            else
            {//process pinch to zoom animation
				// During a pinch the zoom follows twenty times faster, and _zoom integrates the
				// latest pinch delta. A delta of 100 adds 0.2 per frame, limited to the pinch
				// range.
				_camera.ZoomFactor = Mathf.Lerp (_camera.ZoomFactor, Zoom, Time.deltaTime * ZoomSpeed * pinchZoomSpeedCoef);
                _zoom = Mathf.Clamp(_zoom + _pinchDelta / 500, _minPinchZoom, _maxPinchZoom);
                // Counts down the 0.5 s set by OnPinch in real seconds; when it reaches 0, the
                // border branch resumes.
                _pinchProcess = Mathf.MoveTowards(_pinchProcess, 0, Time.deltaTime);
            }
        }

        //camera action depending on chosen CameraAction
        switch (CameraAct)
        {
            case CameraAction.Following: {	//Following to gameobject
                    // With no pursuit object, the Pip instance is adopted and kept for later
                    // frames.
                    if (PursuitObject == null)
                    {
                        PursuitObject = Pip.Instance.gameObject;
                    }
                    float newX = PursuitObject.transform.position.x, newY = PursuitObject.transform.position.y;

                    // While Pip moves, the target leads it by _overtaking (5 units) in its facing
                    // direction, so more of the view lies ahead.
                    if (PursuitObject == Pip.Instance.gameObject && Pip.Instance.isMoving)
                    {
						newX = Pip.Instance.Direction == Directions.RIGHT ? newX + _overtaking : newX - _overtaking; 
                    }

                    FollowUpdate(newX, newY); 
                }
                break;
            case CameraAction.FreeView:
                break;
            case CameraAction.FocusOn: {    //camera move to target in camera borders
                    //to prevent out of borders action
                    float newX = Mathf.Clamp(Focus.x, _leftBorder, _rightBorder);
                    float newY = Mathf.Clamp(Focus.y, _bottomBorder, _topBorder);

                    // Covers the fraction Time.deltaTime * _focusSpeed of the remaining distance
                    // each frame, so the camera approaches the clamped focus ever more slowly.
                    base.gameObject.transform.position = Vector3.Lerp(base.gameObject.transform.position, new Vector3(newX, newY, base.gameObject.transform.position.z), Time.deltaTime * _focusSpeed);
                }
                break;
            case CameraAction.FollowObject: {//following to FollowObject
                    // A null FollowObject leaves the camera where it is.
                    if (FollowObject != null)
                    {
                        float newX = Mathf.Clamp(FollowObject.position.x, _leftBorder, _rightBorder);
                        float newY = Mathf.Clamp(FollowObject.position.y, _bottomBorder, _topBorder);

                        transform.position = Vector3.Lerp(base.gameObject.transform.position, new Vector3(newX, newY, base.gameObject.transform.position.z), Time.deltaTime * FollowSpeed);
                    }
                    break;
                }
            case CameraAction.CutScene: { //do nothing
                    return;
                }
        }
    }

    /// <summary>
    /// Repeats the drag, throw and spring-back logic of Update's free-view branch, but does not
    /// wait for a pinch to finish or check for an inventory drag.
    /// </summary>
    private void DragStandalone() {
        Vector3 position = transform.position;

        if (_leftBorder < _rightBorder)
        {
            position.x = Mathf.Clamp(transform.position.x, _leftBorder, _rightBorder);
        }
        else
        {
            position.x = (_leftBorder + _rightBorder) * 0.5f;
        }
        if (_bottomBorder < _topBorder)
        {
            position.y = Mathf.Clamp(transform.position.y, _bottomBorder, _topBorder);
        }
        else
        {
            position.y = (_topBorder + _bottomBorder) * 0.5f;
        }

        Vector3 shift = position - transform.position;
        float shiftMagnitude = shift.magnitude;
        shiftMagnitude = shiftMagnitude < 1f ? 1f : shiftMagnitude * shiftMagnitude;

        _dragDeltaTemp.x = Mathf.Clamp(_dragDeltaTemp.x, -_maxThrowSpeed, _maxThrowSpeed);
        _dragDeltaTemp.y = Mathf.Clamp(_dragDeltaTemp.y, -_maxThrowSpeed, _maxThrowSpeed);

        if (_dragState != GestureRecognitionState.InProgress)
        {
            transform.Translate(shift * Time.deltaTime * _comebackSpeed);

            //decelearate dragdelta
            _dragDeltaTemp = Vector2.Lerp(_dragDeltaTemp, Vector2.zero, Time.deltaTime * _dragSmoothing);
            transform.Translate(new Vector3(-_dragDeltaTemp.x, -_dragDeltaTemp.y, 0) * Time.deltaTime);

            //inside borders
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, _toughLeftBorder, _toughRightBorder), Mathf.Clamp(transform.position.y, _toughBottomBorder, _toughTopBorder), transform.position.z);

        }
        else if (!InputController.Instance.isHoverUI)
        {
            Vector3 delta = (Camera.main.ScreenToWorldPoint(new Vector3(_dragPos.x, _dragPos.y, 0)) - Camera.main.ScreenToWorldPoint(new Vector3(_dragStart.x, _dragStart.y, 0)));
            transform.position = CropPosition(_dragStartCamPos - delta);
        }
    }

    /// <summary>
    /// Eases the camera toward a target clamped to the soft borders. It switches to free view when
    /// the player drags in game mode, unless Pip is running an Action command.
    /// </summary>
    private void FollowUpdate(float newX, float newY) {
        Vector3 position = gameObject.transform.position;
        //to prevent out of borders action
        newX = Mathf.Clamp(newX, _leftBorder, _rightBorder);
        newY = Mathf.Clamp(newY, _bottomBorder, _topBorder);

        float speed = FollowSpeed;
        // With t = Time.deltaTime * FollowSpeed, each frame covers that fraction of the gap: at 60
        // fps and a speed of 0.5, about 0.83 %.
        transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(newX, newY, position.z), Time.deltaTime * speed);

        //free view on drag
        if (_dragState == GestureRecognitionState.InProgress && (Globals.Instance.GameMode == Globals.GameModes.Game) && (Pip.Instance.CurrentCommand == null || Pip.Instance.CurrentCommand.Type != Command.CommandTypes.Action))
        {
            // Going through the property starts the comeback-speed ramp.
            CameraAct = CameraAction.FreeView;
        }
    }

    [ContextMenu("Test")]
    public void Test() {
    }

    /// <summary>
    /// Coroutine form: tweens position and zoom together and resumes once the move completes or its
    /// tweener is killed, for example by a later MoveTo call. The tweener is copied to a local so a
    /// newer _moveTween does not change which tween is awaited. The target z is passed through
    /// unchanged.
    /// </summary>
    public IEnumerator MoveTo(Vector3 targetCoord, float zoom, float time = 1.5f, Ease ease = Ease.InOutQuad) {
        KillMoveToTweeners();
        bool onPosition = false;

        _moveTween = transform.DOMove(targetCoord, time).SetEase(ease).OnComplete(() => onPosition = true);
        _zoomTween = DOTween.To(() => ForceZoom, x => ForceZoom = x, zoom, time).SetEase(ease);

        Tweener moveTween = _moveTween;
        while (!onPosition) {
            yield return new WaitForEndOfFrame();
            if (!moveTween.IsActive()) break;
        }
    }

    /// <summary>
    /// Moves camera, DO NOT crop position
    /// </summary>
    /// <param name="posX">Position x</param>
    /// <param name="posY">Position y</param>
    /// <param name="zoom">Target zoom</param>
    /// <param name="time">Execution time</param>
    /// <param name="ease">Ease for dotween</param>
    /// <param name="crop">If true then camera will be cropped before moving</param>
    /// <returns>Move tweener</returns>
    public Tweener MoveTo(float posX, float posY, float zoom, float time, Ease ease = Ease.InOutQuad, bool crop = false)
    {
        // Stops an earlier MoveTo or MoveToPip tween so it does not keep driving the transform
        // alongside this one.
        KillMoveToTweeners();

        Vector3 position = new Vector3(posX, posY, Instance.transform.position.z);
        if (crop) {
            // With crop, the target is clamped to the soft borders as computed at call time; it is
            // not updated while the tween runs.
            position = Instance.CropPositionSoft(position);
        }

        // Z is set to -500 regardless of the current depth.
        _moveTween = transform.DOMove(new Vector3(position.x, position.y, -500), time).SetEase(ease);
        _zoomTween = DOTween.To(() => ForceZoom, x => ForceZoom = x, zoom, time).SetEase(ease);

        return _moveTween;
    }

    /// <summary>
    /// Moves camera, crop position after move
    /// </summary>
    /// <param name="shiftX">Position x shift</param>
    /// <param name="shiftY">Position y shift</param>
    /// <param name="zoom">Target zoom</param>
    /// <param name="time">Execution time</param>
    /// <param name="ease">Ease for dotween</param>
    /// <returns>Move tweener</returns>
    public Tweener MoveToPip(float shiftX, float shiftY, float zoom, float time, Ease ease = Ease.InOutQuad, bool cameraCrop = true)
    {
        KillMoveToTweeners();

        Vector3 targetPosition = new Vector3(Pip.Instance.transform.position.x + shiftX, Pip.Instance.transform.position.y + shiftY, -500);

        // Clamping every step to the tough range means a target beyond it ends on the border, and
        // the tween still takes its full time.
        _moveTween = transform.DOMove(targetPosition, time).SetEase(ease).OnUpdate(() => {
            if (cameraCrop) {
                Instance.transform.position = Instance.CropPosition(Instance.transform.position);
            }
        });
        // Zoom goes through ForceZoom, so ZoomFactor and _zoom both follow the tween and Update's
        // easing toward Zoom does not lag behind it.
        _zoomTween = DOTween.To(() => ForceZoom, x => ForceZoom = x, zoom, time).SetEase(ease);

        return _moveTween;
    }

    /// <summary>
    /// Moves camera, crop position
    /// </summary>
    /// <param name="time">Execution time</param>
    /// <param name="ease">Ease for dotween</param>
    /// <returns>Move tweener</returns>
    public Tweener MoveToCrop(float time, Ease ease = Ease.InOutQuad)
    {
        // This tweener is not stored in _moveTween, so KillMoveToTweeners does not stop it.
        return transform.DOMove(CropPosition(transform.position), time).SetEase(ease);
    }

    public Tweener MoveToCropSoft(float time, Ease ease = Ease.InOutQuad)
    {
        return transform.DOMove(CropPositionSoft(transform.position), time).SetEase(ease);
    }

    /// <summary>
    /// Kills move tweener for public move functions: MoveTo, MoveToPip
    /// </summary>
    public void KillMoveToTweeners()
    {
        _moveTween.Kill();
        _zoomTween.Kill();
    }

    private Tweener _moveTween;
    private Tweener _zoomTween;

    /// <summary>
    /// Crops given camera  position to ToughBorders
    /// </summary>
    /// <param name="position">Position to crop</param>
    /// <returns>Cropped position</returns>
    public Vector3 CropPosition(Vector3 position)
    {
        // The returned z is the camera's current z, not the z of the argument.
        return new Vector3(Mathf.Clamp(position.x, _toughLeftBorder, _toughRightBorder), 
                           Mathf.Clamp(position.y, _toughBottomBorder, _toughTopBorder), transform.position.z);

    }

    /// <summary>
    /// Crops given camera  position to LeftRightBottomTopBorders
    /// </summary>
    /// <param name="position">Position to crop</param>
    /// <returns>Cropped position</returns>
    public Vector3 CropPositionSoft(Vector3 position)
    {
        return new Vector3(Mathf.Clamp(position.x, _leftBorder, _rightBorder), 
                           Mathf.Clamp(position.y, _bottomBorder, _topBorder), transform.position.z);

    }

	//set active or not with fade
	public void CoverSetActive(bool active, System.Action callback = null)
	{
		// A call made during a running fade, or for the state the cover is already in, is ignored,
		// and its callback never runs.
		if (_coverProgress ||  Cover.gameObject.activeSelf == active)
		{
			return;
		}		

		Color color = (active) ? new Color(0, 0, 0, 1) : new Color(0, 0, 0, 0);
		_coverProgress = true;
        // Tweens the cover colour to opaque or transparent black over _fadeTime (5 s). The object
        // is switched on or off, and _coverProgress cleared, only when the fade completes.
        DOTween.To(() => Cover.color, x => Cover.color = x, color, _fadeTime).OnComplete(() =>
        {
            _coverProgress = false;
            Cover.gameObject.SetActive(active);
            if (callback != null)
            {
                callback();
            }
        });
	}

	//set active or not with fade(time)
	public void CoverSetActive(bool active, float time, System.Action callback)
	{		
		// Unlike the overload above, this starts a fade even if one is running or the cover is
		// already in the requested state.
		Color color = (active) ? new Color(0, 0, 0, 1) : new Color(0, 0, 0, 0);
		_coverProgress = true;
		DOTween.To(() => Cover.color, x => Cover.color = x, color, time).OnComplete(() =>
		{
			_coverProgress = false;
			Cover.gameObject.SetActive(active);
            if (callback != null)
            {
                callback();
            }
		});
	}


    /// <summary>
    /// Reads and writes ZoomFactor directly and also sets _zoom, so the next Update has nothing
    /// left to ease.
    /// </summary>
    public float ForceZoom
    {
        get
        {
            return _camera.ZoomFactor;
        }
        set
        {
            _camera.ZoomFactor = value;
            _zoom = value;
        }
    }

    public void ResetZoom()
    {
        Zoom = DefaultZoom;
    }

    #region gesture
    //gestures subscribers and unsubs
    void OnEnable() {
        // InputController events are static, so OnDisable must remove these handlers or they keep
        // firing on a disabled or destroyed camera.
        Instance = this;
        InputController.OnDragAction += OnFingerDown;
        InputController.OnMoveAction += OnFingerMove;
        InputController.OnDropAction += OnFingerUp;

        InputController.OnDragGesture += OnDrag;
        InputController.OnPinchGesture += OnPinch;

        InputController.OnDoubleTapAction += OnDoubleTap;
        InputController.OnWheel += OnWheel;
    }

    void OnDisable() {
        InputController.OnDragAction -= OnFingerDown;
        InputController.OnMoveAction -= OnFingerMove;
        InputController.OnDropAction -= OnFingerUp;

        InputController.OnDragGesture -= OnDrag;
        InputController.OnPinchGesture -= OnPinch;

        InputController.OnDoubleTapAction -= OnDoubleTap;
        InputController.OnWheel -= OnWheel;
        Instance = null;
    }

    /// <summary>
    /// Example: with _wheelZoom at 3, a reverse scroll of -1 first resets it to 0 and leaves -1, so
    /// a change of direction takes effect at once.
    /// </summary>
    void OnWheel(float wheelSpeed) {
        if (_wheelZoom > 0f && wheelSpeed < 0)
        {
            _wheelZoom = 0f;
        }
        if (_wheelZoom < 0f && wheelSpeed > 0)
        {
            _wheelZoom = 0f;
        }
        _wheelZoom += wheelSpeed;
    }


    void OnDoubleTap(GameObject pickedObject, Vector2 tapPosition) {

    }

    void OnFingerMove(FingerMotionEvent e) {
    }

    void OnFingerDown(FingerDownEvent e) {
        _dragDelta = Vector2.zero;
    }

    void OnFingerUp(FingerUpEvent e) {

    }

    void OnDrag(DragGesture gesture) {
        // Camera drags are ignored while disabled or while an inventory item is being dragged, and
        // _dragState keeps its last value in that case.
        if (!DragDropEnabled || InventoryController.Instance.isOnDrag)
        {
            return;
        }
        
        _dragState = gesture.State;
        

        if (gesture.State == GestureRecognitionState.Started)
        {

            // The start finger position and camera position anchor the drag. Update offsets from
            // these rather than summing deltas, so no drift accumulates.
            _dragStart = gesture.StartPosition;
            _dragStartCamPos = transform.position;

        }
        else if (gesture.State == GestureRecognitionState.Ended)
        {
            _dragEnd = gesture.Position;
			// The last movement delta becomes the release velocity that Update caps, decays and
			// applies as inertia.
			_dragDeltaTemp = gesture.DeltaMove;

        }
        else if (gesture.State == GestureRecognitionState.InProgress)
        {
            _dragDelta = gesture.DeltaMove;
            _dragPos = gesture.Position;
        }
    }

    void OnPinch(PinchGesture gesture) {
        _pinchDelta = gesture.Delta;
        // Each pinch event rearms the half-second window in which Update applies pinch zoom
        // instead of the borders.
        _pinchProcess = 0.5f;
        _pinchState = gesture.State;
    }
    #endregion

    //recalculate tough borders after zoom change and keep camera inside them
    void OnPreCull() {
        // Runs just before rendering, and only when the zoom has changed since the last check in
        // game mode. It reuses Update's formulas for the tough range so a zoom-out never shows
        // past the tough borders in that frame.
        if (ForceZoom != _prevZoom && Globals.Instance.GameMode == Globals.GameModes.Game)
        {
            _prevZoom = ForceZoom;

            _topRightPoint = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
            _bottomLeftPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
            _screenWorldSize = new Vector2(Mathf.Abs(_topRightPoint.x - _bottomLeftPoint.x), Mathf.Abs(_topRightPoint.y - _bottomLeftPoint.y));

            _toughTopBorder = transform.position.y + (ToughTopBorder.position.y - _topRightPoint.y);
            _toughBottomBorder = transform.position.y + (ToughBottomBorder.position.y - _bottomLeftPoint.y);
            _toughLeftBorder = transform.position.x + (ToughLeftBorder.position.x - _bottomLeftPoint.x);
            _toughRightBorder = transform.position.x + (ToughRightBorder.position.x - _topRightPoint.x);

            //view is wider than borders - lock to center
            if (_toughLeftBorder > _toughRightBorder)
            {
                // When the view is wider than the range, both limits become the midpoint, pinning
                // the camera centre: left 4 and right 2 both become 3.
                _toughLeftBorder = (_toughLeftBorder + _toughRightBorder) * 0.5f;
                _toughRightBorder = _toughLeftBorder;
            }
            if (_toughBottomBorder > _toughTopBorder)
            {
                _toughTopBorder = (_toughTopBorder + _toughBottomBorder) * 0.5f;
                _toughBottomBorder = _toughTopBorder;
            }

            transform.position = new Vector3(Mathf.Clamp(transform.position.x, _toughLeftBorder, _toughRightBorder), Mathf.Clamp(transform.position.y, _toughBottomBorder, _toughTopBorder), transform.position.z);
        }
    }
}
