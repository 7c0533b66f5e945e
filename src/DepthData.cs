/*
 * Declares an empty component with no fields or methods, so it can only mark the objects it is
 * attached to.
 */
using UnityEngine;

public class DepthData : MonoBehaviour 
{

   
}
