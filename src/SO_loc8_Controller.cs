/*
 * Runs a checkpoint controller driven by Pip's horizontal position. Each frame in Game mode it
 * tracks whether Pip is past a gate line and signals on every crossing. If Pip goes past x -11
 * without a pass, it plays a stop animation and enables the use bubble. It also plays a hat
 * animation at random 4–7 second intervals. PassPip and ReturnPip let other code set the pass flag
 * and reset the gate.
 */
using System.Collections;
using UnityEngine;

public class SO_loc8_Controller : MonoBehaviour
{
    public MultiObjectAnimation Controller;
    public ClickBubble UsePipCB;
    public CircleArea ControllerSfx;
    public GameObject Positions;

    bool _pass;
    bool _gate;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        _pass = SceneEventsManager.Instance.GetState("pass");

        Positions.SetActive(_pass);
        StartCoroutine(Wait());
    }

    IEnumerator Signal()
    {
        // With a pass the red sprites go off; without one they light up and an alarm plays. The
        // 1.25 s wait holds up the caller's loop.
        if (_pass)
        {
            Controller.ActivateSprite("bred", false);
            Controller.ActivateSprite("fred", false);
        }
        else
        {
            Controller.ActivateSprite("bred", true);
            Controller.ActivateSprite("fred", true);
            SoundManager.Instance.PlaySound("l08d_sound_57", 1f);
        }

        yield return new WaitForSeconds(1.25f);
    }

    IEnumerator Wait()
    {
        Controller.Play("idle");

        float timer = 0;
        
        float period = Random.Range(4f, 7f);

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Globals.Instance.GameMode != Globals.GameModes.Game)
                continue;
            // The gate turns on right of -16.4 and off left of -16.5. The 0.1 gap keeps a Pip
            // standing on the line from toggling every frame.
            if (_gate)
            {
                if (Pip.Instance.transform.position.x < -16.5f)
                {
                    _gate = false;
                    if(_pass)
                        SoundManager.Instance.PlaySound("l08d_sound_58", 1f);
                    yield return Signal();
                }
            }
            else
            {
                if (Pip.Instance.transform.position.x > -16.4f)
                {
                    _gate = true;
                    if (_pass)
                        SoundManager.Instance.PlaySound("l08d_sound_58", 1f);
                    yield return Signal();
                }
            }

            // The check on UsePipCB.Enabled makes the stop sequence run once, until that bubble is
            // disabled again.
            if (Pip.Instance.transform.position.x > -11f && !UsePipCB.Enabled && !_pass)
            {
                SoundManager.Instance.PlaySound("l08d_sound_17", 1f);
                yield return new WaitForSeconds(1f);
                yield return Controller.Play("stop");
                Controller.Play("idle");
                UsePipCB.Enable();
            }
            // Only one frame's delta is added per pass, so time spent in the waits above or
            // outside Game mode does not count toward the period.
            timer += Time.deltaTime;
            if (timer >= period)
            {
                timer = 0f;
                period = Random.Range(4f, 7f);

                SoundManager.Instance.PlaySound2D("l08d_sound_16", ControllerSfx, FollowingCamera.Instance.transform);
                yield return Controller.Play("hat");
                Controller.Play("idle");
            }
        }
    }

    public void PassPip()
    {
        _pass = true;
    }

    public void ReturnPip()
    {
        // Clearing _gate makes the next Game-mode frame treat Pip as outside. If Pip is still
        // right of -16.4, a crossing fires again with its signal.
        _gate = false;
    }
}
