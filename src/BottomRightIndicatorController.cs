using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottom-right indicator: the sand clock during cutscenes, the help lamp in play. Its Animator
/// states Switch, Disabled, Clock and Lamp run the State_BRindicator_* behaviours, which read the
/// flags and images below.
/// </summary>
public class BottomRightIndicatorController : MonoBehaviour
{
    public static BottomRightIndicatorController Instance;

    /// <summary>
    /// False keeps the indicator in its Disabled state.
    /// </summary>
    public bool Enabled = true;
    /// <summary>
    /// The lamp shows only while help is enabled; LevelData saves it.
    /// </summary>
    public bool HelpEnabled;

    public Image SandClock;
    public Image LampOn;
    public Image LampOff;
    public Button HelpButton;

    public float ClockShowTime;
    public float LampShowTime;

    [NonSerialized]
    public int StateSwitch;
    [NonSerialized]
    public int StateDisabled;
    [NonSerialized]
    public int StateClock;
    [NonSerialized]
    public int StateLamp;

    private Animator _animator;

    void Awake()
    {
        Instance = this;
        _animator = GetComponent<Animator>();
        // Each animator state behaviour needs this controller set before the first transition, so
        // the Animator must carry all four behaviours or this throws.
        _animator.GetBehaviour<State_BRindicator_Switch>().Controller = this;
        _animator.GetBehaviour<State_BRindicator_Disabled>().Controller = this;
        _animator.GetBehaviour<State_BRindicator_Clock>().Controller = this;
        _animator.GetBehaviour<State_BRindicator_Lamp>().Controller = this;
        StateSwitch = Animator.StringToHash("Switch");
        StateDisabled = Animator.StringToHash("Disabled");
        StateClock = Animator.StringToHash("Clock");
        StateLamp = Animator.StringToHash("Lamp");
    }
}
