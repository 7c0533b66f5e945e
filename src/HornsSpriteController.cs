/*
 * On each enable, shows horn i only while i is below Pip.Instance.SpikesCount, skipping null
 * entries.
 */
using UnityEngine;

public class HornsSpriteController : MonoBehaviour {

	public float FlipShiftLeft;

	public float FlipShiftRight;
	
	public GameObject [] Horns;

	void OnEnable()
	{
		for (int i = 0; i < Horns.Length; i ++)
		{
			if (Horns[i] != null)
			{
				Horns[i].SetActive(Pip.Instance.SpikesCount > i);
			}
		}
	}
}
