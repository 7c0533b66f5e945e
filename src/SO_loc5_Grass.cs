/*
 * Plays a grass tuft's animation when a tap's raycast hits that tuft's collider, unless the
 * animation is already playing. Start maps each collider to its animator and subscribes to the
 * global tap event, and OnDisable unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SO_loc5_Grass : MonoBehaviour 
{
	public GameObject[] GrassObjects;

	private Dictionary<Collider2D, tk2dSpriteAnimator> _lookupList = new Dictionary<Collider2D, tk2dSpriteAnimator>();
	
	private void Start()
	{
		// Dictionary.Add throws if two entries share a collider or if an object has no Collider2D.
		for (int i = 0; i < GrassObjects.Length; i++)
			_lookupList.Add(GrassObjects[i].GetComponent<Collider2D>(), GrassObjects[i].GetComponent<tk2dSpriteAnimator>());
		
		InputController.OnTapAction += Tap;
	}
	
	private void OnDisable() 
	{
		InputController.OnTapAction -= Tap;
	}
	
	private void Tap(Gesture gesture)
	{
		if (gesture.Raycast.NearObject == null)
			return;
		
		tk2dSpriteAnimator spr = null;
		
		for(int h = 0; h < gesture.Raycast.Hit2D.Length; h++)
		{
			// On a miss, TryGetValue sets spr back to null, so an earlier hit does not carry over
			// to this one.
			_lookupList.TryGetValue(gesture.Raycast.Hit2D[h].collider, out spr);
			if (spr != null && !spr.Playing)
				spr.Play();
		}
	}
}
