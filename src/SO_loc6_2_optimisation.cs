/*
 * Start and Update are empty, so this component does nothing at run time.
 */
using UnityEngine;

public class SO_loc6_2_optimisation : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
}
