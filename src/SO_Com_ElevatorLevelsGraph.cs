/*
 * After loading, switches the elevator's tech and tree indicators to the second set when
 * HasEvent(10) returns a non-negative value.
 */
using UnityEngine;
using System.Collections;

public class SO_Com_ElevatorLevelsGraph : MonoBehaviour
{
	public ElevatorDisks ElevatorCtrl;
	public DisksCtrl Disks;

	public GameObject TechOn1;
	public GameObject TechOn2;

	public GameObject TreeOn1;
	public GameObject TreeOn2;

	IEnumerator Start ()
	{
		yield return Globals.Instance.WaitForLoad();

		if (WorldEvents.Instance.HasEvent(10) >= 0)
		{
			ElevatorCtrl.TechOn = TechOn2;
			ElevatorCtrl.TreeOn = TreeOn2;
		}
	}
}
