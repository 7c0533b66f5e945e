/*
 * Deactivates every object listed in DisableObjects once, when the component starts.
 */
using UnityEngine;

public class SO_loc2_optimisation : MonoBehaviour {
    public GameObject[] DisableObjects;
    void Start(){
        Helpers.SetActiveObjects(DisableObjects,false);
    }	
}
