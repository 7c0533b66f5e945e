/*
 * Mirrors a main sprite animator onto horn animators: frame, flip, renderer visibility and a
 * side-dependent x shift. The first enable caches each horn's components and starting x; horn i is
 * shown only while i is below Pip.Instance.SpikesCount.
 */
using UnityEngine;

public class HornsController : MonoBehaviour {

	public tk2dSpriteAnimator MainAnim;

	public float FlipShiftLeft;

	public float FlipShiftRight;

	public GameObject [] Horns;

	private struct HornData
	{
		public tk2dSpriteAnimator HornAnimator;

		public float Xpos;

		public MeshRenderer Rend;
	}

	public bool Static = false;
	public bool DisableFlip = false;

	/// <summary>
	/// Indexed like Horns; a null horn leaves a default entry whose null animator makes LateUpdate
	/// skip it.
	/// </summary>
	private HornData [] _hornsData;

	private float _shift;

	private bool _init;

	private MeshRenderer _renderer;

	void OnEnable()
	{
		if (_init)
		{
			for (int i = 0; i < Horns.Length; i ++)
			{
				if (Horns[i] != null)
				{
					Horns[i].SetActive(Pip.Instance.SpikesCount > i);
				}
			}
		}
		else
		{
			_hornsData = new HornData[Horns.Length];

			_renderer = gameObject.GetComponent<MeshRenderer>();

			for (int i = 0; i < Horns.Length; i ++)
			{
				if (Horns[i] != null)
				{
					_hornsData[i].HornAnimator = Horns[i].GetComponent<tk2dSpriteAnimator>();
					// Recorded once, so each shift is applied to this base and never accumulates
					// across frames.
					_hornsData[i].Xpos = Horns[i].transform.localPosition.x;
					_hornsData[i].Rend = Horns[i].GetComponent<MeshRenderer>();

					AlignHorn(_hornsData[i]);

					Horns[i].SetActive(Pip.Instance.SpikesCount > i);
				}
			}

			_init = true;
		}
	}

	void LateUpdate()
	{
		if (!_init)
			return;

		// Static horns re-sync every frame to the main animator's previous frame, even when it is
		// not playing.
		if (Static)
		{
			for (int i = 0; i < Horns.Length; i ++)
			{
				if (_hornsData[i].HornAnimator != null)
				{
					AlignHorn(_hornsData[i]);
				}
			}
		}
		else if (MainAnim.Playing)
		{
			for (int i = 0; i < Horns.Length; i ++)
			{
				if (_hornsData[i].HornAnimator != null)
				{
					_hornsData[i].HornAnimator.SetFrame(MainAnim.CurrentFrame);
					_hornsData[i].Rend.enabled = _renderer.enabled;

					if (!DisableFlip)
					{ 
						_hornsData[i].HornAnimator.Sprite.FlipX = MainAnim.Sprite.FlipX;

						// Example: Xpos 0.2 with FlipShiftLeft -0.1 puts a flipped horn at local x
						// 0.1.
						_shift = _hornsData[i].HornAnimator.Sprite.FlipX ? FlipShiftLeft : FlipShiftRight;

						_hornsData[i].HornAnimator.transform.MoveToLocalX(_hornsData[i].Xpos + _shift);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < Horns.Length; i ++)
			{
				if (_hornsData[i].HornAnimator != null)
				{
					_hornsData[i].Rend.enabled = _renderer.enabled;
				}
			}
		}
	}

	/// <summary>
	/// HornData is copied here, which works because only the referenced components are changed.
	/// </summary>
	private void AlignHorn(HornData horndData)
	{
		horndData.HornAnimator.SetFrame(MainAnim.PreviousFrame);
		horndData.Rend.enabled = _renderer.enabled;

		if (!DisableFlip)
		{ 
			horndData.HornAnimator.Sprite.FlipX = MainAnim.Sprite.FlipX;

			_shift = horndData.HornAnimator.Sprite.FlipX ? FlipShiftLeft : FlipShiftRight;

			horndData.HornAnimator.transform.MoveToLocalX(horndData.Xpos + _shift);
		}
	}
}
