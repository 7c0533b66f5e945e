/*
 * Crossfades three looping wind channels by Pip's x, checked once a second. Between x 42 and 65,
 * the hard layer fades out, the soft layer fades in, and the base wind drops to 0.1. Outside that
 * band, the hard and base layers return to 0.2. Past x 111 all three fade to silence, and they
 * return once Pip is back below 107.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SO_loc5_WindSfx : MonoBehaviour
{
    bool _inCave;
    /// <summary>
    /// Held for 2 s after any change so that the 1 s fades finish before another one starts.
    /// </summary>
    bool _switch;
    AudioSource _windSoft;
    AudioSource _windHard;

    AudioSource _wind;

    /// <summary>
    /// Set by SwitchOff; only while it is true does the below-107 check apply.
    /// </summary>
    bool _off;

    float _volume = 0.2f;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        yield return new WaitForSeconds(2f);
        _windSoft = SoundManager.Instance.AddChannel("windsoft", SoundManager.MixerGroups.Loop);
        _windHard = SoundManager.Instance.AddChannel("windhard", SoundManager.MixerGroups.Loop);
        _wind = SoundManager.Instance.AddChannel("wind", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.SetChannelVolume("wind", _volume);
        SoundManager.Instance.PlaySoundLoop("wind", "Weter");
        SoundManager.Instance.PlaySoundLoop("windsoft", "WiewgaSoft");
        SoundManager.Instance.PlaySoundLoop("windhard", "WiewgaHard");
        // The starting mix matches the outside-band state: soft at 0, hard and base at 0.2.
        SoundManager.Instance.SetChannelVolume("windsoft", 0f);
        SoundManager.Instance.SetChannelVolume("windhard", _volume);
        StartCoroutine(WindUpdate());
    }

    IEnumerator WindUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // _inCave starts false, so a first check inside the band crossfades at once.
            if (!_switch && PipInCave() != _inCave)
            {
                Switch();
            }
            if (!_switch)
            {
                if (Pip.Instance.transform.position.x > 111f)
                {
                    SwitchOff();
                }
            }
            // The gap between 107 and 111 keeps Pip standing near a single line from toggling the
            // sound every second.
            if (_off)
            {
                if (Pip.Instance.transform.position.x < 107f)
                {
                    Switch();
                }
            }
        }
    }

    bool PipInCave()
    {
        return Pip.Instance.transform.position.x > 42f && Pip.Instance.transform.position.x < 65f;
    }

    void Switch()
    {
        _switch = true;
        _off = false;
        _inCave = PipInCave();
        if (_inCave)
        {
            _windHard.DOFade(0f, 1f);
            _windSoft.DOFade(_volume, 1f);
            _wind.DOFade( 0.1f, 1f);
        }
        else
        {
            _windHard.DOFade(_volume, 1f);
            _windSoft.DOFade(0f, 1f);
            _wind.DOFade( _volume, 1f);  
        }

        Delay.Instance.InvokeWithDelay(delegate
        {
            _switch = false;
        }, 2f);
    }

    void SwitchOff()
    {
        _switch = true;
        _windHard.DOFade(0f, 1f);
        _windSoft.DOFade(0f, 1f);
        _wind.DOFade(0f, 1f);
        _off = true;
        Delay.Instance.InvokeWithDelay(delegate
        {
            _switch = false;
        }, 2f);
    }
}
