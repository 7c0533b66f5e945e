/*
 * Steps a creature through five tap-driven stages. Each tap plays the currently active animation,
 * and its completion callback activates the next one for the following tap. _process drops taps
 * while a stage is playing and is cleared in each callback. The fifth tap hides the click area,
 * launches a spinning bugeye sprite as a physics body and, after the last animation, disables the
 * creature and enables the pearl pickup bubble.
 */
using UnityEngine;

public class GameCtrl1 : MonoBehaviour
{
    public MultiObjectAnimation Gam1;
    public ClickArea Gam1ClickArea;
    public ClickBubble Gam1TakePearl;
    private bool _process = false;
    
    public void Tap()
    {
        if (_process)
            return;

        _process = true;
        tk2dSpriteAnimator anim = Gam1.GetActiveAnimation();
        // The active animator's name picks the case, so the animation activated in the previous
        // callback decides what this tap plays.
        switch (anim.name)
        {
            case "step1":
                SoundManager.Instance.PlaySound("l07_gam1.1", 1f);
                Gam1.Play("step1", () =>
                    {
                        Gam1.ActivateAnimation("step2", true);
                        _process = false;
                    });
                break;
            case "step2":
                SoundManager.Instance.PlaySound("l07_gam1.2", 1f);
                Gam1.Play("step2", () =>
                    {
                        Gam1.ActivateAnimation("step3", true);
                        _process = false;
                    });
                break;
            case "step3":
                SoundManager.Instance.PlaySound("l07_gam1.3", 1f);
                Gam1.Play("step3", () =>
                    {
                        Gam1.ActivateAnimation("step4", true);
                        _process = false;
                    });
                break;
            case "step4":
                SoundManager.Instance.PlaySound("l07_gam1.4", 1f);
                Gam1.Play("step4", () =>
                    {
                        Gam1.ActivateAnimation("step5", true);
                        _process = false;
                    });
                break;
            case "step5":
                // The click area is hidden first, so this final branch can run only once.
                Gam1ClickArea.gameObject.SetActive(false);
                tk2dSprite sprite = Gam1.ActivateSprite("bugeye", true);
                Rigidbody2D rb = sprite.gameObject.GetComponent<Rigidbody2D>();
                rb.isKinematic = false;
                // A force of (700, 400) and a torque of 250 throw the bugeye up and to the right
                // while it spins; clearing isKinematic above lets physics apply them.
                rb.AddForce(new Vector2(700, 400));
                rb.AddTorque(250);
                Helpers.SetDepth(rb.transform, -2.1f);
                Helpers.DoScale(sprite, Vector3.one);
                SoundManager.Instance.PlaySound("l07_gam1.5", 1f);
                SoundManager.Instance.PlaySound("l07_gam1.5-1", 1f);
                    
                // The pickup bubble is enabled only after the creature's last animation finishes
                // and its object is disabled.
                Gam1.Play("step5", () =>
                    {
                        Gam1.Disable(true, false, false);
                        Gam1TakePearl.Enabled = true;
                        _process = false;
                    });
                break;
        }
    }
}
