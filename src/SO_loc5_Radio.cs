/*
 * Runs a two-antenna radio in which each antenna steps through states 0 to 5, and each state plays
 * the matching StateSounds loop. When the states differ, the left and right loops play on channels
 * panned hard left and right over a noise loop; when they match, one stereo loop plays instead.
 * Both antennas at 5 set the "disco" state and lock the controls, and exactly one at 5 starts the
 * whistling and tentacle loops. SwitchTo sets _transition until the antenna animation ends, and
 * the turn methods ignore input while it is set.
 */
using UnityEngine;
using System.Collections;

public class SO_loc5_Radio : MonoBehaviour
{
    public MultiObjectAnimation Radio;

    public MultiObjectAnimation Aqua;

    public ClickBubble AntLeftClickBubble;

    public ClickBubble AntRightClickBubble;

    public ClickArea AntLClickArea;

    public ClickArea AntRClickArea;

    public CircleArea RadioSfxArea;

    /// <summary>
    /// Indexed by antenna state, so it needs at least six entries.
    /// </summary>
    public string[] StateSounds;

    /// <summary>
    /// Current states, 0 to 5; PlayRadioSound, CheckDisco and On compare the two.
    /// </summary>
    int _stateLeft;
    int _stateRight;

    bool _transition;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        

