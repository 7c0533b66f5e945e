/*
 * Animator state behaviour for the opening phase. On entry it marks the controller Open, shows the
 * hole, filter and every layer holder, hides the incompatible objects, plays the on sound and
 * starts Open. Each frame it updates and plays the closing state once EnableAstral is false.
 */
using DG.Tweening;
using UnityEngine;

public class State_Astral_Open : StateMachineBehaviour {
    public AstralController Controller;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.State = AstralController.States.Open;
		
        Controller.AstralHole.SetActive(true);
        Controller.AstralFilter.gameObject.SetActive(true);

        for (int i = 0; i < Controller.AstralLayerHolders.Length; i++)
        {
            Controller.AstralLayerHolders[i].SetActive(true);
        }

        for (int i = 0; i < Controller.AstralIncompatible.Length; i++)
        {
            Controller.AstralIncompatible[i].SetActive(false);
        }

        Controller.AstralOnSfx();
        // Unlike Close, Open is given no callback here.
        Controller.Open();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Controller.OnUpdate();
        if (!Controller.EnableAstral) animator.Play(Controller.StateClose);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
