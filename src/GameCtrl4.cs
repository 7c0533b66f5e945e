/*
 * Runs a pull-to-release minigame beside a wandering spider. After load, unless "gam4" is set,
 * SpiderUpdate keeps opening the spider's click area for 3 to 5 seconds. It then replays the
 * spider's idle, moves the spider once about twenty seconds have passed without a tap, or restarts
 * that count after a tap. The drag handlers map a downward pull to a swipe frame; on drop, they
 * either trigger the release and switch this object off or fall back to looping animation and
 * sound. PrepareRelease parks the spider and blocks further moves.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameCtrl4 : MonoBehaviour
{
    public MultiObjectAnimation Gam4;
    public MultiObjectAnimation Spider;
    public ClickArea SpiderClickArea;
    public float PullRange;
    public Int32 MaxPullFrame;
    public CS_loc7_game4_release Release;
    
    /// <summary>
    /// Set by a tap during the open window; SpiderUpdate consumes it and restarts its count.
    /// </summary>
    private bool _spiderGo = false;
    private Int32 _pos;
    private tk2dSpriteAnimator _pullAnimator;
    private bool _waitRelease;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        if (SceneEventsManager.Instance.GetState("gam4"))
            yield break;

        _pullAnimator = Gam4.GetMainAnimator("swipe");
        StartCoroutine(SpiderUpdate());
        SoundManager.Instance.AddChannel("game4", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("game4_2", SoundManager.MixerGroups.Sfx);
    }

    private IEnumerator SpiderUpdate()
    {
        float timer = 0;
        while (true)
        {
            if (gameObject.activeSelf == false)
                yield break;

            SpiderClickArea.gameObject.SetActive(true);
            float delay = UnityEngine.Random.Range(3f, 5f);
            // The timer sums the random waits; for example, five waits of 4 s reach 20 and make
            // the spider move.
            timer += delay;
            yield return new WaitForSeconds(delay);
            SpiderClickArea.gameObject.SetActive(false);
            if (_spiderGo)
            {
                _spiderGo = false;
                timer = 0;
                continue;
            }

            if (timer >= 20)
            {
                timer = 0;
                yield return StartCoroutine(MoveSpider());
            }
            else
                Spider.GetActiveAnimation().Play();
        }
    }

    private IEnumerator MoveSpider()
    {
        if (_waitRelease)
            yield break;
        
        // The spider toggles between two spots: from spideridle1 it goes to spideridle2, and from
        // any other animation it returns to spideridle1.
        if (Spider.GetActiveAnimation().name == "spideridle1")
        {
            Spider.Play("spidergo", () =>
                {
                    Spider.Play("spideridle2");
                });
        }
        else
        {
            Spider.Play("spiderfrom", () =>
                {
                    Spider.Play("spideridle1");
                });
        }

        yield return new WaitForSeconds(5);
    }

    public void TapSpider()
    {
        if (_waitRelease)
            return;

        _spiderGo = true;
        StartCoroutine(MoveSpider());
    }

    public void PrepareRelease()
    {
        if (Spider.GetActiveAnimation().name != "spideridle2")
            Spider.Play("spidergo", () => Spider.Play("spideridle2"));
        // Once set, MoveSpider and TapSpider do nothing, so the spider stays parked.
        _waitRelease = true;
    }

    public void OnDrag(DragGesture gest)
    {
        Gam4.ActivateAnimation("swipe", true);
        SoundManager.Instance.StopChannel("game4");
        SoundManager.Instance.StopChannel("game4_2");
        SoundManager.Instance.PlaySound("game4", "l07_gam4.5");
        _pos = 0;
    }

    public void OnDrop(DragGesture gest)
    {
        // The threshold is a frame index, so with MaxPullFrame 10 the pull needs a power of at
        // least 0.6.
        if (_pos > 5)
        {
            Release.Play();
            SpiderClickArea.gameObject.SetActive(false);
            // Deactivating this object also ends SpiderUpdate at its next activeSelf check.
            gameObject.SetActive(false);
            HelpManager.Instance.DisableHelp("mash");
        }
        else
        {
            Gam4.Play("tap2loop");
            SoundManager.Instance.PlaySoundLoop("game4", "l07_gam4.4", -1);
            SoundManager.Instance.PlaySoundLoop("game4_2", "l07_gam4.4-1", -1);
        }
    }
    
    public void OnDragUpdate(DragGesture gest)
    {
        // Upward pulls are ignored and _pos is left unchanged, so the last downward frame still
        // counts at drop.
        if (gest.Position.y > gest.StartPosition.y)
            return;
        
        // The pull power is the drag length over PullRange, clamped to 0..1; for example,
        // PullRange 4, MaxPullFrame 10 and a 3-unit pull give frame 7.
        float power = Mathf.Clamp01((gest.Position - gest.StartPosition).magnitude / PullRange);
        _pos = Mathf.FloorToInt(power * MaxPullFrame);
        Debug.Log("frame::"+power+"::"+_pos);
        _pullAnimator.SetFrame(_pos);
    }
}
