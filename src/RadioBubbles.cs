/*
 * Switches click bubbles in radio style: naming some bubbles enables exactly those and disables
 * every other one, and DisableAll turns them all off through each bubble's Disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioBubbles : MonoBehaviour {
	
	public List<ClickBubble> Bubbles = new List<ClickBubble>();
	
	public void EnableRadio(params string[] bubbleNames){
		for(var i = 0; i < Bubbles.Count; i++){
			// Matching uses the exact GameObject name; an empty name list disables every bubble.
			Bubbles[i].Enabled = HasItem(bubbleNames, Bubbles[i].name);
		}
	}
	
	public void EnableRadio(string bubbleName){
		EnableRadio(new string[]{bubbleName});
	}
	
	public void DisableAll(){
		for(var i = 0; i < Bubbles.Count; i++){
			Bubbles[i].Disable();
		}
	}

	bool HasItem(string[] items, string itemTest){
		for(var i = 0; i < items.Length; i++){
			if(items[i] == itemTest)
				return true;
		}
		return false;
	}
}
