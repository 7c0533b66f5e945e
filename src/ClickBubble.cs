/*
 * Drives a tap target built from three bubble sprites, a highlight and an icon. Start saves the
 * medium and large bubbles' authored positions (exposed as PosM and PosL) and shrinks every sprite
 * to zero scale. Init gives this component to the three state behaviours on its Animator. Taps and
 * hovers come from InputController events, subscribed only while enabled. Hover swaps the
 * highlight and the back sprite; a tap fires the click event from an extra touch collider or from
 * the bubble's own collider. CanShow and CanUse gate showing and tapping by Pip's distance, the
 * game mode and Pip's current command.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Serialization;
using DG.Tweening;
using UnityEngine.Events;

public class ClickBubble : MonoBehaviour {
    public bool Enabled;
    public bool HideBubble;
	public tk2dSprite BubbleS;
	public tk2dSprite BubbleM;
	public tk2dSprite BubbleL;
	public tk2dSprite BubbleLight;
    public tk2dSprite BubbleBack;
    public tk2dSprite Icon;
    public float MinClickDelay = 0.5f;

    public bool ShowInCutscene;
    public bool AnyDistance;
    public bool Radial;
    public Transform Layer;
	public float Offset;
    public Vector2 Offset2d;
    public float Threshold;
    public bool ShowIfAstral;

    /// <summary>
    /// A tap on one of these fires the click when CanUse allows. An entry flagged isAnyDistance
    /// skips the distance test and stays active after AdditionalCollidersSetActive(false).
    /// </summary>
    public List<ColliderData> TouchColliders = new List<ColliderData>();
    public List<ColliderData> ClickColliders = new List<ColliderData>();

    [FormerlySerializedAs("onClick")]
    [SerializeField]
    private ButtonClickedEvent _onClick = new ButtonClickedEvent();

    /// <summary>
    /// Blocks Tap until the reset scheduled after a click runs, MinClickDelay seconds later.
    /// </summary>
    private bool _wait = false;

	/// <summary>
	/// Authored local positions of the medium and large bubbles, captured in Start before both are
	/// moved to the origin.
	/// </summary>
	private Vector3 _posM;
	private Vector3 _posL;

	private Collider2D _collider;

	private const float _actionShowTime = 0.5f;
	private const float _actionHideTime = 0.5f;
	private const float _actionShowDelta = 0.25f;
	private const float gizmoDepth = -25f;
	private const float iconsSizeCoef = 1.5f;

	public Vector3 PosM {
		get {
			return _posM;
		}
	}

	public Vector3 PosL {
		get {
			return _posL;
		}
	}

	public float ActionShowTime {
		get {
			return _actionShowTime;
		}
	}

	public float ActionHideTime {
		get {
			return _actionHideTime;
		}
	}

	public float ActionShowDelta {
		get {
			return _actionShowDelta;
		}
	}

	public Collider2D BubbleCollider {
		get {
			return _collider;
		}
	}

	void Start() {
		// The position is read before it is zeroed, so the layout stays available through PosM
		// while the bubble starts collapsed at the centre.
		_posM = BubbleM.transform.localPosition;
		BubbleM.transform.localPosition = Vector3.zero;
		BubbleM.scale = Vector3.zero;

		_posL = BubbleL.transform.localPosition;
		BubbleL.transform.localPosition = Vector3.zero;
		BubbleL.scale = Vector3.zero;

		BubbleLight.scale = Vector3.zero;
		BubbleS.scale = Vector3.zero;
        Icon.scale = Vector3.zero;

		BubbleLight.gameObject.SetActive(false);

		// Hide reads _collider, so Start must have run before Hide is called.
		_collider = GetComponent<Collider2D>();
	}

	public void Init () {
		Debug.Log("Init:"+name);

        Animator animator = GetComponent<Animator>();
        // Each GetBehaviour result is dereferenced, so the Animator controller must hold all three
        // state behaviour types or Init throws.
        animator.GetBehaviour<State_ClickBubble_Disabled>().ClickBubbleController = this;
        animator.GetBehaviour<State_ClickBubble_Invisible>().ClickBubbleController = this;
        animator.GetBehaviour<State_ClickBubble_Visible>().ClickBubbleController = this;
	}

	public void Show() {
        BubbleL.gameObject.SetActive(true);
        BubbleM.gameObject.SetActive(true);
        BubbleS.gameObject.SetActive(true);
        BubbleLight.gameObject.SetActive(true);
        Icon.gameObject.SetActive(true);
	}

	public void Hide() {
        BubbleL.gameObject.SetActive(false);
        BubbleM.gameObject.SetActive(false);
        BubbleS.gameObject.SetActive(false);
        BubbleLight.gameObject.SetActive(false);
        Icon.gameObject.SetActive(false);
		// Hide also disables the bubble's own collider and deactivates the touch colliders, except
		// those flagged isAnyDistance.
		_collider.enabled = false;

        AdditionalCollidersSetActive(false);
    }

	public void Disable() {
		Enabled = false;
	}

	public void Enable() {
		Enabled = true;
	}

	public void Scale() {
		// Scale is the inverse of the camera zoom: a ForceZoom of 3 gives a local scale of 1.5/3 =
		// 0.5 on each axis.
		transform.localScale = new Vector3(1.5f/FollowingCamera.Instance.ForceZoom, 1.5f/FollowingCamera.Instance.ForceZoom, 1.5f/FollowingCamera.Instance.ForceZoom);
	}

    public void AdditionalCollidersSetActive(bool active)
    {
        for (int i = 0; i < TouchColliders.Count; i++)
        {
            if (TouchColliders[i].ColliderRef != null)
            {
                // Because of active || isAnyDistance, any-distance colliders are switched on even
                // when active is false. In the shown code only DisableAllAdditionalColliders turns
                // them off.
                TouchColliders[i].ColliderRef.gameObject.SetActive(active || TouchColliders[i].isAnyDistance);
            }
        }
    }

    public void DisableAllAdditionalColliders()
    {
        for (int i = 0; i < ClickColliders.Count; i++)
        {
            if (ClickColliders[i].ColliderRef != null)
            {
                ClickColliders[i].ColliderRef.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < TouchColliders.Count; i++)
        {
            if (TouchColliders[i].ColliderRef != null)
            {
                TouchColliders[i].ColliderRef.gameObject.SetActive(false);
            }
        }
    }

    private void HandleOnHoverAction(ScreenRaycastData raycastData)
    {
        if (BubbleLight == null)
        {
            Debug.LogError("Click bubble without highlighting");
        }

        // The bubble starts each hover unhighlighted, with the back sprite showing. The loop flips
        // both when any hit in the hover raycast is this bubble's collider.
        BubbleLight.gameObject.SetActive(false);
        if (BubbleBack != null)
        {
            BubbleBack.gameObject.SetActive(true);
        }
        if (raycastData.Hit2D == null || raycastData.Hit2D.Length == 0)
        {
            return;
        }

        for (int i = 0; i < raycastData.Hit2D.Length; i++)
        {
            if (raycastData.Hit2D[i].collider != null && raycastData.Hit2D[i].collider == _collider)
            {
                BubbleLight.gameObject.SetActive(true);
                if (BubbleBack != null)
                {
                    BubbleBack.gameObject.SetActive(false);
                }
                return;
            }
        }
    }

	void OnDestroy() {
		
	}

	void OnEnable() {
		InputController.OnTapAction += Tap;
		InputController.OnHoverAction += HandleOnHoverAction;
	}

	void OnDisable() {
		InputController.OnTapAction -= Tap;
		InputController.OnHoverAction -= HandleOnHoverAction;
	}

	void Tap (Gesture gesture) {
        if (_wait) return;

        if (!Enabled) return;

		if (Pip.Instance.isActionCommand) return;

        // Touch colliders are checked first, so a tap on one fires the click at once and returns
        // before the bubble's own collider is considered.
        List<ColliderData> list = TouchColliders;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ColliderRef.gameObject == gesture.Raycast.NearObject && CanUse(list[i]))
            {
                _wait = true;
                Delay.Instance.InvokeWithDelay(() =>
                {
                    _wait = false;
                }, MinClickDelay);

                _onClick.Invoke();
                return;
            }
        }

		if (gesture.Raycast.NearObject != gameObject)
        {
            return;
		}

        if (!Enabled)
        {
            Debug.Log("Tap collider attached to disabled click bubble::" + this.name);
            return;
        }

        // A tap on the bubble itself blinks the highlight off for 0.1 seconds, and the click fires
        // when the highlight turns back on. Without a BubbleLight the tap only starts the cooldown
        // and no event is invoked.
        if (BubbleLight != null) {
			BubbleLight.gameObject.SetActive(false);
			Delay.Instance.InvokeWithDelay (() =>  {
				BubbleLight.gameObject.SetActive(true);
                _onClick.Invoke();
            }, 0.1f);
		}

        // The cooldown starts at tap time, so with the default 0.5 seconds the delayed click at
        // 0.1 seconds falls inside it.
        _wait = true;
        Delay.Instance.InvokeWithDelay(() =>
        {
            _wait = false;
        }, MinClickDelay);
    }

    private bool CanUse(ColliderData colliderData)
    {
        // All three conditions must hold. Pip must be within Threshold of this object's x plus
        // Offset, or the collider must be flagged any-distance. The mode must be Game, or
        // ActionScene when ShowInCutscene is set. Pip's current command must carry no action.
        if ((Pip.Instance.IsPipNear(transform.position.x + Offset, Threshold) || colliderData.isAnyDistance)
            && (Globals.Instance.GameMode == Globals.GameModes.Game || (ShowInCutscene && Globals.Instance.GameMode == Globals.GameModes.ActionScene))
            && (Pip.Instance.CurrentCommand == null || Pip.Instance.CurrentCommand.Action == null))
        {
            return true;
        }

        return false;
    }

	public bool CanShow() {
        // Astral mode hides the bubble unless ShowIfAstral is set. The null check lets scenes
        // without an AstralController skip this test.
        if (AstralController.Instance != null && !ShowIfAstral && AstralController.Instance.EnableAstral)
        {
            return false;
        }

        // Linear bubbles test distance along x using Offset. Radial ones test a 2D point shifted
        // by Offset2d against Layer. Both apply the mode and command rules of CanUse, with
        // AnyDistance in place of the per-collider flag.
        if (!Radial)
        {
            if ((Pip.Instance.IsPipNear(transform.position.x + Offset, Threshold) || AnyDistance)
            && (Globals.Instance.GameMode == Globals.GameModes.Game || (ShowInCutscene && Globals.Instance.GameMode == Globals.GameModes.ActionScene))
            && (Pip.Instance.CurrentCommand == null || Pip.Instance.CurrentCommand.Action == null))
            {
                return true;
            }
        }
        else if ((Pip.Instance.IsPipNear2d(new Vector2(transform.position.x + Offset2d.x, transform.position.y + Offset2d.y), Layer, Threshold) || AnyDistance)
            && (Globals.Instance.GameMode == Globals.GameModes.Game || (ShowInCutscene && Globals.Instance.GameMode == Globals.GameModes.ActionScene))
            && (Pip.Instance.CurrentCommand == null || Pip.Instance.CurrentCommand.Action == null))
        {
            return true;
        }

        return false;
	}

    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }

    [Serializable]
    public class ColliderData
    {
        public Collider2D ColliderRef;
        public bool isAnyDistance;
    }
}
