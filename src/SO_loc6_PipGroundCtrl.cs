/*
 * One second after load, enables the elevator entry area only if the player is left of x = 40.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_PipGroundCtrl : MonoBehaviour
{
	public GameObject ElevatorEnterCA;
	
	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		yield return new WaitForSeconds(1f);
		
		if (Pip.Instance.transform.position.x < 40f)
			ElevatorEnterCA.SetActive(true);
	}
}
