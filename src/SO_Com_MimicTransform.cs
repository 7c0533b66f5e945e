/*
 * Each late update copies the source's local scale and active state onto the target.
 */
using UnityEngine;

public class SO_Com_MimicTransform : MonoBehaviour
{
	public Transform SrcTransform;
	public Transform DistTransform;

	void LateUpdate ()
	{
		DistTransform.localScale = SrcTransform.localScale;
		DistTransform.SetActive(SrcTransform.gameObject.activeSelf);
	}
}