        SoundManager.Instance.AddChannel("radio_left", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("radio_right", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("radio_stereo", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("noise", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("noiseloop", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.SetChannelVolume("noiseloop", 0.1f);
        SoundManager.Instance.AddChannel("whisling", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("tentacles", SoundManager.MixerGroups.Loop);
        

        SoundManager.Instance.SetChannelPan("radio_left", -1f);
        SoundManager.Instance.SetChannelPan("radio_right", 1f);

        SoundManager.Instance.SetChannelVolume("noise", 0.3f);
        SoundManager.Instance.SetChannelVolume("radio_left", 1f);
        SoundManager.Instance.SetChannelVolume("radio_right", 1f);
        SoundManager.Instance.SetChannelVolume("radio_stereo", 1f);

        SoundManager.Instance.SetChannelVolume("whisling", 0.4f);

        // A scene loaded after disco starts with the controls off and both states at 5, so
        // CanDance is true and the states count as equal.
        if (SceneEventsManager.Instance.GetState("disco"))
        {
            ActivateControl(false);
            _stateLeft = 5;
            _stateRight = 5;

            if (!SceneEventsManager.Instance.GetState("head"))
            {
                SoundManager.Instance.SetChannelVolume("radio_stereo", 2f);
            }
        }
    }
    /// <summary>
    /// Called after the lifter's hit. Random.Range(0, 6) gives 0 to 5, and a 5 becomes 3 on the
    /// left and 2 on the right, so afterwards neither antenna is at 5 and disco cannot start from a
    /// smack.
    /// </summary>
    public void Smack()
    {
        int left = Random.Range(0, 6);
        int right = Random.Range(0, 6);
        if (left == 5)
        {
            left = 3;
        }
        if (right == 5)
        {
            right = 2;
        }

        SwitchTo(left, false);
        SwitchTo(right, true);

    }

    public void TurnLeft()
    {
        if (_transition)
        {
            return;
        }
        // Wraps 5 back to 0: 4 turns to 5, and 5 turns to 0.
        _stateLeft++;
        if (_stateLeft > 5)
        {
            _stateLeft = 0;
        }
        DisableBubbles();
        SwitchTo(_stateLeft, false);
    }

    public void TurnRight()
    {
        if (_transition)
        {
            return;
        }
        _stateRight++;
        if (_stateRight > 5)
        {
            _stateRight = 0;
        }
        DisableBubbles();
        SwitchTo(_stateRight, true);
    }

    void DisableBubbles()
    {
        AntLClickArea.gameObject.SetActive(true);
        AntRClickArea.gameObject.SetActive(true);
    }


    public void ActivateControl(bool activate)
    {
        AntLeftClickBubble.Enabled = activate;
        AntRightClickBubble.Enabled = activate;

        AntLClickArea.gameObject.SetActive(activate);
        AntRClickArea.gameObject.SetActive(activate);
    }

    /// <summary>
    /// Reads both stored states, so SwitchTo assigns the new one first. With different states it
    /// stops the stereo loop and plays this side's loop plus noise. With equal states it stops the
    /// noise, removes both side channels and plays the shared loop at volume 2.
    /// </summary>
    void PlayRadioSound(string channel, int state)
    {
        if (_stateRight != _stateLeft)
        {
            Debug.Log("LOCAL= play radio sound, channel::" + channel + ", state::" + state);
            SoundManager.Instance.StopChannel("radio_stereo");
            SoundManager.Instance.AddChannel("radio_left", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.AddChannel("radio_right", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySoundLoop(channel, StateSounds[state]);
            SoundManager.Instance.PlaySoundLoop("noiseloop", "noise_loop");
        }
        else
        {
            Debug.Log("LOCAL= play radio sound, channel::" + channel + ", state::" + state);
            SoundManager.Instance.StopChannel("noiseloop");
            SoundManager.Instance.RemoveChannel("radio_right");
            SoundManager.Instance.RemoveChannel("radio_left");
            SoundManager.Instance.PlaySoundLoop("radio_stereo", StateSounds[state]);
            SoundManager.Instance.SetChannelVolume("radio_stereo", 2f);
        }
    }

    void SwitchTo(int stateId, bool right)
    {
        _transition = true;

        // Random.Range(0, 4) + 1 picks suffix 1 to 4. A second clip follows at 0.5 s and the noise
        // at 0.51 s, and the noise is stopped at 1.5 s.
        SoundManager.Instance.PlaySound("l05_cave_antenna-" + (Random.Range(0,4) + 1).ToString());
        SoundManager.Instance.PlaySoundWithDelay("l05_cave_antenna-" + (Random.Range(0, 4) + 1).ToString(),0.5f);
        SoundManager.Instance.PlaySoundWithDelay("noise", "noise_loop", 0.51f);
        Delay.Instance.InvokeWithDelay(delegate
        {
            SoundManager.Instance.StopChannel("noise");
        }, 1.5f);

        string antensString = string.Empty;
        if (right)
        {
            antensString = "ant_r_to";
            _stateRight = stateId;
            PlayRadioSound("radio_right", _stateRight);
        }
        else
        {
            antensString = "ant_l_to";
            _stateLeft = stateId;
            PlayRadioSound("radio_left", _stateLeft);
        }

        // Hides all six target animations on this side before playing the new one: state 0 uses
        // suffix 1, and state 5 uses suffix 6.
        for (int i = 0; i < 6; i++)
        {
            Radio.ActivateAdditional(antensString + (i + 1).ToString(), false);
        }
        // Runs before the antenna animation, so disco and whistling react at once rather than when
        // it ends.
        CheckDisco();

        // This callback is the only place _transition is cleared.
        Radio.PlayAdditional(antensString + (stateId + 1).ToString(), delegate
        {
            _transition = false;
        });

    }

    void CheckDisco()
    {
        if (_stateLeft == 5 && _stateRight == 5)
        {
            ActivateControl(false);
            SceneEventsManager.Instance.SetState("disco", true);
            // "fish" chooses between the disco animation with the show channel and the change
            // animation with its loop, which SO_loc5_Lifter.SmackRadio later removes.
            if (SceneEventsManager.Instance.GetState("fish"))
            {
                Aqua.Play("disco");
                SoundManager.Instance.PlayChannel("show", true);
            }
            else
            {
                Aqua.Play("change");

                SoundManager.Instance.AddChannel("aquachange", SoundManager.MixerGroups.Sfx);
                SoundManager.Instance.PlaySoundLoop("aquachange", "l05_cave_s03_fish_color_change_loop");
            }
            HelpManager.Instance.DisableHelp("antens");
            HelpManager.Instance.DisableHelp("cave");
            SoundManager.Instance.StopChannel("whisling");
            SoundManager.Instance.StopChannel("tentacles");
            SoundManager.Instance.SetChannelVolume("radio_stereo", 2f);
        }
        else
            if (_stateLeft == 5 || _stateRight == 5)
            {
                SoundManager.Instance.PlaySoundLoop("whisling", "l08d_sound_52-piping");
                SoundManager.Instance.PlaySoundLoop("tentacles", "l08d_sound_52-tentacles");
            }
            else
            {
                SoundManager.Instance.StopChannel("whisling");
                SoundManager.Instance.StopChannel("tentacles");
            }
    }

    public void HideAntens()
    { 
        for (int i = 0; i < 6; i++)
        {
            Radio.ActivateAdditional("ant_r_to" + (i + 1).ToString(), false);
            Radio.ActivateAdditional("ant_l_to" + (i + 1).ToString(), false);
        }
    }

    /// <summary>
    /// Stops every radio channel but keeps the states, so On can resume the matching setup.
    /// </summary>
    public void Off()
    {
        SoundManager.Instance.StopChannel("radio_left");
        SoundManager.Instance.StopChannel("radio_right");
        SoundManager.Instance.StopChannel("radio_stereo");
        SoundManager.Instance.StopChannel("noise");
        SoundManager.Instance.StopChannel("noiseloop");
    }

    public void On()
    {
        // Uses the same equality rule as PlayRadioSound.
        if (_stateRight == _stateLeft)
        {
            SoundManager.Instance.PlayChannel("radio_stereo");
        }
        else
        {
            SoundManager.Instance.PlayChannel("radio_left");
            SoundManager.Instance.PlayChannel("radio_right");
        }
    }

    /// <summary>
    /// Same condition that starts the whistling loop in CheckDisco.
    /// </summary>
    public bool CanWhisling()
    {
        return _stateLeft == 5 || _stateRight == 5;
    }

    public bool CanDance()
    {
        return _stateLeft == 5 && _stateRight == 5;
    }
}
