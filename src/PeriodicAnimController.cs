/*
 * Replays one sprite animator at random intervals. After global loading finishes, each completed
 * clip schedules the next play after a random delay between MinDelay and MaxDelay, and every
 * animation event plays a click sound with varied pitch. Stop takes effect at the next completion,
 * which skips one reschedule and resets the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeriodicAnimController : MonoBehaviour
{
    public tk2dSpriteAnimator Animator;
    public float MinDelay;
    public float MaxDelay;
    public bool PlayAutomatically;
    public float StartDelay = 0f;
    private bool _stop = false;

    private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (!_stop)
            StartCoroutine(PlayProcess());
        else
            _stop = false;
    }

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        Animator.AnimationCompleted = AnimationCompleted;
        Animator.AnimationEventTriggered = (animator, clip, num) =>
        {
            KluvClicks();
        };

        if (PlayAutomatically)
        {
            if (StartDelay != 0)
                yield return new WaitForSeconds(StartDelay);

            Play();
        }
    }

    public void Play()
    {
        StartCoroutine(PlayProcess());
    }

    public void Stop()
    {
        _stop = true;
    }

    private IEnumerator PlayProcess()
    {
        float _delay = 1f;

        _delay = Random.Range(MinDelay, MaxDelay);

        yield return new WaitForSeconds(_delay);

        Animator.Play();
    }

    private void KluvClicks()
    {
        // Pitch is drawn from 0.85 to 1.2 and set on the channel before each play, so repeated
        // clicks sound slightly different.
        float pitch = Random.Range(0.85f, 1.2f);
        SoundManager.Instance.SetChannelPitch("kluv", pitch);
        SoundManager.Instance.PlaySound("kluv", "kluv1");
    }
}
