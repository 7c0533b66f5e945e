/*
 * Starts each child sprite animator in turn, PlayDelay apart, and records its resting z angle.
 * While Pip moves, it tilts each nearby sprite by up to MaxAngle. The tilt grows as Pip gets
 * closer, and its sign depends on which side of Pip the sprite stands.
 */
using UnityEngine;
using System.Collections;

public class SoskiController : MonoBehaviour 
{
	public float PlayDelay = 0.25f;
	public GameObject Holder;
	public float ResponseDistance = 7f;
	public float MaxAngle = 15f;

	tk2dSpriteAnimator[] _animators;
	float[] _angles;
	
	IEnumerator Start()
	{
		_animators = Holder.GetComponentsInChildren<tk2dSpriteAnimator>();
		_angles = new float[_animators.Length];
		
		for(int i = 0; i < _animators.Length; i++)
		{
			yield return new WaitForSeconds(PlayDelay);
			_animators[i].Play();
			
			_angles[i] = _animators[i].transform.localRotation.eulerAngles.z;
		}
	}
	
	void Update ()
	{
		if(!Pip.Instance.isMoving)
			return;

		Vector2 pos = Pip.Instance.transform.position.GetXY();
		Vector2 dir;
		float sqrMagnitude;
		float delta;

		for(int i = 0; i < _animators.Length; ++i)
		{
			dir = _animators[i].transform.position.GetXY() - pos;
			sqrMagnitude = dir.sqrMagnitude;

			// ResponseDistance is compared with the squared distance, so 7 means a radius of about
			// 2.65 units.
			if(sqrMagnitude > ResponseDistance)
				continue;
			
			// For example, a squared distance of 3.5 with ResponseDistance 7 and MaxAngle 15 gives
			// (1 - 0.5) * 15 = 7.5 degrees, positive when the sprite is to the right of Pip.
			delta = (1f - Mathf.Clamp01(sqrMagnitude/ResponseDistance))*MaxAngle*Mathf.Sign(dir.x);
			
			_animators[i].transform.localRotation = Quaternion.Euler(0,0, _angles[i] + delta);
		}
	}
}
