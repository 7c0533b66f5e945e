/*
 * Holds the state of a character walking on a ground spline, driven by an Animator. Awake gives
 * its Idle and Walk state behaviours this component as their controller, so they can read and
 * change the spline position and direction. SplinePos is a normalized parameter kept within 0 to
 * 1, and Dir flips the sprite. The IceBubble methods play curse bubbles on the outside and in-cave
 * animations.
 */
using UnityEngine;

public class SO_loc5_Choo3 : MonoBehaviour {
	[System.NonSerialized] public int StateIdle;
	[System.NonSerialized] public int StateWalk;
	[System.NonSerialized] public int StateWait;

    public Spline GroundSpline;
    public Transform ChooHolder;
    public float Speed = 1f;
    public MultiObjectAnimation Choo;
    public MultiObjectAnimation ChooInCave;

    public float HeightOffset = 0f;

    Animator _animator;
    float _splinePos;
    bool _dir = true;

	public float MinDistWalk;
	public float MinDistIdle;
	public CS_loc5_Choo3GoToFire GoToFire;

	void Awake()
	{
		_animator = GetComponent<Animator>();
		// Runs in Awake, so the behaviours have their controller before the Animator runs them.
		_animator.GetBehaviour<State_Choo3_Idle>().Controller = this;
		_animator.GetBehaviour<State_Choo3_Walk>().Controller = this;
		// Cached hashes of the Animator state names, so comparing states needs no string lookup.
		StateIdle = Animator.StringToHash("Idle");
		StateWalk = Animator.StringToHash("Walk");
		StateWait = Animator.StringToHash("Wait");
	}

    void Start ()
    {
        // The start position is the spline parameter closest to the holder.
        _splinePos = GroundSpline.GetClosestPointParam(ChooHolder.position, 2, 0f, 1f, 0.01f);
        // Registers the "choo3" sound channel on the Sfx group.
        SoundManager.Instance.AddChannel("choo3", SoundManager.MixerGroups.Sfx);
    }

    public void IceBubble()
    {
        SoundManager.Instance.PlaySound("l05_s05_round_guy_curses_bubble");
        Choo.PlayAdditional("ice");
    }
    public void IceBubbleCave()
    {
        SoundManager.Instance.PlaySound("l05_s05_round_guy_curses_bubble");
        ChooInCave.PlayAdditional("icecave");
    }
    public bool Dir
    {
        get{ return _dir; }
        set
        {
            // FlipX is set only on a real change of direction.
            if(value != _dir)
            {
                _dir = value;
                Choo.FlipX = value;
            }
        }
    }

    public float SplinePos
    {
        get{ return _splinePos; }
        set
        {
            // Values outside the range are clamped, for example 1.2 becomes 1 and -0.1 becomes 0.
            _splinePos = Mathf.Clamp01(value);
        }
    }
}
