/*
 * Animator state behaviour for the closing phase. On entry it marks the controller Close, plays
 * the off sound and starts Close. Each frame it calls OnUpdate and goes back to the open state if
 * EnableAstral becomes true. On exit it hides the hole, filter and layer holders and turns the
 * incompatible objects back on.
 */
using DG.Tweening;
using UnityEngine;

public class State_Astral_Close : StateMachineBehaviour {
    public AstralController Controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.State = AstralController.States.Close;

        Controller.AstralOffSfx();
        // The animator moves to StateClosed only when Close invokes this callback.
        Controller.Close(() => animator.Play(Controller.StateClosed));
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.OnUpdate();
        if (Controller.EnableAstral) animator.Play(Controller.StateOpen);
    }

    /// <summary>
    /// Exit also runs when reopening mid-close; State_Astral_Open's entry turns these objects back
    /// on.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.AstralHole.SetActive(false);
        Controller.AstralFilter.gameObject.SetActive(false);

        for (int i = 0; i < Controller.AstralLayerHolders.Length; i++) {
            Controller.AstralLayerHolders[i].SetActive(false);
        }

        for (int i = 0; i < Controller.AstralIncompatible.Length; i++) {
            Controller.AstralIncompatible[i].SetActive(true);
        }
    }
}
