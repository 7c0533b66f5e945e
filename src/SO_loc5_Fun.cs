/*
 * Drives ambient gags in the level. After loading, a loop plays the snowball animation and its
 * sound at random intervals, and taps can trigger the snowball, a head animation, or a snake jump.
 * After each jump the snake moves to a random spot. The _snowBall and _snake flags stop each
 * animation from restarting while it is running. TapPipUnderSnow runs once: it lowers the buried
 * Pip, places him, enables the Astral ability, turns on the ground and moves the camera's left
 * border.
 */
using System.Collections;

using UnityEngine;

using DG.Tweening;

public class SO_loc5_Fun : MonoBehaviour
{
	public MultiObjectAnimation		Snake;
	public MultiObjectAnimation		Fun;

	public MultiObjectAnimation		Nosorog;

	public Vector2					SnowballDelay;
	public Vector2					SnakeDelay;
	public CircleArea				SnowballSfxArea;
	
	public ClickArea				SnowBallClickArea;
	
	public ClickArea				PipUnderSnowClickArea;
	public GameObject				Ground;
	public Transform				CameraBorderLeft;


	private bool		_snowBall;
	private bool		_snake;
	
	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		StartCoroutine(SnowBallCtrl());
	}
	
	/// <summary>
	/// Every 10 seconds this starts a snake jump, unless a jump is already running.
	/// </summary>
	private IEnumerator SnakeAuto()
	{
		while (true)
		{
			yield return new WaitForSeconds(10.0f);
			
			if (!_snake)
				StartCoroutine(SnakeJump());
		}
	}

	private IEnumerator SnowBallCtrl()
	{
		while (true)
		{
			// The float Random.Range includes both ends; SnowballDelay (5, 10), for example, waits
			// between 5 and 10 seconds.
			yield return new WaitForSeconds(Random.Range(SnowballDelay.x, SnowballDelay.y));
			
			if (!_snowBall)
			{
				_snowBall = true;

				Debug.Log("LOC= play snow ball audio");
				SoundManager.Instance.PlaySound2DWithDelay(0.25f, "l05_s27_snow_ball", SnowballSfxArea, FollowingCamera.Instance.transform, 0.0f, true);
				
				Fun.PlayAdditional("ball", ()=>
				{
					_snowBall = false;
					// Rewinds the ball to frame 0 after the automatic throw; the tapped throw does
					// not do this.
					Fun.GetAdditional("ball").SetFrame(0);
				});
			}
		}
	}
	
	private IEnumerator SnakeJump()
	{
		_snake = true;
		
		SoundManager.Instance.PlaySound("l05_s26_strange_snake");
		Snake.Play("jump");

		yield return StartCoroutine(Snake.WaitForAnimationCompleted());
		Snake.Play("loop");

		// Picks one of three x ranges with equal chance, then a uniform position inside that
		// range.
		int part = Random.Range(0, 3);
		float pos = 0;

		switch (part)
		{
		case 0:
		{
			pos = Random.Range(-7f, 4f);
			break;
		}
		case 1:
		{
			pos = Random.Range(10f, 40f);
			break;
		}
		case 2:
		{
			pos = Random.Range(70, 108f);
			break;
		}
		}
		
		// The move happens right after the jump ends, so the snake shows up somewhere else for its
		// next jump.
		Snake.transform.MoveToX(pos);
		
		_snake = false;
	}
	
	public void	TapHead()
	{
		Fun.PlayAdditional("head");
	}
	
	public void TapSnake()
	{
		if (_snake)
			return;

		StartCoroutine(SnakeJump());
	}

	public void TapSnowball()
	{
		if (!_snowBall)
		{
			_snowBall = true;
			
			SoundManager.Instance.PlaySound2DWithDelay(0.25f, "l05_s27_snow_ball", SnowballSfxArea, FollowingCamera.Instance.transform, 0.0f, true);

			Fun.PlayAdditional("ball", ()=>
			{
				_snowBall = false;
			}, true);
		}
	}
	
	
	public void TapPipUnderSnow()
	{
		// Hiding the click area makes this sequence run once.
		PipUnderSnowClickArea.gameObject.SetActive(false);

		Nosorog.GetAdditional("pipsnow").transform.DOLocalMoveY(-2.53f, 1.5f);

		Nosorog.PlayAdditional("pipsnow", ()=>
		{
			Pip.Instance.isActive = true;
			Pip.Instance.PlacePip(98.71f, -2.238f, Directions.RIGHT);
			AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
			Ground.SetActive(true);
			CameraBorderLeft.MoveToX(-38.08f);
		}, true);
	}
}
