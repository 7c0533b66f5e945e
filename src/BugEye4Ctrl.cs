/*
 * Cycles one creature through seven animation steps, one step per tap. Tap reads the name of the
 * currently active animator and plays the next step, wrapping from step7 back to step1. The
 * _process flag blocks taps while a step plays and is cleared in each step's completion callback.
 * On the step5 tap the eye is released only once, guarded by the persistent "bugeye4" scene state,
 * so later loops replay the animation without dropping another eye.
 */
using UnityEngine;

public class BugEye4Ctrl : MonoBehaviour
{
    public MultiObjectAnimation Bugeye4;
    public ClickArea Bugeye4ClickArea;
    public ClickBubble Bugeye4TakeEye;
    /// <summary>
    /// True from an accepted tap until the started step's completion callback runs; taps in between
    /// are ignored.
    /// </summary>
    private bool _process = false;
    
    public void Tap()
    {
        if (_process)   
            return;

        _process = true;
        tk2dSpriteAnimator anim = Bugeye4.GetActiveAnimation();
        if (anim == null)
            return;
        
        // The switch keys on the animator's object name, so the animators must be named step1 to
        // step7; any other name plays nothing.
        switch (anim.name)
        {
            case "step1":
                SoundManager.Instance.PlaySound("l07_be4.1..7", 1f);
                Bugeye4.Play("step2", () =>
                    {
                        _process = false;
                    });
                break;
            case "step2":
                SoundManager.Instance.PlaySound("l07_be4.1..7", 1f);
                Bugeye4.Play("step3", () =>
                    {
                        _process = false;
                    });
                break;
            case "step3":
                SoundManager.Instance.PlaySound("l07_be4.4..6", 1f);
                Bugeye4.Play("step4", () =>
                    {
                        _process = false;
                    });
                break;
            case "step4":
                SoundManager.Instance.PlaySound("l07_be4.4..6", 1f);
                Bugeye4.Play("step5", () =>
                    {
                        _process = false;
                    });
                break;
            case "step5":
                // The state is checked and set before the eye spawns, so only the first step5 tap
                // releases an eye, even over later cycles.
                if (SceneEventsManager.Instance.GetState("bugeye4") == false)
                {
                    SceneEventsManager.Instance.SetState("bugeye4", true);
                    tk2dSprite sprite = Bugeye4.ActivateSprite("eye4", true);
                    Rigidbody2D rb = sprite.gameObject.GetComponent<Rigidbody2D>();
                    rb.isKinematic = false;
                    // A fixed force of (200, 115) throws the eye right and up rather than in a
                    // random direction.
                    rb.AddForce(new Vector2(200, 115));
                    Bugeye4TakeEye.Enabled = true;
                    Helpers.SetDepth(rb.transform, -2.1f);
                }

                SoundManager.Instance.PlaySound("l07_be4.4..6", 1f);
                Bugeye4.Play("step6", () =>
                    {
                        _process = false;
                    });
                break;
            case "step6":
                SoundManager.Instance.PlaySound("l07_be4.8", 1f);
                Bugeye4.Play("step7", () =>
                    {
                        _process = false;
                    });
                break;
            case "step7":
                SoundManager.Instance.PlaySound("l07_be4.1..7", 1f);
                Bugeye4.Play("step1", () =>
                    {
                        _process = false;
                    });
                break;
        }
    }
}
