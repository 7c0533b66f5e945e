/*
 * Keeps five rays and sweeps them at random. Every second, each ray in the wait state is sent on a
 * run: it turns to a random angle over a random time, stays for a random time, then returns to
 * wait. It subscribes to the astral open and close events to fade the rays to AstralColor and back
 * to each ray's starting color, and unsubscribes in OnDisable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UfoRays : MonoBehaviour 
{
	public Ray[] Rays;
	public Color AstralColor = Color.white;
	public float ColorChangeTime = 0.5f;

	void Start()
	{
		// Rays past the first five are deactivated, and the array is then cut down with
		// SubArray(0, 5).
		for(int i = 5; i < Rays.Length; ++i)
			Rays[i].RayTransform.gameObject.SetActive(false);
		
		Rays = Rays.SubArray(0, 5);

		StartCoroutine(UpdateRays());

		AstralController.OnAstralOpen += OnAstralOpen;
		AstralController.OnAstralClose += OnAstralClose;

		for(int i = 0; i < Rays.Length; ++i)
		{
			// Captured after the cut, so ToNormalColor restores each kept ray's starting color.
			Rays[i].InitColor = Rays[i].RaySprite.color;
			Rays[i].InitAngle();
		}
	}

	void OnDisable()
	{
		AstralController.OnAstralOpen -= OnAstralOpen;
		AstralController.OnAstralClose -= OnAstralClose;
	}

	void OnAstralOpen()
	{
		for(int i = 0; i < Rays.Length; ++i)
			Rays[i].ToAstralColor(AstralColor, ColorChangeTime);
	}

	void OnAstralClose()
	{
		for(int i = 0; i < Rays.Length; ++i)
			Rays[i].ToNormalColor(ColorChangeTime);
	}

	IEnumerator UpdateRays()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			for(int i = 0; i < Rays.Length; ++i)
			{	
				if(Rays[i].State == Ray.States.wait)
					Rays[i].Run();
			}
		}
	}

	[System.Serializable]
	public class Ray
	{
		public Transform RayTransform;
		public tk2dSprite RaySprite;

		public float StartAngle;
		public Vector2 AngleRange;
		public Vector2 StayRange;
		public Vector2 WalkTime;

		/// <summary>
		/// Read-only from outside; Run moves it from walk to stay and back to wait.
		/// </summary>
		public States State{get{ return _state; }}

		float _angle;
		States _state;
		DG.Tweening.Tweener _colorTween;
		public Color InitColor;

		public void InitAngle()
		{
			// Read from the world rotation, which Run also writes.
			_angle = RayTransform.rotation.eulerAngles.z;
		}

		public void Run()
		{
			_state = States.walk;

			float a = UnityEngine.Random.Range(AngleRange.x, AngleRange.y);
			float t = UnityEngine.Random.Range(WalkTime.x, WalkTime.y);
			float s = UnityEngine.Random.Range(StayRange.x, StayRange.y);

			Sequence seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => _angle, (x) => { _angle = x; }, a, t)
				.OnUpdate(() => 
					{
						// If the transform is destroyed, the sequence kills itself without
						// completing, so the later callbacks never run and the ray stays in walk.
						if(RayTransform != null)
							RayTransform.rotation = Quaternion.Euler(0,0,_angle);
						else seq.Kill(false);
					}));

			seq.AppendCallback(()=>{ _state = States.stay; });
			seq.AppendInterval(s);
			seq.AppendCallback(()=>{ _state = States.wait; });
			seq.Play();
		}

		public void ToAstralColor(Color newColor, float duration)
		{
			// Kills the running fade first, so two color tweens never act on the same sprite.
			if(_colorTween != null)
				_colorTween.Kill(false);
			_colorTween = RaySprite.DoFadeColor(newColor, duration);
		}

		public void ToNormalColor(float duration)
		{
			if(_colorTween != null)
				_colorTween.Kill(false);
			_colorTween = RaySprite.DoFadeColor(InitColor, duration);
		}

		public enum States
		{
			wait, walk, stay
		}
	}
}
