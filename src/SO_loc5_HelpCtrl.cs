/*
 * Requests level hints in order after loading. It polls once per second until the cave hint has
 * been shown. It then requests the fish hint if the player has neither the fish item nor the fish
 * scene state. Finally it polls until fish is set and disco is not, requests the antens hint, and
 * ends.
 */
using System.Collections;

using UnityEngine;

public class SO_loc5_HelpCtrl : MonoBehaviour 
{
	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		HelpManager.HelpItem item = HelpManager.Instance.GetHelpItem("cave");

		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			if (item.AlreadyShown)
				break;
		}

		if (!InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Fish) && !SceneEventsManager.Instance.GetState("fish"))
			HelpManager.Instance.WaitForHelp("fish");

		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			
			// If disco is already set, this loop keeps polling every second and never requests the
			// hint.
			if (SceneEventsManager.Instance.GetState("fish") && !SceneEventsManager.Instance.GetState("disco"))
			{
				HelpManager.Instance.WaitForHelp("antens");
				break;
			}
		}


	}
}
