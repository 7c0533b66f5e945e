/*
 * Every delay seconds, adds add to a running total and writes it to _DistortY on each sea
 * material, for as long as the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class SeaWaves : MonoBehaviour {
	public float delay = 1f;
	public UnityEngine.Material[] SeaMaterials;
	public float add;
	private int _distortYhash;
	// Use this for initialization
	void Start () {
		StartCoroutine (Anim ());
		// Set after the coroutine starts, but the coroutine waits before its first use, so the ID
		// is ready in time.
		_distortYhash = Shader.PropertyToID ("_DistortY");
	}
	
	private IEnumerator Anim()
	{
		float t = 0;
		while (enabled) {
			yield return new WaitForSeconds(delay);
			t += add;
			for (int i = 0; i < SeaMaterials.Length; i++) {
				SeaMaterials[i].SetFloat(_distortYhash, t);	
			}
		}
	}
}
