/*
 * Tracks snow piling on an elevator in three stages and shows each stage through the Elevator
 * animation's sprites. After the scene loads, Start reads the stage from whichever snow sprite is
 * active and starts a coroutine that runs once per second. That coroutine adds one stage each time
 * the camera leaves the elevator's area, then waits for the camera to come back near it before it
 * can add another. DropSnow clears the snow at any time and plays the drop animation for the stage
 * it removes.
 */
using System.Collections;

using UnityEngine;

public class SO_loc5_ElevatorSnow : MonoBehaviour
{
	public enum States : int
	{
		Clear		= 0x00000000,
		Snow1		= 0x00000001,
		Snow2		= 0x00000002
	}
	
	public MultiObjectAnimation Elevator;
	public GameObject[]         UpLayers;
	
	private States  _state;
	private bool    _nextState;

	public States GetState
	{
		get{return _state;}
	}
	
	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		// The Snow2 check runs second, so if both sprites are active the heavier stage wins; if
		// neither is active, _state keeps its default of Clear.
		if (Elevator.GetSprite("snow1").gameObject.activeSelf)
			_state = States.Snow1;
		if (Elevator.GetSprite("snow2").gameObject.activeSelf)
			_state = States.Snow2;

		StartCoroutine(ElevatorSnowUpdate());
		// Arms the first addition, so the first trip out of view adds a stage without a return
		// visit first.
		_nextState = true;
	}
	
	private IEnumerator ElevatorSnowUpdate()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			// The two camera ranges don't overlap; at camera x = 20, for example, neither is true
			// and nothing changes.
			if (isInvisible)
			{
				// _nextState allows one stage per absence: leaving turns Clear into Snow1, and
				// Snow2 comes only after the camera returns to x between 4 and 12 and leaves
				// again.
				if (_nextState && _state != States.Snow2)
				{
					_nextState = false;
					AddSnow();
				}
			}
			else if (isVisible && !_nextState)
				_nextState = true;
		}
	}
	
	private bool isInvisible
	{
		get{return FollowingCamera.Instance.transform.position.x < -16.0f || FollowingCamera.Instance.transform.position.x > 33.0f;}
	}
	
	private bool isVisible
	{
		get{return FollowingCamera.Instance.transform.position.x > 4.0f && FollowingCamera.Instance.transform.position.x < 12.0f;}
	}
	
	private void AddSnow()
	{
		if (_state == States.Clear)
		{
			_state = States.Snow1;
			
			Elevator.DisableObjects();
			Elevator.ActivateSprite("snow1");
		}
		else
		{
			_state = States.Snow2;
			
			Elevator.ActivateSprite("snow1", false);
			Elevator.ActivateSprite("snow2");
			
			// From Snow2 onward the UpLayers stay hidden until the snow2 drop shows them again.
			Helpers.SetActiveObjects(UpLayers, false);
		}
	}
	
	public void DropSnow()
	{
		if (_state == States.Clear)
			return;

		Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
		Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();

		// _state is cleared before the animation starts, so a second call during the drop returns
		// at the Clear check.
		States dropped = _state;
		_state = States.Clear;

		if (dropped == States.Snow1)
			Elevator.PlayAdditional("snow1drop", () =>
			{
				anim_p.gameObject.SetActive(true);
				anim_a.gameObject.SetActive(true);
				
				anim_p.SetBool("sleep", false);
				anim_a.SetBool("sleep", false);

				Elevator.ActivateAdditional("snow1drop", false);
			},
			false,
			() =>
			{
				Elevator.ActivateSprite("snow1", false);
			});
		else
			Elevator.PlayAdditional("snow2drop", () =>
			{
				anim_p.gameObject.SetActive(true);
				anim_a.gameObject.SetActive(true);
				
				anim_p.SetBool("sleep", false);
				anim_a.SetBool("sleep", false);
				
				Elevator.ActivateAdditional("snow2drop", false);
				
				Helpers.SetActiveObjects(UpLayers, true);
			},
			false,
			() =>
			{
				Elevator.ActivateSprite("snow2", false);
			});
	}
}
