/*
 * Runs the bubble's DOTween show and hide animations for the visible state. On entry it either
 * makes the bubble interactive at once, when HideBubble is set, or tweens the parts into place and
 * up to full scale. In that case the colliders are enabled only after the icon tween completes.
 * Each frame it starts a hide once the bubble is fully shown and it is either disabled or CanShow
 * fails. A finished hide plays Invisible, which leaves this state.
 */
using DG.Tweening;
using UnityEngine;

public class State_ClickBubble_Visible : StateMachineBehaviour {
    public ClickBubble ClickBubbleController;

    /// <summary>
    /// Becomes true once the show finishes or is skipped, and false when a hide ends. It gates both
    /// the hide trigger and the per-frame Scale.
    /// </summary>
    private bool _visible = false;
    /// <summary>
    /// Set when a hide starts, so later frames don't start another one while the tweens still run.
    /// </summary>
    private bool _hiding = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // In HideBubble mode there is no show animation, and the flags and colliders go straight
        // to the shown, clickable state.
        if (ClickBubbleController.HideBubble)
        {            
            _hiding = false;
            _visible = true;
            ClickBubbleController.BubbleCollider.enabled = true;

            ClickBubbleController.AdditionalCollidersSetActive(true);

            return;
        }

        ClickBubbleController.Scale();
        // The flags live on this behaviour between visits, so a hide flag left from the previous
        // visit is cleared here.
        _hiding = false;

        ClickBubbleController.Show();

        // The moves take ActionShowTime minus ActionShowDelta, so they land before the scaling
        // ends. For example, 0.5 and 0.1 give 0.4 s of movement against 0.5 s of scaling.
        ClickBubbleController.BubbleM.transform.DOLocalMove(ClickBubbleController.PosM, ClickBubbleController.ActionShowTime - ClickBubbleController.ActionShowDelta);
        // The icon is activated when the L part reaches its position.
        ClickBubbleController.BubbleL.transform.DOLocalMove(ClickBubbleController.PosL, ClickBubbleController.ActionShowTime - ClickBubbleController.ActionShowDelta)
            .OnComplete(() =>
            {
                ClickBubbleController.Icon.gameObject.SetActive(true);
            }
        );

        DOTween.To(
            () => ClickBubbleController.BubbleM.scale,
            x => ClickBubbleController.BubbleM.scale = x,
            Vector3.one, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.OutBounce);

        DOTween.To(
            () => ClickBubbleController.BubbleS.scale,
            x => ClickBubbleController.BubbleS.scale = x,
            Vector3.one, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.OutBounce);

        DOTween.To(
            () => ClickBubbleController.BubbleL.scale,
            x => ClickBubbleController.BubbleL.scale = x,
            Vector3.one, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.OutBounce);

        DOTween.To(
            () => ClickBubbleController.BubbleLight.scale,
            x => ClickBubbleController.BubbleLight.scale = x,
            Vector3.one, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.OutBounce);

        // Only the icon's scale tween carries a completion callback, so its end, shared in
        // duration with the other scale tweens, makes the bubble clickable.
        DOTween.To(
            () => ClickBubbleController.Icon.scale,
            x => ClickBubbleController.Icon.scale = x,
            Vector3.one, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.OutBounce)
            .OnComplete(() => {
                ClickBubbleController.BubbleLight.scale = Vector3.one;
                _visible = true;
                ClickBubbleController.BubbleCollider.enabled = true;

                ClickBubbleController.AdditionalCollidersSetActive(true);
            });
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // A hide starts only once per show, only after the show has completed, and only when the
        // bubble is disabled or may no longer show.
        if (!_hiding && _visible && (!ClickBubbleController.Enabled || !ClickBubbleController.CanShow()))
        {
            _hiding = true;
            HideBubble(animator);

            ClickBubbleController.BubbleCollider.enabled = false;
        }

        // While fully shown and not hiding, Scale is reapplied every frame, except in HideBubble
        // mode.
        if (!ClickBubbleController.HideBubble && !_hiding && _visible)
        {
            ClickBubbleController.Scale();
        }        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Every way out of this state ends in Hide, including the Invisible play at the end of a
        // hide.
        ClickBubbleController.Hide();              
    }

    /// <summary>
    /// In HideBubble mode this switches to Invisible immediately. Otherwise it tweens the parts
    /// back to the origin and to zero scale linearly, and switches only when the icon tween
    /// completes.
    /// </summary>
    private void HideBubble(Animator animator) {
        if (ClickBubbleController.HideBubble)
        {
            _visible = false;
            animator.Play("Invisible");

            ClickBubbleController.AdditionalCollidersSetActive(false);

            return;
        }

        // Hiding uses the full ActionShowTime, without subtracting ActionShowDelta as the show
        // does.
        ClickBubbleController.BubbleM.transform.DOLocalMove(Vector3.zero, ClickBubbleController.ActionShowTime);
        ClickBubbleController.BubbleL.transform.DOLocalMove(Vector3.zero, ClickBubbleController.ActionShowTime);

        DOTween.To(
            () => ClickBubbleController.BubbleM.scale,
            x => ClickBubbleController.BubbleM.scale = x,
            Vector3.zero, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.Linear);

        DOTween.To(
            () => ClickBubbleController.BubbleS.scale,
            x => ClickBubbleController.BubbleS.scale = x,
            Vector3.zero, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.Linear);

        DOTween.To(
            () => ClickBubbleController.BubbleL.scale,
            x => ClickBubbleController.BubbleL.scale = x,
            Vector3.zero, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.Linear);

        DOTween.To(
            () => ClickBubbleController.BubbleLight.scale,
            x => ClickBubbleController.BubbleLight.scale = x,
            Vector3.zero, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.Linear);

        DOTween.To(
            () => ClickBubbleController.Icon.scale,
            x => ClickBubbleController.Icon.scale = x,
            Vector3.zero, ClickBubbleController.ActionShowTime)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // Playing Invisible leaves this state and triggers OnStateExit. Deactivating the
                // icon undoes its activation during the show.
                _visible = false;
                animator.Play("Invisible");

                ClickBubbleController.AdditionalCollidersSetActive(false);

                ClickBubbleController.Icon.gameObject.SetActive(false);
            }
        );  
    }

}
