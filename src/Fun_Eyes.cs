/*
 * Swings each eye pivot horizontally forever with a yoyo tween, and every frame draws a rope from
 * Root through every pivot.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Fun_Eyes : MonoBehaviour
{
	[System.Serializable]
	public class FunEye
	{
		public Transform Pivot;
		public tk2dSpriteAnimator Animator;

		/// <summary>
		/// Total horizontal travel: for Amplitude 2 and start x 0, the pivot is moved to 1 and then
		/// swings between 1 and -1.
		/// </summary>
		public float Amplitude;

		public Sequence Seq;
	}

	public Transform Root;
	public FunEye[] Eyes;

	public LineRenderer Rope;
	public float Duration;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		for (int i = 0; i < Eyes.Length; i++)
		{
			Eyes[i].Pivot.localPosition = new Vector3(Eyes[i].Pivot.localPosition.x + Eyes[i].Amplitude / 2f, Eyes[i].Pivot.localPosition.y, Eyes[i].Pivot.localPosition.z);
			Eyes[i].Seq = DOTween.Sequence();
			Eyes[i].Seq.SetLoops(-1, LoopType.Yoyo);
			Eyes[i].Seq.Append(Eyes[i].Pivot.DOLocalMove(new Vector3(Eyes[i].Pivot.localPosition.x - Eyes[i].Amplitude, Eyes[i].Pivot.localPosition.y, Eyes[i].Pivot.localPosition.z), Duration).SetEase(Ease.InOutQuad));
			Eyes[i].Seq.Play();
			// Each eye's sequence starts one frame after the previous one.
			yield return new WaitForEndOfFrame();
		}
	}

	void Update()
	{
		Rope.SetPosition(0, Root.position);
		for (int i = 0; i < Eyes.Length; i++)
		{
			// Point i+1 follows eye i, so the rope needs Eyes.Length + 1 positions; z is offset by
			// 10.
			Rope.SetPosition(i + 1, new Vector3(Eyes[i].Pivot.position.x, Eyes[i].Pivot.position.y, Eyes[i].Pivot.position.z + 10));
		}
	}
}
