/*
 * Holds an Animator and skinned renderers; OnCompleteEvent passes OnComplete to
 * Helpers.InvokeIfNotNull.
 */
using System;
using UnityEngine;

public class ComplexAnim : MonoBehaviour
{
	public Animator Anim;

	public SkinnedMeshRenderer[] Renderers;

	public Action OnComplete;
	
	public void OnCompleteEvent()
	{
        Helpers.InvokeIfNotNull(OnComplete);
    }
}
