/*
 * Turns the global drag and tap gestures from InputController into inspector events for this
 * GameObject. It subscribes in OnEnable and unsubscribes in OnDisable, and it hides the optional
 * MouseCollider while enabled. A drag is taken only if it starts over this object; after that,
 * _isDrag keeps sending its updates and end here even once the pointer leaves.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class DragArea : MonoBehaviour {

	[Serializable]
	public class DragEvent : UnityEvent<DragGesture> {}

	[Serializable]
	public class TapEvent : UnityEvent<Gesture> { }

	[FormerlySerializedAs("onDrag")]
	[SerializeField]
	private DragEvent _onDrag = new DragEvent();

	[FormerlySerializedAs("onDrop")]
	[SerializeField]
	private DragEvent _onDrop = new DragEvent();

	[FormerlySerializedAs("onUpdate")]
	[SerializeField]
	private DragEvent _onUpdate = new DragEvent();

	[FormerlySerializedAs("onClick")]
	[SerializeField]
	private TapEvent _onClick = new TapEvent();

	public Collider2D MouseCollider;
	/// <summary>
	/// When set, gestures are ignored unless the global game mode is Game.
	/// </summary>
	public bool DisableInCutscenes;
	public float MinClickDelay = 0.25f;
	private bool _isDrag;	

	private bool _wait;

	void OnEnable() {
		InputController.OnDragGesture += OnDrag;
		InputController.OnTapAction += Tap;
		if (MouseCollider != null) {
			MouseCollider.gameObject.SetActive(false);
		}
	}

	void OnDisable() {
		InputController.OnDragGesture -= OnDrag;
		InputController.OnTapAction -= Tap;
		if (MouseCollider != null) {
			MouseCollider.gameObject.SetActive(true);
		}
	}

	void OnDrag(DragGesture gesture) {
		if (DisableInCutscenes && (Globals.Instance.GameMode != Globals.GameModes.Game)) {
			return;
		}
		if (!_isDrag) {
			if (gesture.Raycast.NearObject == null) {
				return;
			}
		}
		if ((gesture.Raycast.NearObject == gameObject) || _isDrag) {
			ProcessGesture(gesture);
		}	else {
			return;
		}
	}

	/// <summary>
	/// Started fires _onDrag and then sets the flag; Ended fires _onDrop and clears it. Any other
	/// state is ignored.
	/// </summary>
	void ProcessGesture(DragGesture gesture) {			
		switch (gesture.State) {
			case GestureRecognitionState.Started:							
				_onDrag.Invoke(gesture);
				_isDrag = true;			
				break;
			case GestureRecognitionState.Ended:
				_onDrop.Invoke(gesture);
				_isDrag = false;				
				break;
			case GestureRecognitionState.InProgress:						
				_onUpdate.Invoke(gesture);
				break;
		}
	}

	void Tap(Gesture gesture) {		
		if (DisableInCutscenes && (Globals.Instance.GameMode != Globals.GameModes.Game)) {
			return;
		}
		// After an accepted tap, further taps are ignored for MinClickDelay seconds, timed through
		// Delay. The click event itself fires immediately.
		if (_wait || gesture.Raycast.NearObject == null) {
			return;
		}
		if (gesture.Raycast.NearObject != gameObject) {
			return;
		}
		_wait = true;
		Delay.Instance.InvokeWithDelay(
			() => {
				_wait = false;
			},
			MinClickDelay
		);
		_onClick.Invoke(gesture);
	}

}
