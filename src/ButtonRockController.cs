/*
 * Drives one rock button in a linked puzzle and hands itself to six Animator state behaviours,
 * which read its State, the hashed state ids and its flags. Press only counts while State is
 * active and the rock is armed through _active. SetActive arms or disarms the rock and stores a
 * one-shot callback, which InvokeCallback fires and clears. Links push an armed flag to other
 * rocks, and isPrevLinkedRocksNotPressed uses PrevLinks to check for required earlier rocks that
 * are still unpressed. DOTween fades the pattern sprites.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ButtonRockController : MonoBehaviour
{
    [Range(1, 25)]
    public int Id;

    private Animator _stateMachine;
    public States State;
    public tk2dSprite Pattern;
    public tk2dSprite PatternHalfIntens;
    
    [NonSerialized] public int StateHiden;
    [NonSerialized] public int StateAppear;
    [NonSerialized] public int StateActive;
    [NonSerialized] public int StateDisappear;
    [NonSerialized] public int StateDeactivated;
    [NonSerialized] public int StatePressed;
	public float WaitTime;

    [Serializable]
    public class RockLink
    {
        public ButtonRockController LinkedRock;
        public bool SetActive;
    }

    public RockLink[] Links;
    public RockLink[] PrevLinks;
    public bool isPressed;

    private float _fadeTime = 0.5f;
    public bool Deactivated = false;
    public bool Enabled;


    /// <summary>
    /// Returns true at the first PrevLinks entry with SetActive set whose rock is not pressed.
    /// Entries with SetActive false are skipped, and an empty array gives false.
    /// </summary>
    public bool isPrevLinkedRocksNotPressed()
    {
        for (int i = 0; i < PrevLinks.Length; i++)
        {
            if (PrevLinks[i].SetActive && PrevLinks[i].LinkedRock.State != States.pressed)
            {
                return true;
            }
        }
        return false;
    }

    public enum States
    {
        hiden,
        appear,
        disappear,
        active,
        pressed,
        deactivated
    }

    public bool Active
    {
        get
        {
            return _active;
        }
    }

    public tk2dSpriteAnimator SpriteAnimator
    {
        get
        {
            return _animator;
        }
    }

    public float FadeTime
    {
        get
        {
            return _fadeTime;
        }
    }

    private tk2dSpriteAnimator _animator;
    private bool _active;
    private Action _callback;
    private float _timer;
    private Tweener _patternTween;

    [ContextMenu("Test")]
    private void Test()
    {
        _active = true;
    }
    
    /// <summary>
    /// Gives this controller to each state behaviour and caches the state-name hashes. If
    /// GetBehaviour finds no behaviour of one of the six types, that assignment throws.
    /// </summary>
    private void Awake()
    {
        _stateMachine = GetComponent<Animator>();
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Hiden>().Controller = this;
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Active>().Controller = this;
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Appear>().Controller = this;
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Disappear>().Controller = this;
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Deactivated>().Controller = this;
        _stateMachine.GetBehaviour<State_ButtonRockPuzzle_Pressed>().Controller = this;

        StateHiden = Animator.StringToHash("Hiden");
        StateAppear = Animator.StringToHash("Appear");
        StateDisappear = Animator.StringToHash("Disappear");
        StateActive = Animator.StringToHash("Active");
        StateDeactivated = Animator.StringToHash("Deactivated");
        StatePressed = Animator.StringToHash("Pressed");

        _animator = GetComponent<tk2dSpriteAnimator>();
        // The first child is used as the button GameObject and starts hidden.
        _button = transform.GetChild(0).gameObject;
        _button.SetActive(false);
    }

    private GameObject _button;
    public GameObject Button
    {
        get
        {
            return _button;
        }
    }

    /// <summary>
    /// Pressing also disarms the rock, so a second press does nothing until SetActive(true) arms it
    /// again.
    /// </summary>
    public void Press()
    {
        if (State == States.active && _active)
        {
            isPressed = true;
            _active = false;
        }
    }

    private void ProcessLinks()
    {
        for (int i = 0; i < Links.Length; i++)
        {
            Links[i].LinkedRock.SetActive(Links[i].SetActive, null);
        }
    }

    /// <summary>
    /// A call with the current value changes nothing, so its callback is dropped and any earlier
    /// callback stays. Arming clears isPressed.
    /// </summary>
    public void SetActive(bool active, Action callback = null)
    {
        if (_active == active)
        {
            return;
        }

        _active = active;
        _callback = callback;
        if (active)
        {
            isPressed = false;
        }
    }

    public void InvokeCallback()
    {
        if (_callback == null)
        {
            return;
        }

        _callback();
        _callback = null;
    }

    public void ResetLinks()
    {

        for (int i = 0; i < Links.Length; i++)
        {
            Links[i].LinkedRock.SetActive(Links[i].SetActive, null);
        }
    }



    public void ShowPattern()
    {
        if (Pattern == null)
        {
            return;
        }

        if (_patternTween != null)
        {
            _patternTween.Kill();
        }

        Pattern.gameObject.SetActive(true);
        // Sets red and alpha to full, then tweens red down to 0.8 over one second. This tween is
        // not stored in _patternTween.
        Pattern.color = new Color(1f, Pattern.color.g, Pattern.color.b, 1f);

        DOTween.To(
            () => Pattern.color, x => Pattern.color = x,
            new Color(0.8f, Pattern.color.g, Pattern.color.b, 1f), 1f);

    }



    public void FadePattern(float alpha, float time)
    {
        if (Pattern == null)
        {
            return;
        }

        // Killing the previous tween first stops two fades from writing Pattern.color at once.
        if (_patternTween != null)
        {
            _patternTween.Kill();
        }

        _patternTween = DOTween.To(
            () => Pattern.color,
            x => Pattern.color = x,
            new Color(Pattern.color.r, Pattern.color.g, Pattern.color.b, alpha), time);

    }

    /// <summary>
    /// Fades PatternHalfIntens and Pattern to zero alpha over one second, and the rock sprite over
    /// 1.25 seconds.
    /// </summary>
    public void Deactivate()
    {
        DOTween.To(
            () => PatternHalfIntens.color,
            x => PatternHalfIntens.color = x,
            new Color(PatternHalfIntens.color.r, PatternHalfIntens.color.g, PatternHalfIntens.color.b, 0f), 1f);

        FadePattern(0f, 1f);

        DOTween.To(
            () => _animator.Sprite.color,
            x => _animator.Sprite.color = x,
               new Color(_animator.Sprite.color.r,
                    _animator.Sprite.color.g,
                    _animator.Sprite.color.b, 0f), 1.25f);
    }
}
