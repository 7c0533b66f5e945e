/*
 * On start, deactivates the listed objects and switches each sea material to SimpleShader, which
 * changes every renderer that shares those materials.
 */
using UnityEngine;

public class SO_loc4_optimisation : MonoBehaviour {
	public UnityEngine.Shader SimpleShader;
	public UnityEngine.Material[] SeaMaterials;
	public GameObject[] DisableObjects;
	// Use this for initialization
	void Start () {
		Helpers.SetActiveObjects(DisableObjects, false);
		for (int i = 0; i < SeaMaterials.Length; i++) {
			SeaMaterials[i].shader = SimpleShader;
		}
	}
}
