/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class SO_loc3_optimisation : MonoBehaviour {
    void Start () {
    }

    void Update()
    {

    }
}
