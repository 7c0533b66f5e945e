/*
 * Turns a tap on this object into a walk. When the game is in Game mode, the floor is enabled and
 * the pointer is not over UI, Pip moves to the tapped world x clamped to Clamp, runs its commands,
 * and the serialized event fires.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FloorArea : MonoBehaviour
{
    /// <summary>
    /// FormerlySerializedAs keeps handlers that were saved under the field name "onClick".
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("onClick")]
    private ButtonClickedEvent _onClick = new ButtonClickedEvent();

    /// <summary>
    /// x is the lowest and y the highest world x Pip is sent to. With Clamp (-5, 5), a tap at x 7
    /// sends Pip to 5.
    /// </summary>
    public Vector2 Clamp;

    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    private void OnEnable()
    {
        InputController.OnTapAction += Tap;
    }

    private void OnDisable()
    {
        InputController.OnTapAction -= Tap;
    }

    void Tap(Gesture gesture)
    {
        // The tap handler is shared by all subscribers, so each area acts only when the raycast
        // hit its own object.
        if (gesture.Raycast.NearObject != this.gameObject) return;

        if (Globals.Instance.isFloorDisabled) return;

        if (Globals.Instance.GameMode != Globals.GameModes.Game) return;

		if (InputController.Instance.isHoverUI) return;

		float x = Mathf.Clamp (Camera.main.ScreenToWorldPoint (Input.mousePosition).x, Clamp.x, Clamp.y);
		Pip.Instance.MoveToPoint(x);
        Pip.Instance.ExecuteCommands ();
		_onClick.Invoke ();

    }
}
