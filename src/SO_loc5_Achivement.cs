/*
 * Has empty Start and Update methods and does nothing at runtime.
 */
using UnityEngine;

public class SO_loc5_Achivement : MonoBehaviour 
{
	void Start()
	{
	}

	void Update()
	{
	}
}
