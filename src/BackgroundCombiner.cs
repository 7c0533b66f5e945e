/*
 * Passes its GameObject to Helpers.CombineMeshes once, during Awake.
 */
using System.Security.Cryptography;
using UnityEngine;

public class BackgroundCombiner : MonoBehaviour
{
    void Awake()
    {
        Helpers.CombineMeshes(gameObject);
    }
}
