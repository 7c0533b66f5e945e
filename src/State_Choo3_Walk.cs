/*
 * Plays wstart, then loops walk, and moves the holder along GroundSpline toward Pip at Speed
 * spline units per second. It returns to idle when Pip is left of x −20 or within MinDistIdle.
 * MinDistWalk in the idle state and MinDistIdle here set how far Pip may move before walking
 * restarts.
 */
using UnityEngine;

public class State_Choo3_Walk : StateMachineBehaviour
{
    public SO_loc5_Choo3 Controller;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.Choo.Play("wstart", () => Controller.Choo.Play("walk"));
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Left of x −21 the walker only raises SplinePos whatever Pip does, and returns before the
        // fire and depth checks below.
        if (Controller.ChooHolder.position.x < -21)
        {
            Controller.Dir = false;
            Controller.SplinePos += Controller.Speed * Time.deltaTime;
            var pos = Controller.GroundSpline.GetPositionOnSpline(Controller.SplinePos);
            Controller.ChooHolder.position = new Vector3(pos.x, pos.y + Controller.HeightOffset, Controller.ChooHolder.position.z);
            return;
        }
        if (Pip.Instance.transform.position.x < -20)
        {
            animator.Play(Controller.StateIdle);
            return;
        }
        if(Mathf.Abs( Pip.Instance.transform.position.x - Controller.ChooHolder.position.x) > Controller.MinDistIdle )
        {
            // Pip at a larger x raises SplinePos with Dir false; otherwise SplinePos falls with
            // Dir true.
            if(Pip.Instance.transform.position.x > Controller.ChooHolder.position.x)
            {
                Controller.Dir = false;
                Controller.SplinePos += Controller.Speed * Time.deltaTime;
            }
            else
            {
                Controller.Dir = true;
                Controller.SplinePos -= Controller.Speed * Time.deltaTime;
            }
            var pos = Controller.GroundSpline.GetPositionOnSpline(Controller.SplinePos);
            Controller.ChooHolder.position = new Vector3(pos.x,pos.y + Controller.HeightOffset, Controller.ChooHolder.position.z);
        }
        else
        {
            animator.Play(Controller.StateIdle);
        }

        // Checked even after switching to idle this frame; below 0.1 the GoToFire sequence plays
        // and the controller's object is deactivated.
        if (Controller.SplinePos < 0.1f)
        {
            Controller.GoToFire.Play();
            Controller.gameObject.SetActive(false);
        }
        // Only for x strictly between 2 and 16 is the holder moved to local z 18; elsewhere it
        // goes to −2.
        if (Controller.ChooHolder.position.x > 2 && Controller.ChooHolder.position.x < 16)
        {
            Helpers.MoveToLocalZ(Controller.ChooHolder, 18);
        }
        else
        {
            Helpers.MoveToLocalZ(Controller.ChooHolder, -2);
        }
    }
}
