/*
 * Runs the lifter's idle loop and two one-off events around Pip. In Game mode a per-frame timer
 * counts up: at 20 it plays readout and SmackRadio, which hits the radio and has RadioCtrl pick
 * random antenna states; past 50 it runs Knok, a glow flicker and knock, and the count starts over
 * from -5. When Pip first walks past x 117 the trash animation plays. When _returnPip is set, Pip
 * is pushed back to x 117.44 and PipReturn plays. Both events rewind the timer, which delays the
 * next cycle. The "head" state read in OnEnable stops the whole loop.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SO_loc5_Lifter : MonoBehaviour
{
    public MultiObjectAnimation Lifter;

    public MultiObjectAnimation Radio;

    public SO_loc5_Radio RadioCtrl;

    public CS_loc5_PipReturn PipReturn;
    public CS_loc5_LifterTrash LifterTrash;
    public CircleArea LifterSfx;

    public ClickBubble GetLampCB;
    /// <summary>
    /// Seconds into the idle cycle. Negative values are lead-in delay, so a reset to -5 leaves 25 s
    /// before the smack window at 20.
    /// </summary>
    private float _timer;

    /// <summary>
    /// Cached in Start; Knok and Flash fade its alpha.
    /// </summary>
    tk2dSprite _glowSpr;

    /// <summary>
    /// Set by ReturnPip or by holding LampTech at enable, and cleared once Pip has been pushed
    /// back.
    /// </summary>
    bool _returnPip;
    /// <summary>
    /// Only ever set to true in this class; while it is true, Update does nothing.
    /// </summary>
    bool _disable;
    /// <summary>
    /// Seeded from the "trash" state, so the trash event plays at most once.
    /// </summary>
    bool _trash;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        _glowSpr = Lifter.GetSprite("glow");
        // With "trash" done and "head" not, the lamp bubble is enabled and lamp1 is swapped for
        // lamp2; the Enabled check skips this if the bubble is already on.
        if (SceneEventsManager.Instance.GetState("trash") && !SceneEventsManager.Instance.GetState("head") && !GetLampCB.Enabled)
        {
            GetLampCB.Enable();
            Lifter.ActivateSprite("lamp1", false);
            Lifter.ActivateSprite("lamp2", true);
        }        
    }

    void OnEnable()
    {
        // Each enable restarts the count from 0, which is 20 s before the first smack.
        _timer = 0f;

        if (SceneEventsManager.Instance.GetState("head"))
        {
            _disable = true;
        }

        _trash = SceneEventsManager.Instance.GetState("trash");

        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampTech))
        {
            _returnPip = true;
        }
    }

    public void ReturnPip()
    {
        _returnPip = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_disable)
        {
            return;
        }

        if (!_trash)
        {
            if (Pip.Instance.transform.position.x > 117f)
            {
                _trash = true;

                // -15 leaves 35 s before the smack window opens at 20.
                _timer = -15f;
                LifterTrash.Play();
            }
        }

        if (_returnPip)
        {
            if (Pip.Instance.transform.position.x < 117.44f)
            {
                // Dropping the queued commands and retargeting the current one to Pip's own x with
                // no action stops him walking on before the 0.2 s tween moves him.
                Pip.Instance.ClearPreCommands();
                if (Pip.Instance.CurrentCommand != null)
                {
                    Pip.Instance.CurrentCommand.Action = null;
                    Pip.Instance.CurrentCommand.TargetPoint = Pip.Instance.transform.position.x;
                }

                Pip.Instance.transform.DOMoveX(117.44f, 0.2f);
                // Stops the humming loop that SmackRadio and Knok start on the "lifter" channel.
                SoundManager.Instance.StopChannel("lifter");
                PipReturn.Play();
                _returnPip = false;
                // -20 leaves 40 s before the next smack window.
                _timer = -20f;
                return;
            }
        }

        if (SceneEventsManager.Instance.GetState("half"))
        {
        }

        // Outside Game mode, or once the disco runs, the timer is held at -5 so the cycle restarts
        // from scratch afterwards.
        if (Globals.Instance.GameMode != Globals.GameModes.Game || SceneEventsManager.Instance.GetState("disco"))
        {
            _timer = -5f;
            return;
        }

        _timer += Time.deltaTime;
        // Jumping to 21 makes the window fire once per cycle. A frame that carries the timer from
        // below 20 to past 20.5 skips it for that cycle. Only readloop and whislingloop, the loops
        // SmackRadio and Knok end in, lead to a smack.
        if (_timer > 20f && _timer < 20.5f)
        {
            _timer = 21f;
            if (Lifter.CurrentAnimation.name == "readloop")
            {
                Lifter.DoOnTrigger(delegate
                {
                    Lifter.Play("readout", delegate
                    {
                        SmackRadio();
                    });
                });
            }
            else
                if (Lifter.CurrentAnimation.name == "whislingloop")
                {
                    Lifter.DoOnTrigger(delegate
                    {
                        Lifter.Play("readout", delegate
                        {
                            SmackRadio();
                        });
                    });
                }
        }
       
        // From 21 this takes another 29 s; with the reset to -5, a full cycle is 55 s of Game-mode
        // time.
        if (_timer > 50f)
        {
            _timer = -5f;

            // The int overload of Random.Range returns 5 to 9, so the delay is a whole number of
            // seconds.
            SoundManager.Instance.PlaySoundWithDelay("aqua", "l05_cave_s08a_fish_airbubbles_loop", Random.Range(5, 10));
            Lifter.DoOnTrigger(delegate
            {
                Lifter.Play("readout", delegate
                {
                    Knok();
                });
            });
        }
    }

    /// <summary>
    /// The frame-event callback makes the radio react mid-swing. The completion callback returns
    /// the lifter to readloop, the loop the 20 s branch checks for, and restarts the humming.
    /// </summary>
    void SmackRadio()
    {
        SoundManager.Instance.PlaySound("l05_cave_s01_Lman_hits_Radio", 1f);

        Lifter.Play("smack", delegate
        {
            Lifter.Play("readin", delegate
            {
                Lifter.Play("readloop");
            });
            SoundManager.Instance.PlaySound2D("lifter", "l05_cave_s01a_Lman_humming_loop", LifterSfx, FollowingCamera.Instance.transform, true, true, 0f, 1f);
        }, delegate(tk2dSpriteAnimationFrame x)
        {
            RadioCtrl.HideAntens();
            // Removes the "aquachange" channel that SO_loc5_Radio.CheckDisco creates.
            SoundManager.Instance.RemoveChannel("aquachange");
            Radio.Play("rhit", delegate
            {
                Radio.Play("ridle");
                RadioCtrl.Smack();
            });
        });
    }

    void Knok()
    {
        SoundManager.Instance.PlaySound("lifter", "l05_cave_s06_lamp_1");
        float flickTime = 0.075f;
        // Five fades of 0.075 s plus a 0.6 s pause: the glow ends at 0 after 0.975 s, and then
        // knok starts.
        Sequence seq = DOTween.Sequence();
        seq.Append(Helpers.DoFade(_glowSpr, 0f, flickTime));
        seq.Append(Helpers.DoFade(_glowSpr, 1f, flickTime));
        seq.AppendInterval(0.6f);
        seq.Append(Helpers.DoFade(_glowSpr, 0f, flickTime));
        seq.Append(Helpers.DoFade(_glowSpr, 1f, flickTime));
        seq.Append(Helpers.DoFade(_glowSpr, 0f, flickTime));
        seq.AppendCallback(delegate
        {
            Lifter.Play("knok", delegate
            {
                // The "half" state decides which of the two loops the 20 s branch will find next
                // time.
                if (SceneEventsManager.Instance.GetState("half"))
                {
                    Lifter.Play("whisling", delegate
                    {
                        Lifter.Play("whislingloop");
                    });
                }
                else
                {
                    Lifter.Play("readin", delegate
                    {
                        Lifter.Play("readloop");
                    });
                }
                SoundManager.Instance.PlaySound2D("lifter", "l05_cave_s01a_Lman_humming_loop", LifterSfx, FollowingCamera.Instance.transform, true, true, 0f, 1f);
            }, delegate(tk2dSpriteAnimationFrame x)
            {
                // An event with eventInt 1 leaves the glow at 0.75; any other value flashes it and
                // turns it off.
                if (x.eventInt == 1)
                {
                    Flash(flickTime, false);
                }
                else
                {
                    Flash(flickTime, true);
                }
            });


        });
        seq.Play();
    }

    /// <summary>
    /// Two or three fades of flickTime, which with Knok's value is 0.15 or 0.225 s.
    /// </summary>
    void Flash(float flickTime, bool finishOff)
    {
        Sequence seqFlash = DOTween.Sequence();
        seqFlash.Append(Helpers.DoFade(_glowSpr, 0f, flickTime));
        seqFlash.Append(Helpers.DoFade(_glowSpr, 0.75f, flickTime));
        if (finishOff)
        {
            seqFlash.Append(Helpers.DoFade(_glowSpr, 0f, flickTime));
        }
        seqFlash.Play();
    }
}
