/*
 * Runs a two-tap sequence on one animated object. Tap1 hides its click area and plays the first
 * opening animation. Its completion callback shows the second idle sprite and enables the second
 * click area, so Tap2 can only follow Tap1. Tap2 ends by turning the eye sprite into a physics
 * body and enabling its pickup bubble.
 */
using System;
using UnityEngine;

public class BugEye2Ctrl : MonoBehaviour
{
    public MultiObjectAnimation Bugeye2;
    public ClickArea Bugeye2ClickArea1;
    public ClickArea Bugeye2ClickArea2;
    public ClickBubble TakeBugeye2;
    
    public void Tap1()
    {
        Bugeye2ClickArea1.gameObject.SetActive(false);
        Bugeye2.ActivateSprite("idle1", false);
        SoundManager.Instance.PlaySound("l07_be2.1", 1f);
        Bugeye2.Play("open1", () =>
            {
                Bugeye2.Disable(true, false, false); 
                Bugeye2.ActivateSprite("idle2", true);
                Bugeye2ClickArea2.gameObject.SetActive(true);
            });
    }

    public void Tap2()
    {
        Bugeye2.ActivateSprite("idle2", false);
        Bugeye2ClickArea2.gameObject.SetActive(false);
        SoundManager.Instance.PlaySound("l07_be2.2", 1f);
        Bugeye2.Play("open2", () =>
            {
                Bugeye2.Disable(true, false, false); 
                tk2dSprite sprite = Bugeye2.ActivateSprite("eye2", true);
                Rigidbody2D rb = sprite.gameObject.GetComponent<Rigidbody2D>();
                // Clearing isKinematic lets the Rigidbody2D react to the AddForce below.
                rb.isKinematic = false;
                // The horizontal force is random between 25 and 50 and the vertical part is zero.
                // The force is scaled by the Helpers.RandPosOrNeg() factor.
                rb.AddForce(new Vector2(UnityEngine.Random.Range(25f, 50f), 0) * Helpers.RandPosOrNeg());
                Helpers.SetDepth(rb.transform, -2.1f);
                TakeBugeye2.Enable();
            });
    }
}
