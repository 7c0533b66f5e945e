/*
 * Deactivates every object in DisableObjects once, when the scene starts.
 */
using UnityEngine;

public class SO_loc7_optimisation : MonoBehaviour
{
    public GameObject[] DisableObjects;
    public GameObject[] DisableObjectsIOS;

    void Start ()
    {
        Helpers.SetActiveObjects(DisableObjects, false);
    }
}
