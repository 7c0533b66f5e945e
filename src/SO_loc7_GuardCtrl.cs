/*
 * Waits for the scene to load, then chooses which guard click bubbles to show from scene flags and
 * inventory, and enables only those through the radio group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SO_loc7_GuardCtrl : MonoBehaviour
{
    public RadioBubbles Bubbles;


    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        // Everything is switched off first, so when guardeat is set no bubble is left visible.
        Bubbles.DisableAll();
        if (SceneEventsManager.Instance.GetState("guardeat"))
        {
            yield break;
        }
        // A shocked guard gets a single bubble. Otherwise one item bubble (Shock if the Electrug
        // is held, else Quest) is combined with one talk bubble (Roar after guardspeak, else
        // Speak).
        var activateBubbles = new List<string>();
        if (SceneEventsManager.Instance.GetState("shock"))
        {
            activateBubbles.Add("CB_EatShoked");
        }
        else
        {
            if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Electrug))
            {
                activateBubbles.Add("CB_Shock");
            }
            else
            {
                activateBubbles.Add("CB_Quest");
            }
            if (SceneEventsManager.Instance.GetState("guardspeak"))
            {
                activateBubbles.Add("CB_Roar");
            }
            else
            {
                activateBubbles.Add("CB_Speak");
            }
        }

        Bubbles.EnableRadio(activateBubbles.ToArray());

    }
}
