/*
 * Slides a hand from a hidden x toward a target that moves back as Pip moves right, starting three
 * seconds after the object is enabled.
 */
using UnityEngine;

public class HandCreepController : MonoBehaviour
{
	public Transform Hand;

	public float HidePos;
	private float _length;
	private bool _process;
	private float _finish = 13;
	private float _creepDist = 1.5f;
	private float _creepSpeed = 1f;

	private void OnEnable()
	{
		Hand.localPosition = new Vector3(HidePos, Hand.localPosition.y, Hand.localPosition.z);
		Delay.Instance.InvokeWithDelay(()=>
		{
			_process = true;
		}, 3f);
	}

	private void OnDisable()
	{
		_process = false;
	}

	private void Update()
	{
		if (!_process)
		{
			return;
		}

		// Lerp covers a deltaTime-scaled fraction of the remaining gap each frame, easing the hand
		// toward _finish.
		Hand.localPosition = new Vector3(Mathf.Lerp(Hand.localPosition.x, _finish, Time.deltaTime * _creepSpeed), Hand.localPosition.y, Hand.localPosition.z);
		// Pip at x 7 or less gives _finish 13; at x 7.75 it gives 12; at x 8.5 or more it gives
		// 11.
		_length = Mathf.Clamp((Pip.Instance.transform.localPosition.x - 7) / _creepDist, 0f, 1f);
		_finish = 13f - 2f * _length;
	}
}
