/*
 * Every 0.1 s, activates each rain part within ActiveDist of the camera on x and deactivates the
 * others. Only rain near the view stays active.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_RainCtrl : MonoBehaviour
{
	public Transform[] RainParts;
	public float ActiveDist = 25f;
	
	void Start()
	{
		StartCoroutine(RainUpdate());
	}
	
	IEnumerator RainUpdate()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < RainParts.Length; i++)
				Helpers.SetActive(RainParts[i], Helpers.isNear(RainParts[i].position.x, FollowingCamera.Instance.transform.position.x, ActiveDist));
		}
	}
}
