/*
 * Drives a king character from saved scene states once loading ends. A killed king does nothing, a
 * given king plays joy loops with its box placed, a scared king repeats a fear sound, and
 * otherwise an idle loop alternates two animations that each tween the box. UpdateBubbles chooses
 * the radio choices from the inventory contents. When Pip carries seven or more spikes, a watcher
 * waits for Pip to come near the king, then StopWiggle ends the idle loop and KingScared plays.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SO_loc7_2_KingCtrl : MonoBehaviour
{
    public MultiObjectAnimation King;
    public MultiObjectAnimation Misc;
    public RadioBubbles Bubbles;
    public CS_loc7_2_KingScared KingScared;
    public CircleArea KingSfx;

    Sequence _seq;
    bool _stop;

    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        Bubbles.DisableAll();
        // The order of checks sets priority: "kill" beats "give", which beats "scared". The idle
        // loop starts only when none of them is set.
        if (SceneEventsManager.Instance.GetState("kill"))
        {
            yield break;
        }
        // The kill path returns before these channels are added, so a killed king never gets them.
        SoundManager.Instance.AddChannel("kingidle1", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("kingidle2", SoundManager.MixerGroups.Sfx);
        if (SceneEventsManager.Instance.GetState("give"))
        {
            SoundManager.Instance.PlaySound2D("energonin", "l08d_sound_50-hifrq_loop", KingSfx, true, 1f);
            SoundManager.Instance.PlaySound2D("kinghappy", "l08d_sound_50-loop_of_joy", KingSfx, true, 1f);
            Misc.GetSprite("box").transform.localPosition = new Vector3(-0.5642632f, -28.46804f, 0f);
            yield break;
        }
        if (SceneEventsManager.Instance.GetState("scared"))
        {
            if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Weapon))
            {
                Bubbles.EnableRadio("CB_KillAfraid", "CB_Eat");
            }
            else
            {
                Bubbles.EnableRadio("CB_EatSingle");
            }
            Scare();
			King.Play ("bad_idle");
            yield break;
        }
        StartCoroutine(KingIdle());
        // With seven or more spikes, UpdateBubbles enables nothing, so this watcher is the only
        // reaction the king offers.
        if(Pip.Instance.SpikesCount >= 7)
            StartCoroutine(WaitPipWithSpikes());
            
    }

    public void Scare()
    {
        StartCoroutine(Scared());
    }

    IEnumerator Scared()
    {
        // Checks the kill state once per pass and otherwise replays the fear sound every 5
        // seconds.
        while (true)
        {
            if (SceneEventsManager.Instance.GetState("kill"))
            {
                yield break;
            }
            SoundManager.Instance.PlaySound2D("kingidle1", "king_fear_loop", KingSfx);
            yield return new WaitForSeconds(5f);
        }
    }

    IEnumerator KingIdle()
    {
        yield return new WaitForSeconds(1f);
        UpdateBubbles();
        // _stop is tested after each awaited animation, so StopWiggle ends the loop at the next
        // animation boundary, not in mid-play.
        while (!_stop)
        {
            SoundManager.Instance.PlaySound2D("kingidle1", "l08d_sound_42", KingSfx);
            // The callback builds a new box tween and overwrites _seq, so StopWiggle always kills
            // the most recently created one.
            yield return King.Play("idle", null, x => {
                Transform box = Misc.GetSprite("box").transform;
                _seq = DOTween.Sequence();
                // The box sways left to x -0.715 over 0.9 s, then back to -0.55 over 0.8 s, 1.7 s
                // in all.
                _seq.Append(box.DOLocalMoveX(-0.715f, 0.9f).SetEase(Ease.InOutCubic));
                _seq.Append(box.DOLocalMoveX(-0.55f, 0.8f).SetEase(Ease.InOutCubic));
                _seq.Play();
            }
                 );
            if (_stop)
                yield break;
            SoundManager.Instance.PlaySound2D("kingidle2", "l08d_sound_43", KingSfx);
            yield return King.Play("up", null, x => {
                Transform box = Misc.GetSprite("box").transform;
                _seq = DOTween.Sequence();
                // The box rises to y -24.8 over 0.9 s, holds for 0.5 s, then bounces down to -25.6
                // over 0.5 s, 1.9 s in all.
                _seq.Append(box.DOLocalMoveY(-24.8f, 0.9f).SetEase(Ease.Linear));
                _seq.AppendInterval(0.5f);
                _seq.Append(box.DOLocalMoveY(-25.6f, 0.5f).SetEase(Ease.OutBounce));
                _seq.Play();
            }
                );
            if (_stop)
                yield break;
        }
    }

    [ContextMenu("UpdateBubbles")]
    void UpdateBubbles()
    {
        // Below seven spikes: energon with a weapon offers kill or give, energon alone offers a
        // single give, and no energon offers the quest bubble.
        if (Pip.Instance.SpikesCount < 7)
        {
            if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Energon))
            {
                if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Weapon))
                {
                    Bubbles.EnableRadio("CB_Kill", "CB_Give");
                }
                else
                {
                    Bubbles.EnableRadio("CB_GiveSingle");
                }
            }
            else
            {
                Bubbles.EnableRadio("CB_Quest");
            }
        }
    }

    IEnumerator WaitPipWithSpikes()
    {
        Debug.Log("LOCAL= Start wait for pip");
        // Polled once a second, so the reaction can lag Pip's arrival by up to a second.
        while (!Helpers.isNear(Pip.Instance.transform.position.x,King.transform.position.x,15))
        {
            yield return new WaitForSeconds(1);
        }
        Debug.Log("LOCAL= Pip with spikes come");
        StopWiggle();
        KingScared.Play();
    }

    public void StopWiggle()
    {
        // Kill(false) leaves the box wherever the tween had moved it rather than jumping to the
        // tween's end.
        _seq.Kill(false);
        _stop = true;
        SoundManager.Instance.RemoveChannel("kingidle1");
        SoundManager.Instance.RemoveChannel("kingidle2");
    }
}
