/*
 * Shows a brief tap marker when the player taps a floor object. OnTap is subscribed to
 * InputController.OnTapAction only while the component is enabled. It reads the nearest raycast
 * hit, and for objects tagged "Floor" it plays the marker clip and hides the marker again after a
 * fixed delay.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour {
	public static CursorManager Instance;

	public HashIDs_CursorManager HashIDs = null;
	public tk2dSpriteAnimator TapMark;

    public bool ForceHide = false;
    public bool IgnoreFloor = false;
	public bool isDebug = false;

	float _tapMarkDelay = 0.5f;

	void Awake () {
		Instance = this;
	}

	public void Init() {
	}

	void OnEnable() {
		InputController.OnTapAction += OnTap;
	}

	void OnDisable() {
		InputController.OnTapAction -= OnTap;
		// Clearing Instance here means code that reads CursorManager.Instance sees null as soon as
		// this component is disabled, not only when it is destroyed.
		Instance = null;
	}

	void OnTap(Gesture gesture) {
        if (InputController.Instance.RaycastData.NearObject == null)
        {
            return;
        }

        switch (InputController.Instance.RaycastData.NearObject.tag)
        {
            case "Floor":
                TapMark.gameObject.SetActive(true);
                TapMark.Play("WalkMark");
                Delay.Instance.InvokeWithDelay(() =>
                {
                    TapMark.Stop();
                    TapMark.gameObject.SetActive(false);
                }, _tapMarkDelay);
                break;
        }
    }
}
