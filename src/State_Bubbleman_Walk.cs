/*
 * Walks the bubble man along GroundSpline by changing Controller.SplinePos each frame, turning
 * back near either border, then leaves for pusk or idle once a random walk time has passed. The
 * starting direction is random, or after a roar it depends on where Pip stands. Footsteps play on
 * a channel that is removed on exit. Exit also re-enables the roar click bubble unless the "hurt"
 * scene state is set.
 */
using UnityEngine;
using System;

public class State_Bubbleman_Walk : StateMachineBehaviour
{
    public BubbleManController Controller;
    float _speed;
    bool _timeToStop;
    string _chName;
    /// <summary>
    /// Inverts the current Dir: a true Dir becomes false with positive speed and an unflipped
    /// sprite, and a false Dir becomes true with negative speed and a flipped sprite.
    /// </summary>
    private void SwitchDir()
    {
        if (Controller.Dir)
            {_speed = Controller.Speed;Controller.Bubbleman.FlipX = false; Controller.Dir = false;}
        else
            {_speed = -Controller.Speed;Controller.Bubbleman.FlipX = true; Controller.Dir = true;}
    }
    /// <summary>
    /// Unlike SwitchDir this sets a target direction and does nothing if already facing it, so the
    /// border checks that run every frame don't keep flipping.
    /// </summary>
    private void SwitchDirTo(bool dir)
    {
        if (Controller.Dir == dir)
            return;
        _speed = dir ? -Controller.Speed : Controller.Speed;
        Controller.Bubbleman.FlipX = dir;
        Controller.Dir = dir;
    }

    /// <summary>
    /// True only strictly inside 0.25–0.35 of SplinePos; the timed stop is put off while the bubble
    /// man is in this span.
    /// </summary>
    bool BehindRaper()
    {
        return Controller.SplinePos > 0.25f && Controller.SplinePos < 0.35f;
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.Bubbleman.Play("walk");
        // Dir is chosen here and then inverted by SwitchDir below. After a roar, a bubble man left
        // of Pip gets Dir true, which ends as Dir false with positive speed.
        if (Controller.RoarState != 3 )
            Controller.Dir = UnityEngine.Random.Range(0f, 1f) > 0.5f;
        else
        {
            // Clearing RoarState here keeps the RoarState check in OnStateUpdate from sending the
            // animator straight back to idle.
            Controller.RoarState = 0;
            Controller.Dir = Controller.BubblemanHolder.position.x < Pip.Instance.transform.position.x;
        }
        SwitchDir();
        _chName = SoundManager.Instance.PlaySound2D("l04_sc07_bubbleman_footsteps", Controller.SfxArea, FollowingCamera.Instance.transform,20);
        _timeToStop = false;
        Delay.Instance.InvokeWithDelay(() => _timeToStop = true, UnityEngine.Random.Range(Controller.WalkTimeRange.x, Controller.WalkTimeRange.y));
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Controller.SplinePos += _speed * Time.deltaTime;
        // The 0.025 margin keeps the walker off the borders: with SplinePosBorders (0.1, 0.9), it
        // turns to positive speed below 0.125 and to negative speed above 0.875.
        if (Controller.SplinePos < Controller.SplinePosBorders.x + 0.025f)
            SwitchDirTo(false);
        if (Controller.SplinePos > Controller.SplinePosBorders.y - 0.025f)
            SwitchDirTo(true);
        var pos = Controller.GroundSpline.GetPositionOnSpline(Controller.SplinePos);
        Controller.BubblemanHolder.position = new Vector3(pos.x, pos.y + Controller.HeightOffset, Controller.BubblemanHolder.position.z);
        var ang = Controller.GroundSpline.GetOrientationOnSpline(Controller.SplinePos).eulerAngles;
        // The spline orientation's x Euler angle is applied as the holder's z rotation.
        Controller.BubblemanHolder.rotation = Quaternion.Euler(0, 0, ang.x);

        // The walk-time check comes before the RoarState check, so once time is up the next state
        // handles any roar.
        if (_timeToStop && !BehindRaper())
        {
            if (UnityEngine.Random.Range(0f, 1f) < Controller.PuskProbability)
            {
                animator.Play(Controller.StatePusk);
            }
            else
            {
                animator.Play(Controller.StateIdle);
            }
            return;
        }
        if (Controller.RoarState != 0)
        {
            // A nonzero RoarState goes to idle, whose update then passes on to roar.
            animator.Play(Controller.StateIdle);
            return;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!SceneEventsManager.Instance.GetState("hurt"))
        {
            Controller.RoarClickBubble.Enabled = true;
        }
        SoundManager.Instance.RemoveChannel(_chName);
    }
}
