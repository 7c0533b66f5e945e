/*
 * A drum-timing mini-game. EnableTap opens a window of TapTime seconds: a tap inside it raises a
 * score from 0 to 5, and a tap outside it lowers the score. CheckPoints maps each score to a fire
 * height tween, a cave light power and a fire loop sound. At scores 2, 4 and 5 it calls TryMelt,
 * which advances a three-step melt of the crystal, but only while the crystal holder sits near x =
 * 0. Each melt step needs the Release animation state left by the previous step, and the last step
 * leads to FinishGame. Start prepares the object and then deactivates it. OnEnable resets a round,
 * and OnDisable drops the fire back to score 0 unless the game was finished.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class SO_loc5_FireGame : MonoBehaviour 
{
	public MultiObjectAnimation		Fire;
	public MultiObjectAnimation		StayFace;

	public MultiObjectAnimation		Cristal;
	public MultiObjectAnimation		Release;

	public MultiObjectAnimation		Choo1;
	public MultiObjectAnimation		Choo2;
	public MultiObjectAnimation		Choo3;

	public float					TapTime;
	
	public SO_loc5_CaveLight		CaveLight;
	public CS_loc5_NosorogRun		Run;
	public Transform				CristalHolder;

	public ClickBubble				Choo1ClickBubble;
	public ClickBubble				Choo2ClickBubble;

	public ClickArea				LeaveDrumLeft;
	public ClickArea				LeaveDrumRight;

	public Transform				BorderRight;
	public Transform				BorderLeft;

	public ClickArea				Choo3iceClickArea;
	public ClickArea				DrumCA;
	public CircleArea				FireSfxArea;

	public CS_loc5_LeaveDrum		LeaveDrum;
		
	private tk2dSprite	_glowSpr;
	private tk2dSprite	_glowSpr2;
	private bool		_canTap;
	private int			_points;
	private float		_wait;
	private bool		_help;
	private bool		_load;
	private float		_helpTimer;

	private DG.Tweening.Tweener _fireMoveTween;
	
	private bool			_finish;
	
	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		_glowSpr  = Fire.GetSprite("glow");
		_glowSpr2 = Fire.GetSprite("glow2");
		
		// Later PlaySound2D calls on the same "firesfx" channel replace this loop as the fire
		// grows.
		SoundManager.Instance.PlaySound2D("firesfx", "l05_s08a_loop_fire_low", FireSfxArea, FollowingCamera.Instance.transform, true, true);
		
		Fire.ActivateAdditional("fx1", false);
		Fire.ActivateAdditional("fx2", false);
		
		// The first OnEnable returns early because _load is still false. The deactivation below
		// also runs OnDisable, which puts the fire into its score-0 state before play begins.
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
		
		_load = true;
	}

	private void OnEnable()
	{
		// The help timer restarts on every enable, even before loading has finished.
		_helpTimer = 0;

		Debug.Log("LOCAL= Start fire game 1");
		if (!_load)
			return;

		Debug.Log("LOCAL= Start fire game 2");

		_points   = 0;

		_canTap = false;
		_wait	= 0.0f;

		if (HelpManager.Instance.CurrentTag == "fire")
			HelpManager.Instance.EnableHelp("fire");

		HelpManager.Instance.WaitForHelp("drum");
	}
	
	private void OnDisable()
	{
		// The fire stays as it is only when the game was finished and the choo3 scene state is
		// set; in every other case the score resets and the fire sinks back to level 0.
		if (_finish && SceneEventsManager.Instance.GetState("choo3"))
			return;
		
		_points = 0;
		CheckPoints();
	}
	
	private void Update()
	{
		_helpTimer += Time.deltaTime;

		// The fire hint appears after 60 seconds of the game being enabled, unless that hint is
		// disabled or already current.
		if (_helpTimer > 60.0f && !HelpManager.Instance.GetHelpItem("fire").Disabled && HelpManager.Instance.CurrentTag != "fire")
			HelpManager.Instance.EnableHelp("fire");

		if (!_load)
			return;
		
		// TapDrum resets _wait, so the idle head animation plays only after 3 seconds without a
		// tap. The final melt step sets _wait to -20, which delays the next idle animation to 23
		// seconds.
		_wait += Time.deltaTime;
		if (_wait > 3.0f)
		{
			_wait = 0.0f;
			StayFace.Play("sfhead", ()=>
			{
				StayFace.Play("sfloop");
			});
		}
	}
	
	/// <summary>
	/// Runs as a coroutine. A scored tap closes the window early, so each window gives at most one
	/// point.
	/// </summary>
	public IEnumerator	EnableTap()
	{
		_canTap = true;
		yield return new WaitForSeconds(TapTime);
		_canTap = false;
	}
	
	public void	TapDrum()
	{
		HelpManager.Instance.DisableHelp("drum");

		_help = true;

		_wait = 0.0f;
		PlayDrum();

		if (!_canTap)
		{
			// A miss lowers the score, clamped to the range 0..5; a miss at 0 stays at 0.
			_points = Mathf.Clamp(_points-1, 0, 5);
			CheckPoints();
		}
		else
		{
			_canTap = false;
			// A hit is not clamped. A score of 6 matches no case in CheckPoints, so the only
			// effect is that the running tween is stopped.
			_points++;
			CheckPoints();
		}
	}

	private void CheckPoints()
	{
		// Stops the previous fire tween so quick score changes don't fight over the fire's Y
		// position.
		if (_fireMoveTween != null)
			_fireMoveTween.Kill();
		
		// Scores 0 to 5 move the fire to local Y -4.6, -2.6, -1.0, -0.7, 0 and 0.5, and set the
		// light power from 0.15 up to 0.9.
		switch(_points)
		{
		case 0:
		{
			Debug.Log("Fire anim::" + Fire.GetAdditional("fire"));
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(-4.6f, 1.0f);
			CaveLight.Power = 0.150f;
			break;
		}
		case 1:
		{
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(-2.6f, 1.0f);
			SoundManager.Instance.PlaySound2D("firesfx", "l05_s08a_loop_fire_low", FireSfxArea, FollowingCamera.Instance.transform, true, true);
			CaveLight.Power = 0.350f;
			break;
		}
		case 2:
		{
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(-1.0f, 1.0f);
			SoundManager.Instance.PlaySound2D("firesfx", "l05_s08b_loop_fire_medium", FireSfxArea, FollowingCamera.Instance.transform, true, true);
			CaveLight.Power = 0.500f;
			TryMelt(0);
			break;
		}		
		case 3:
		{
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(-0.7f, 1.0f);
			SoundManager.Instance.PlaySound2D("firesfx", "l05_s08b_loop_fire_medium", FireSfxArea, FollowingCamera.Instance.transform, true, true);
			CaveLight.Power = 0.700f;
			// Choo3 warms up only when it is playing "incave2"; its ice click area is hidden when
			// that happens.
			if (Choo3.CurrentAnimation != null && Choo3.CurrentAnimation.name == "incave2")
			{
				Choo3iceClickArea.gameObject.SetActive(false);
				Choo3.Play("warm", ()=>
				{
					Choo3.Play("warmloop");
				});
			}
			break;
		}		
		case 4:
		{
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(0, 1.0f);
			CaveLight.Power = 0.800f;
			SoundManager.Instance.PlaySound2D("firesfx", "l05_s08c_loop_fire_high", FireSfxArea, FollowingCamera.Instance.transform, true, true);
			TryMelt(1);
			break;
		}
		case 5:
		{
			_fireMoveTween = Fire.GetAdditional("fire").transform.DOLocalMoveY(0.5f, 1.0f);
			CaveLight.Power = 0.900f;
			TryMelt(2);
			// When the score reaches 5 with the crystal holder off centre, LeaveDrum plays instead
			// of the final melt.
			if (!Helpers.isNear(CristalHolder.transform.position.x, 0, 0.25f))
			{
				LeaveDrum.Play();
			}
			break;
		}
		}		
	}
	
	private void TryMelt(int step)
	{
		// The tolerance is 0.25 around x = 0, so x = 0.2 qualifies and x = 0.3 does not.
		if (Helpers.isNear(CristalHolder.transform.position.x, 0, 0.25f))
		{
			switch (step)
			{
			case 0:
			{
				// Step 0 is skipped once the horn sprite is hidden, so it runs only once.
				if (Cristal.GetSprite("horn").gameObject.activeSelf)
					Release.Play("rel2", ()=>
					{
						Release.Play("rel2loop");
					},
					null,
					()=>
					{
						Cristal.ActivateSprite("horn", false);
						SoundManager.Instance.PlaySound("l05_s14_ice_melt_1", 1);
						Cristal.ActivateAdditional("yellow", false);
						Cristal.ActivateAdditional("bliks", false);
						Cristal.Play("melt1");
						Cristal.PlayAdditional("water1", null, true);
						Release.ActivateSprite("rel1", false);
					});
				
				break;
			}		
			case 1:
			{
				// Only the completion of step 0 starts "rel2loop". Reaching score 4 before that
				// therefore does nothing, and the score must reach 4 again later.
				if (Release.CurrentAnimation.name == "rel2loop")
					Release.Play("rel3", ()=>
					{
						Release.Play("rel3loop");
					},
					null,
					()=>
					{
						SoundManager.Instance.PlaySound("l05_s15_ice_melt_2", 1);
						Cristal.Play("melt2");
						Cristal.PlayAdditional("water2", null, true);
					});
				
				break;
			}
			case 2:
			{
				if (Release.CurrentAnimation.name == "rel3loop")
				{
					// Step 2 needs "rel3loop", which only step 1's completion starts.
					_wait = -20;
					Cristal.PlayAdditional("water3", null, true);
					Cristal.Play("melt3");
					Release.Play("rel4", ()=>
					{
						// FinishGame runs when rel4 completes.
						FinishGame();
					},
					new System.Action<tk2dSpriteAnimationFrame>((x) =>
					{
						StayFace.Disable(true, true, true);
					}),
					()=>
					{
						DrumCA.gameObject.SetActive(false);
						SoundManager.Instance.PlaySound("nosorog_final", 1);

						Cristal.ActivateSprite("base1", false);
						Cristal.ActivateSprite("base2", false);
						Cristal.ActivateSprite("base3");

						Cristal.ActivateSprite("astral", false);
						Cristal.ActivateSprite("astral2");
					});

					LeaveDrumLeft.gameObject.SetActive(false);
					LeaveDrumRight.gameObject.SetActive(false);
					
					HelpManager.Instance.DisableHelp("fire");
				}

				break;
			}
			}
		}
	}
	/// <summary>
	/// The context menu entry lets FinishGame be run from the Unity inspector.
	/// </summary>
	[ContextMenu("Run")]
	private void FinishGame()
	{
		_finish = true;

		Run.Play();
	
		Choo1ClickBubble.Enabled = false;
		Choo2ClickBubble.Enabled = false;
		Choo3iceClickArea.gameObject.SetActive(false);

		// Moves the border transforms out to x = -37.28 and x = 149.6.
		Helpers.MoveToX(BorderLeft, -37.28f);
		Helpers.MoveToX(BorderRight, 149.6f);
		
		// This deactivation runs OnDisable, which keeps the fire lit only if the choo3 scene state
		// is already set.
		gameObject.SetActive(false);
	}
	
	private void PlayDrum()
	{
		Fire.PlayAdditional("drum");

		// The integer Random.Range excludes the upper bound, so it picks 0, 1 or 2.
		switch (Random.Range(0, 3))
		{
		case 0:	{
			StayFace.Play("sfhit1", ()=>
			{
				StayFace.Play("sfloop");
			});
			// The hit sound is played with a 0.5 second delay.
			SoundManager.Instance.PlaySoundWithDelay("loc_05_GAME_Pip_udar_MASTER", 0.5f);
			break;}
		case 1:	{
			StayFace.Play("sfhit2", ()=>
			{
				StayFace.Play("sfloop");
			});
			SoundManager.Instance.PlaySoundWithDelay("loc_05_GAME_Pip_udar2_MASTER", 0.5f);
			break;}
		case 2:	{
			StayFace.Play("sfhit1", ()=>
			{
				StayFace.Play("sfloop");
			});
			SoundManager.Instance.PlaySoundWithDelay("loc_05_GAME_Pip_udar3_MASTER", 0.5f);
			break;}
		default: {
			StayFace.Play("sfhit2", ()=>
			{
				StayFace.Play("sfloop");
			});
			SoundManager.Instance.PlaySoundWithDelay("loc_05_GAME_Pip_udar_MASTER", 0.5f);
			break;}
		}
	}
	
	/// <summary>
	/// Fades both glow sprites from alpha 0 up to 0.9 and back to 0, taking 0.35 seconds each way.
	/// Each sprite is hidden again when its own sequence completes.
	/// </summary>
	private void Glow()
	{
		_glowSpr.gameObject.SetActive(true);
		_glowSpr.SetAlpha(0);
		DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
		seq.Append(_glowSpr.DoFade(0.9f, 0.35f));
		seq.Append(_glowSpr.DoFade(0.0f, 0.35f));
		seq.Play().OnComplete(()=>
		{
			_glowSpr.gameObject.SetActive(false);
		});

		_glowSpr2.gameObject.SetActive(true);
		_glowSpr2.SetAlpha(0);
		DG.Tweening.Sequence seq2 = DG.Tweening.DOTween.Sequence();
		seq2.Append(_glowSpr2.DoFade(0.9f, 0.35f));
		seq2.Append(_glowSpr2.DoFade(0.0f, 0.35f));
		seq2.Play().OnComplete(()=>
		{
			_glowSpr2.gameObject.SetActive(false);
		});
	}
}
