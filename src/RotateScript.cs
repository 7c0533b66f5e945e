/*
 * Spins its object about the local z axis by Speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
	public float Speed; 

	void Update () {
		transform.Rotate(0, 0, Time.deltaTime * Speed);	
	}
}
