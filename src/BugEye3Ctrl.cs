/*
 * Drives a three-tap chain on one animation object. Each tap hides its own click area and the
 * current sprite, plays a sound and a step animation, and then shows the next sprite and click
 * area in the completion callback. The taps must come in the order 1, 2, 3, because each click
 * area is activated only by the previous step's callback. The last step turns the eye sprite into
 * a dynamic physics body, pushes it sideways at random and enables its pickup bubble.
 */
using System;
using UnityEngine;

public class BugEye3Ctrl : MonoBehaviour
{
    public MultiObjectAnimation Bugeye3;
    public ClickArea Bugeye3ClickArea1;
    public ClickArea Bugeye3ClickArea2;
    public ClickArea Bugeye3ClickArea3;
    public ClickBubble Bugeye3TakeEye;

    public void Tap1()
    {
        Bugeye3ClickArea1.gameObject.SetActive(false);
        Bugeye3.ActivateSprite("wait", false);
        SoundManager.Instance.PlaySound("l07_be3.1", 1f);
        Bugeye3.Play("step1", () =>
            {
                Bugeye3.Disable(true, false, false);
                Bugeye3.ActivateSprite("eye1", true);
                Bugeye3ClickArea2.gameObject.SetActive(true);
            });
    }

    public void Tap2()
    {
        Bugeye3ClickArea2.gameObject.SetActive(false);
        Bugeye3.ActivateSprite("eye1", false);  
        SoundManager.Instance.PlaySound("l07_be3.2", 1f);
        Bugeye3.Play("step2", () =>
            {
                Bugeye3.Disable(true, false, false);
                Bugeye3.ActivateSprite("eye2", true);
                Bugeye3ClickArea3.gameObject.SetActive(true);
            });
    }

    public void Tap3()
    {
        Bugeye3ClickArea3.gameObject.SetActive(false);
        Bugeye3.ActivateSprite("eye2", false);
        SoundManager.Instance.PlaySound("l07_be3.3", 1f);
        Bugeye3.Play("step3", () =>
            {
                Bugeye3.Disable(true, false, false);
                tk2dSprite sprite = Bugeye3.ActivateSprite("eye3", true);
                Rigidbody2D rb = sprite.gameObject.GetComponent<Rigidbody2D>();
                // With isKinematic cleared, the force below applies: 20 to 50 horizontally, with
                // the sign given by Helpers.RandPosOrNeg().
                rb.isKinematic = false;
                rb.AddForce(new Vector2(UnityEngine.Random.Range(20f, 50f), 0) * Helpers.RandPosOrNeg());
                Bugeye3TakeEye.Enabled = true;
                Helpers.SetDepth(rb.transform, -4.1f);
            });
    }
}
