/*
 * Acts as the hub of the lifter's animator. On entry it routes in a fixed order: "head" to Exit,
 * PipWaitReturn to the pip return, WaitRadioReturn to the radio return, a dancing radio to dance
 * or fish, and a whistling radio to whistling. Otherwise it settles into the reading loop and goes
 * to trash if "trash" is unset. While reading, the update counts time and leaves through
 * ExitFromIdleState, which waits for a trigger and plays readout first. Exit stops the "reading"
 * and "lifter" channels.
 */
using UnityEngine;

public class State_Lifter_Idle : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    /// <summary>
    /// Seconds spent reading since entry; reset on each entry.
    /// </summary>
    float _timer;
    /// <summary>
    /// True while the reading-in clips run or after an exit has been requested; the update does
    /// nothing meanwhile.
    /// </summary>
    bool _wait;
    /// <summary>
    /// Not reset on entry, so successive timeouts alternate: the first goes to knok, the next to
    /// radio, and so on.
    /// </summary>
    bool _knokTime;
    const float ActionDelay = 10f;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("lifter start");
        // The "reading" channel is added before the reading loop is played on it.
        SoundManager.Instance.AddChannel("reading");
        // This lamp offer is set up before any routing below, so it applies on every entry:
        // "trash" set, "head" unset, GetLampCB not yet enabled, and no LampTech in inventory.
        if (SceneEventsManager.Instance.GetState("trash") && !SceneEventsManager.Instance.GetState("head") && !Ctrl.GetLampCB.Enabled && !InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampTech))
        {
            Ctrl.GetLampCB.Enable();
            Ctrl.Lifter.ActivateSprite("lamp1", false);
            Ctrl.Lifter.ActivateSprite("lamp2", true);
        }

        if (SceneEventsManager.Instance.GetState("head"))
        {
            Debug.Log("LOCAL= exit");
            animator.Play("Exit");
            return;
        }
        if (Ctrl.PipWaitReturn)
        {
            animator.Play(Ctrl.StateReturnPip);
            return;
        }

        if (Ctrl.WaitRadioReturn)
        {
            animator.Play(Ctrl.StateReturnRadio);
            return;
        }
        if (Ctrl.RadioCtrl.CanDance())
        {
            // With "fish" set, reverce plays here before dance; otherwise the fish state plays
            // reverce itself.
            if (SceneEventsManager.Instance.GetState("fish"))
                Ctrl.Lifter.Play("reverce", () => animator.Play(Ctrl.StateDance));
            else
                animator.Play(Ctrl.StateFish);

            return;
        }
        if (Ctrl.RadioCtrl.CanWhisling())
        {
            animator.Play(Ctrl.StateWhisling);
            return;
        }
        // Holding the lamp sets ReturnPip.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampTech))
            Ctrl.ReturnPip = true;

        _timer = 0;
        _wait = true;
        // A looping clip other than readloop must reach its trigger before readin starts. If
        // readloop is already playing, reading resumes at once. With no looping clip, readin
        // starts straight away.
        if (Ctrl.Lifter.CurrentAnimation != null && Ctrl.Lifter.CurrentAnimation.Playing && Ctrl.Lifter.CurrentAnimation.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
        {
            Debug.Log("lifter 1");
            if (Ctrl.Lifter.CurrentAnimation.name != "readloop")
            {
                Debug.Log("lifter 2");
                Ctrl.Lifter.DoOnTrigger(() =>
                {
                    SoundManager.Instance.PlaySound("l08d_sound_53", 1f);
                    Ctrl.Lifter.Play("readin", () =>
                    {
                        Ctrl.Lifter.Play("readloop");
                        _wait = false;
                        SoundManager.Instance.PlaySoundLoop("reading", "l08d_sound_54");
                        SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s01a_Lman_humming_loop");
                        // An unset "trash" state sends the lifter to trash as soon as reading
                        // starts; Trash returns here when done.
                        if (!SceneEventsManager.Instance.GetState("trash"))
                        {
                            animator.Play(Ctrl.StateTrash);
                        }
                    });
                });
            }
            else
            {
                Debug.Log("lifter 3");
                _wait = false;
                SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s01a_Lman_humming_loop");
                if (!SceneEventsManager.Instance.GetState("trash"))
                {
                    animator.Play(Ctrl.StateTrash);
                }
            }
        }
        else
        {
            SoundManager.Instance.PlaySound("l08d_sound_53", 1f);
            Debug.Log("lifter 4");
            Ctrl.Lifter.Play("readin", () =>
            {
                Ctrl.Lifter.Play("readloop");
                _wait = false;
                SoundManager.Instance.PlaySoundLoop("reading", "l08d_sound_54");
                SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s01a_Lman_humming_loop");
                if (!SceneEventsManager.Instance.GetState("trash"))
                {
                    animator.Play(Ctrl.StateTrash);
                }
            });

        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (_wait)
            return;
        _timer += Time.deltaTime;

        // Pip waiting takes priority over every timed or radio exit.
        if (Ctrl.PipWaitReturn)
        {
            _wait = true;
            ExitFromIdleState(animator, Ctrl.StateReturnPip);
            return;
        }        
        // After ActionDelay (10 s) of reading this wins over the radio checks below, since it is
        // tested first.
        if (_timer > ActionDelay)
        {
            _knokTime = !_knokTime;
            _wait = true;
            if (_knokTime)
                ExitFromIdleState(animator, Ctrl.StateKnok);
            else
                ExitFromIdleState(animator, Ctrl.StateRadio);
            return;
        }
        else
        if (Ctrl.RadioCtrl.CanWhisling())
        {
            _wait = true;
            ExitFromIdleState(animator, Ctrl.StateWhisling);
            return;
        }
        else if (Ctrl.RadioCtrl.CanDance())
        {
            _wait = true;
            if (SceneEventsManager.Instance.GetState("fish"))
                ExitFromIdleState(animator, Ctrl.StateDance);
            else
                ExitFromIdleState(animator, Ctrl.StateFish);
            return;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SoundManager.Instance.StopChannel("reading");
        SoundManager.Instance.StopChannel("lifter");
    }

    /// <summary>
    /// Defers the change to the lifter's next trigger, then plays readout and moves to nextState.
    /// Callers set _wait first, so it is requested only once.
    /// </summary>
    public void ExitFromIdleState(Animator animator, int nextState)
    {
        Ctrl.Lifter.DoOnTrigger(() =>
        {
            Ctrl.Lifter.Play("readout", () => animator.Play(nextState));
        });
    }
}
