/*
 * Shows the help lamp and the help button while the animator is in this state. HelpManager.HasHelp
 * picks the lit or unlit lamp image, which scales in over LampShowTime. Each update keeps the two
 * images in step with HasHelp. When the indicator is disabled, a cutscene starts or help is turned
 * off, the visible image scales out once, and its completion plays StateSwitch. Exit hides both
 * images and the button.
 */
using DG.Tweening;
using UnityEngine;

public class State_BRindicator_Lamp : StateMachineBehaviour {

    public BottomRightIndicatorController Controller;
    private Tweener _tween;
    /// <summary>
    /// Set on the first frame that calls for leaving, so the scale-out tween starts only once while
    /// the state lingers until that tween completes.
    /// </summary>
    private bool _isExit;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _isExit = false;
        Controller.HelpButton.gameObject.SetActive(true);

        if (_tween != null)
            _tween.Kill();
        // The lit lamp grows in only when help exists and it is not already active; otherwise the
        // unlit one is shown. Each branch sets the other image to full scale, so a later swap in
        // OnStateUpdate shows it at once without a tween.
        if (HelpManager.Instance.HasHelp && !Controller.LampOn.gameObject.activeSelf)
        {
            Controller.LampOff.transform.localScale = Vector3.one;
            Controller.LampOn.transform.localScale = Vector3.zero;
            Controller.LampOn.gameObject.SetActive(true);
            _tween = Controller.LampOn.rectTransform.DOScale(Vector3.one, Controller.LampShowTime);
        }
        else
        {
            Controller.LampOn.transform.localScale = Vector3.one;
            Controller.LampOff.transform.localScale = Vector3.zero;
            Controller.LampOff.gameObject.SetActive(true);
            _tween = Controller.LampOff.rectTransform.DOScale(Vector3.one, Controller.LampShowTime);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Controller.Enabled || Globals.Instance.GameMode == Globals.GameModes.Cutscene || !Controller.HelpEnabled)
        {
            if (!_isExit)
            {
                _isExit = true;
                Exit(animator);
            }
        }

        if (HelpManager.Instance.HasHelp && !Controller.LampOn.gameObject.activeSelf)
        {
            Controller.LampOn.gameObject.SetActive(true);
            Controller.LampOff.gameObject.SetActive(false);
        }
        else if (!HelpManager.Instance.HasHelp && Controller.LampOn.gameObject.activeSelf)
        {
            Controller.LampOn.gameObject.SetActive(false);
            Controller.LampOff.gameObject.SetActive(true);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.LampOff.gameObject.SetActive(false);
        Controller.LampOn.gameObject.SetActive(false);
        Controller.HelpButton.gameObject.SetActive(false);
    }

    private void Exit(Animator animator)
    {
        if (_tween != null)
            _tween.Kill();
        if (Controller.LampOn.gameObject.activeSelf)
            _tween = Controller.LampOn.rectTransform.DOScale(Vector3.zero, Controller.LampShowTime).OnComplete(() => animator.Play(Controller.StateSwitch));
        else
            _tween = Controller.LampOff.rectTransform.DOScale(Vector3.zero, Controller.LampShowTime).OnComplete(() => animator.Play(Controller.StateSwitch));
    }
}
