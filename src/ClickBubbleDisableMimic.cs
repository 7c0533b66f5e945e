/*
 * Sets a click bubble's Threshold from whether TargetObject is active, polling once per second.
 * When activeSelf equals Invert, Threshold is set to -1. Once the object flips back, the saved
 * value is restored, no sooner than ShowDelay seconds later. Each coroutine starts the other
 * before it ends.
 */
using System.Collections;
using UnityEngine;

public class ClickBubbleDisableMimic : MonoBehaviour {
    public ClickBubble TargetClickBubble;
    public GameObject TargetObject;
    public float ShowDelay = 2f;
    public bool Invert;
    
    private float _prevThreshold;
    private float _updateTime = 1f;

    private void OnEnable()
    {
        // Captured on each enable, unless Threshold is -1, in which case the earlier stored value
        // is kept.
        if (TargetClickBubble.Threshold != -1f)
            _prevThreshold = TargetClickBubble.Threshold;
        StartCoroutine(WaitForDeactivation());
    }

    private IEnumerator WaitForDeactivation()
    {
        while (enabled)
        {
            yield return new WaitForSeconds(_updateTime);
            // With Invert false, this branch is taken when TargetObject has been deactivated.
            if (TargetObject.activeSelf == Invert)
            {
                TargetClickBubble.Threshold = -1f;
                StartCoroutine(WaitForActivation());
                yield break;
            }
        }
    }

    private IEnumerator WaitForActivation()
    {
        yield return new WaitForSeconds(ShowDelay);
        while (enabled)
        {
            yield return new WaitForSeconds(_updateTime);
            if (TargetObject.activeSelf == !Invert)
            {
                TargetClickBubble.Threshold = _prevThreshold;
                StartCoroutine(WaitForDeactivation());
                yield break;
            }
        }
    }
}
