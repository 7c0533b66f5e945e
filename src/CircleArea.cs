/*
 * Stores a radius and two curves, drawing a translucent green sphere of that radius when selected.
 */
using UnityEngine;

public class CircleArea : MonoBehaviour
{
	public float Radius;
	public AnimationCurve Dependence;
	public AnimationCurve Dependence2;

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(0.5f, 1, 0.5f,0.25f);
		Gizmos.DrawSphere(new Vector3(transform.position.x,transform.position.y,-10), Radius);
	}
}
