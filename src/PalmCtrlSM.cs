/*
 * Runs a palm as a state machine made of coroutines. Each coroutine sets State, waits on flags and
 * then starts the next state's coroutine. Input methods and collisions only set flags, and most of
 * them act only in a matching State. On the healthy path the palm waits for the hero, bows while
 * bubbles can hit it, and becomes hurt when a bubble hits it. On the hurt path it waits for the
 * hero on the palm, then reacts to a tap or a bending drag, and releasing at full bend launches
 * the fly cutscene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PalmCtrlSM : MonoBehaviour
{
    public MultiObjectAnimation Palm;
    public Transform BendPivot;
    public GameObject BubblesCollider;
    public CircleArea SoundArea;
    public CS_loc4_PalmFly PalmFlyCS;
    public CS_loc4_PalmJumpFail JumpFailCS;
    [Header("Click bubbles")]
    public ClickBubble JumpCB;
    public ClickBubble RoarBubblemanCB;
    public ClickBubble JumpFailCB;


    /// <summary>
    /// The "indahouse" animator, whose frame is set directly while the palm is bent.
    /// </summary>
    tk2dSpriteAnimator _animator;
    AudioSource _sfxSrc;
    bool _hurt = false;
    bool _onPalm = false;
    bool _onTap = false;
    bool _onDrag = false;
    bool _onComeback = false;
    bool _onFly = false;
    bool _onJumpFail = false;
    float _bendRange;
    Vector3 _bendPivot;
    int _frame = 0;

    /// <summary>
    /// Poll interval of the waiting states. _maxFrame is the frame at full bend, so a drag from 0
    /// to 1 maps onto frames 0 to 58.
    /// </summary>
    float _updateTime = 0.5f;
    int _maxFrame = 58;

    public enum States
    {
        WaitPipOk,
        PalmBow,
        WaitPipHurt,
        PipOnPalm,
        BendPalm,
        Comeback,
        PalmTap,
        JumpFail
    };

    [Header("Debug ------------------------------------------------")]
    public States State;

    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        SoundManager.Instance.PlaySound2D("l04_sc11-1_Palma_odinokaya", SoundArea,
            FollowingCamera.Instance.transform, 10000, true);

        _animator = Palm.GetMainAnimator("indahouse");

        SoundManager.Instance.AddChannel("palm", SoundManager.MixerGroups.Sfx);
        _sfxSrc = SoundManager.Instance.GetChannelAudio("palm");

        // A stored "hurt" state makes a reload start straight in the hurt waiting state.
        if (SceneEventsManager.Instance.GetState("hurt"))
        {
            StartCoroutine(StateWaitPipHurt());
        }
        else
        {
            StartCoroutine(StateWaitPipOk());
        }
    }

    IEnumerator StateWaitPipOk()
    {
        State = States.WaitPipOk;

        while (enabled)
        {
            yield return new WaitForSeconds(_updateTime);
            if (Pip.Instance.IsPipNear(3.5f, 5f))
            {
                HelpManager.Instance.WaitForHelp("climb");
                break;
            }
        }
        // BubblesCollider is active only from here until the bow ends or the palm is hurt.
        BubblesCollider.SetActive(true);
        SoundManager.Instance.PlaySound("l04_sc11-2_eye_down", 1);
        yield return Palm.Play("idle2", () =>
        {
            Palm.Play("idle2loop");

            JumpFailCB.Enable();

            SoundManager.Instance.PlaySound("l04_sc11-2_eye_blink", 1);
        });

        StartCoroutine(StatePalmBow());
    }

    IEnumerator StatePalmBow()
    {
        State = States.PalmBow;
        // Clears a hit left over from earlier so the bow does not turn to hurt immediately.
        _hurt = false;
        while (enabled)
        {
            // Checked every frame. Leaving the range ends the bow. When both flags are set on the
            // same frame, the hurt check runs first and wins over the jump fail.
            yield return new WaitForEndOfFrame();

            if (!Pip.Instance.IsPipNear(3.5f, 5f))
            {
                break;
            }

            if (_hurt)
            {
                SceneEventsManager.Instance.SetState("hurt", true);
                BubblesCollider.SetActive(false);
                SoundManager.Instance.PlaySound("l04_sc11-4_eye_dripping", 1);
                yield return Palm.Play("hurt");

                StartCoroutine(StateWaitPipHurt());
                yield break;
            }

            if (_onJumpFail)
            {
                StartCoroutine(StateJumpFail());
                yield break;
            }
        }

        // StateWaitPipOk starts without waiting for idle2to1 to finish, so polling resumes while
        // the palm straightens.
        JumpFailCB.Disable();

        BubblesCollider.SetActive(false);
        Palm.Play("idle2to1", () =>
        {
            Palm.Play("idle");
        });

        StartCoroutine(StateWaitPipOk());
    }

    IEnumerator StateJumpFail()
    {
        State = States.JumpFail;
        // Cleared before the cutscene so returning to StatePalmBow does not enter the jump fail
        // again at once.
        _onJumpFail = false;

        JumpFailCS.OnComplete = () =>
        {
            StartCoroutine(StatePalmBow());
        };

        JumpFailCS.MoveToPlay();

        yield break;
    }

    IEnumerator StateWaitPipHurt()
    {
        State = States.WaitPipHurt;

        JumpFailCB.Disable();
        // In the hurt state only the jump bubble is offered. The jump-fail and roar bubbles are
        // turned off.
        JumpCB.Enable();

        RoarBubblemanCB.Disable();

        Palm.Play("hurtidle");

        while (enabled)
        {
            yield return new WaitForSeconds(_updateTime);
            if (_onPalm)
            {
                StartCoroutine(StatePipOnPalm());
                yield break;
            }
        }
    }

    IEnumerator StatePipOnPalm()
    {
        State = States.PipOnPalm;

        _onPalm = false;

        while (enabled)
        {
            yield return new WaitForEndOfFrame();

            // Tap is checked before drag, so if both flags are set on the same frame the tap wins.
            if (_onTap)
            {
                StartCoroutine(StatePalmTap());
                yield break;
            }

            if (_onDrag)
            {
                StartCoroutine(StateBendPalm());
                yield break;
            }
        }
    }

    IEnumerator StatePalmTap()
    {
        State = States.PalmTap;

        yield return Palm.Play("tap", () =>
        {
            Palm.Play("onpalmidle");
            Palm.PlayAdditional("onpalm");
        });

        // Tap sets the flag only in PipOnPalm, so clearing it after the animation is enough to
        // stop a repeat.
        _onTap = false;

        StartCoroutine(StatePipOnPalm());
    }

    IEnumerator StateBendPalm()
    {
        State = States.BendPalm;

        HelpManager.Instance.DisableHelp("palm");

        while (enabled)
        {
            yield return new WaitForEndOfFrame();

            if (_onComeback)
            {
                StartCoroutine(StateComeback());
                yield break;
            }
        }
    }

    IEnumerator StateComeback()
    {
        State = States.Comeback;

        // Both flags are cleared so the next PipOnPalm pass waits for a fresh drag.
        _onDrag = false;
        _onComeback = false;

        // A release at full bend plays the fly cutscene. That cutscene ends in the hurt waiting
        // state, not back on the palm.
        if (_onFly)
        {
            _onFly = false;
            PalmFlyCS.OnComplete = () =>
            {
                StartCoroutine(StateWaitPipHurt());
            };
            PalmFlyCS.Play();
            yield break;
        }

        // Above frame 51 (58 minus 7) the release animation plays. Otherwise the bend rewinds one
        // frame per rendered frame, so frame 30 takes 30 frames to reach 0.
        if (_frame > _maxFrame - 7)
        {
            yield return Palm.Play("release");
        }
        else
        {
            while (_frame > 0)
            {
                // уменьшение значения
                yield return null;
                _frame--;
                if (_frame < 0) _frame = 0;
                // применение
                _animator.SetFrame(_frame);
            }
        }

        // Reverses the animation swap made in DragStart.
        Palm.ActivateAnimation("indahouse", false);
        Palm.ActivateAnimation("onpalmidle", true);
        Palm.PlayAdditional("onpalm");

        StartCoroutine(StatePipOnPalm());
    }

    public void DragStart(DragGesture gesture)
    {
        if (State == States.PipOnPalm)
        {
            _onDrag = true;
            // _bendRange is the vertical screen distance between the drag start and the pivot. The
            // drag distance divided by this range gives the bend amount.
            _bendPivot = Camera.main.WorldToScreenPoint(BendPivot.position);
            _bendRange = Mathf.Abs(gesture.StartPosition.y - _bendPivot.y);
            Palm.ActivateAnimation("indahouse", true);
            Palm.ActivateAnimation("onpalmidle", false);
            Palm.ActivateAdditional("onpalm", false);
        }
    }

    public void DragUpdate(DragGesture gesture)
    {
        if (State == States.BendPalm)
        {
            // For example, with _bendRange 200 px and a drag of 100 px, value is 0.5 and the frame
            // is floor(0.5 × 58) = 29.
            var value = Mathf.Clamp01((gesture.Position - gesture.StartPosition).magnitude / _bendRange);

            if (gesture.Position.x > gesture.StartPosition.x)
            {
                // Moving right of the start point requests a comeback during the drag. Because
                // _onFly is not set here, the palm takes the release or rewind path.
                _onComeback = true;
            }

            _frame = Mathf.FloorToInt(value * _maxFrame);
            _animator.SetFrame(_frame);

            if (!_sfxSrc.isPlaying)
                SoundManager.Instance.PlaySound("palm", "l04_sc11-4_palm_rustle");
        }
    }

    public void DragEnd(DragGesture gesture)
    {
        if (State == States.BendPalm)
        {
            _onComeback = true;
            // A fly needs frame 56 or higher, which means value must be at least about 0.966.
            _onFly = (_frame >= _maxFrame - 2);
        }
    }

    public void Tap(Gesture gesture)
    {
        if (State == States.PipOnPalm)
        {
            _onTap = true;
        }
    }

    public void OnPalm()
    {
        if (State == States.WaitPipHurt)
        {
            _onPalm = true;
        }
    }

    public void JumpFail()
    {
        _onJumpFail = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (State == States.PalmBow)
        {
            // During PalmBow the colliding object is expected to carry a BubbleController. It is
            // popped and the hurt flag is set.
            collision.collider.GetComponent<BubbleController>().Explode();
            _hurt = true;
        }
        else
        {
            // A collision in any other state clears a pending hit.
            _hurt = false;
        }
    }
}
