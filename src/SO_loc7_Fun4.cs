/*
 * Loops one object through three tap stages. Each tap deactivates its own click area, plays its
 * sounds and animation, and activates the next stage's click area from the completion callback.
 * Tap3 returns to idle1 and Tap1's area, so the cycle repeats.
 */
using System.Collections;
using UnityEngine;

public class SO_loc7_Fun4 : MonoBehaviour
{
	public MultiObjectAnimation Fun4;
	public ClickArea Tap1CA, Tap2CA, Tap3CA;

	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		Fun4.Play("idle1");
	}

	public void Tap1()
	{
		Tap1CA.Deactivate();
		SoundManager.Instance.PlaySound("l7.1b_i4.1");
		// The follow-up sound plays 2 later here and 4 later in Tap3.
		SoundManager.Instance.PlaySoundWithDelay("l7.1b_i4.2", 2);
		Fun4.Play("tap1", () =>
		{
			Tap2CA.Activate();
		});
	}

	public void Tap2()
	{
		Tap2CA.Deactivate();
		SoundManager.Instance.PlaySound("l7.1b_i4.3");
		Fun4.Play("tap2", () =>
		{
			Fun4.Play("idle2");
			Tap3CA.Activate();
		});
	}

	public void Tap3()
	{
		Tap3CA.Deactivate();
		SoundManager.Instance.PlaySound("l7.1b_i4.4");
		SoundManager.Instance.PlaySoundWithDelay("l7.1b_i4.2", 4);
		Fun4.Play("tap3", () =>
		{
			Fun4.Play("idle1");
			Tap1CA.Activate();
		});
	}
}
