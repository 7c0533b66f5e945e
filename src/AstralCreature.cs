/*
 * Moves a decorative object across a horizontal band from local x -20 to 20, with a Perlin-noise
 * drift in y, and restarts it on a random side after it leaves the band. Each satellite spins at
 * its own speed, picked once. The core turns steadily, and with PulseCore it loops a colour pulse.
 * Each restart clears the trail and hides the satellites for one second.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class AstralCreature : MonoBehaviour
{
	[Serializable]
	public class AstralCreatureSattelite
	{
		public tk2dSprite Sprite;
		public Transform SatteliteTransform;
		public Vector2 RotateSpeed;
		public Transform Pivot;

		private float _rotateSpeed;

		public void Init()
		{
			// The speed is picked once, between the x and y of RotateSpeed.
			_rotateSpeed = UnityEngine.Random.Range(RotateSpeed.x, RotateSpeed.y);
		}
		public void RotateAround()
		{
			SatteliteTransform.Rotate(0, 0, _rotateSpeed * Time.deltaTime);
		}
	}

	public AstralCreatureSattelite[] Sattelites;

	public Transform Core;
	public float CoreRotationSpeed;
	public bool PulseCore;

	public int PathId;
	public float RandomDelay = 1;
	public float Depth = -125;

	public float XspeedCoef;
	public float YspeedCoef;


	private TrailRenderer _bodyTrail;


	private float _dir;
	private float _updateTimer;
	private float _yspeedTemp;

	void Start()
	{
		foreach (var sattelite in Sattelites)
		{
			sattelite.Init();
		}

		_bodyTrail = GetComponent<TrailRenderer>();

		if (PulseCore)
		{
			var color = Core.GetComponent<tk2dSprite>().color;
			// SetLoops(-1) repeats the sequence without end. It fades to a pale blue over 1 s,
			// then back to the starting colour over 1 s.
			var tween = DOTween.Sequence().SetLoops(-1);
			tween.Append(DOTween.To(() => Core.GetComponent<tk2dSprite>().color, x => Core.GetComponent<tk2dSprite>().color = x, new Color(0.7f, 0.85f, 1, 0.3f), 1));
			tween.Append(DOTween.To(() => Core.GetComponent<tk2dSprite>().color, x => Core.GetComponent<tk2dSprite>().color = x, color, 1));
			tween.Play();
		}



		Loop();
	}

	void OnDisable()
	{
		this.StopAllCoroutines();
	}


	public void Loop()
	{


		// Entering from the left sets _dir to 1, and from the right to -1, so the object always
		// travels towards the opposite edge.
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
		{
			transform.localPosition = new Vector3(-20, UnityEngine.Random.Range(-8f, 8f), Depth);
			_dir = 1;
		}
		else
		{
			transform.localPosition = new Vector3(20, UnityEngine.Random.Range(-8f, 8f), Depth);
			_dir = -1;
		}
		StartCoroutine(LoopCompleted());
	}

	private IEnumerator LoopCompleted()
	{
		// Setting the trail time to 0 clears it, so moving to the new edge draws no streak across
		// the band. The saved time is restored after one second.
		var time = _bodyTrail.time;
		_bodyTrail.time = 0;
		foreach (var sattelite in Sattelites)
		{
			sattelite.Pivot.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(1.0f);
		_bodyTrail.time = time;

		foreach (var sattelite in Sattelites)
		{
			sattelite.Pivot.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		_updateTimer += Time.deltaTime;
		if (_updateTimer > RandomDelay)
		{
			_updateTimer = 0;
			// PerlinNoise gives roughly 0 to 1, so this vertical factor is about -0.5 to 0.5. It
			// is resampled every RandomDelay seconds.
			_yspeedTemp = 0.5f - Mathf.PerlinNoise(Time.time, 0);
		}
		// The horizontal factor is noise + 0.3, about 0.3 to 1.3. For example, with XspeedCoef 4
		// the object moves 1.2 to 5.2 units per second in the direction of _dir.
		transform.Translate(Time.deltaTime * _dir * XspeedCoef * (Mathf.PerlinNoise(0, Time.time) + 0.3f), Time.deltaTime * _yspeedTemp * YspeedCoef, 0);
		if (transform.localPosition.x > 20 || transform.localPosition.x < -20)
		{
			Loop();
		}

		foreach (var sattelite in Sattelites)
		{
			sattelite.RotateAround();
		}

		Core.Rotate(0, 0, CoreRotationSpeed * Time.deltaTime);
	}
}
