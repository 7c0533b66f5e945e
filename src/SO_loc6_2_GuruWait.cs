/*
 * After load, checks the player every frame until they pass x = 38 while holding the Hand item,
 * then plays the guru cutscene once. It exits at once if the guru bubble is disabled or
 * HasEvent(13) returns 0 or more.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_2_GuruWait : MonoBehaviour
{
	public ClickBubble GuruSpeakCB;
	public CS_loc6_2_GuruSpeak GuruSpeakCS;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		if (!GuruSpeakCB.Enabled)	yield break;
		if (WorldEvents.Instance.HasEvent(13) >= 0) yield break;
		
		while(true)
		{
			yield return new WaitForEndOfFrame();
			
			if (Pip.Instance.transform.position.x > 38f && InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Hand))
			{
				GuruSpeakCS.Play();
				yield break;
			}
		}
	}
}
