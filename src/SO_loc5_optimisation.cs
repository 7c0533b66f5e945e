/*
 * Passes DisableObjects to Helpers.SetActiveObjects with false once, at Start.
 */
using UnityEngine;

public class SO_loc5_optimisation : MonoBehaviour 
{
    public GameObject[] DisableObjects;

    void Start()
    {
        Helpers.SetActiveObjects(DisableObjects, false);
    }
}
