/*
 * Turns a tap on this object into a UnityEvent call, listening to taps only while enabled and
 * ignoring repeat taps until MinClickDelay seconds have passed.
 */
using UnityEngine;
using System;
using UnityEngine.Serialization;
using UnityEngine.Events;

public class ClickArea : MonoBehaviour {
	public Collider2D MouseCollider;
	public float MinClickDelay = 0.25f;
	public bool DisableInCutscenes = false;
    /// <summary>
    /// FormerlySerializedAs keeps listeners saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("onClick")]
	[SerializeField]
    private ButtonClickedEvent _onClick = new ButtonClickedEvent();

    bool _wait = false;

    void OnEnable() {
		_wait = false;

		InputController.OnTapAction += Tap;

		if (MouseCollider != null) {
			MouseCollider.gameObject.SetActive(false);
		}
	}

	void OnDisable() {
		InputController.OnTapAction -= Tap;  
	}

	public void Activate() {
		gameObject.SetActive(true);
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}

	void Tap(Gesture gesture) {
		if (DisableInCutscenes && Globals.Instance.GameMode != Globals.GameModes.Game) {
			return;
		}

		if (_wait) return;
		if (gesture.Raycast.NearObject == null) return;

		if (gesture.Raycast.NearObject != gameObject) {
			return;
		}

		// _wait is raised before the reset is scheduled, so with the default 0.25 seconds any tap
		// arriving sooner returns at the _wait check.
		_wait = true;
		Delay.Instance.InvokeWithDelay(()=> {
			_wait = false;
		}, MinClickDelay);

		_onClick.Invoke();

		Debug.Log ("ClickArea tap::"+name);
	}

    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }
}
