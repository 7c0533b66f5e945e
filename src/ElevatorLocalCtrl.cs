/*
 * After scene load, chooses which objects the ElevatorDisks controller uses for TechOn and TreeOn,
 * based on scene states, world events and inventory. It enables the controller when "inside" is
 * set. Refresh runs the same routine again to recompute these choices.
 */
using System.Collections;
using UnityEngine;

public class ElevatorLocalCtrl : MonoBehaviour
{
    public ElevatorDisks ElevatorCtrl;
    public DisksCtrl Disks;
    public GameObject TechOnLocal;
    public GameObject TechOnGlobal;
    public GameObject TechOn1;
    public GameObject TechOn2;
    public GameObject TreeOn1;
    public GameObject TreeOn2;

    IEnumerator Start()
    {
        Debug.Log("ElevatorLocalCtrl:: start::" + Application.loadedLevelName);
        yield return Globals.Instance.WaitForLoad();

        // With "tentacle" set, the global object is used only if Disks reports a "tech" lamp;
        // otherwise TechOn is cleared. Without "tentacle", the local object is used.
        if (SceneEventsManager.Instance.GetState("tentacle"))
        {
            if (Disks.HasLamp("tech"))
            {
                ElevatorCtrl.TechOn = TechOnGlobal;
            }
            else
            {
                ElevatorCtrl.TechOn = null;
            }
        }
        else
        {
            ElevatorCtrl.TechOn = TechOnLocal;
        }

        Debug.Log("ElevatorLocalCtrl:: steal energon::" + WorldEvents.Instance.HasEvent(10));
        // An event counts as present when HasEvent returns zero or more. Event 10 overrides the
        // TechOn choice above with TechOn2.
        if (WorldEvents.Instance.HasEvent(10) >= 0)
        {
            ElevatorCtrl.TechOn = TechOn2;
            Debug.Log("ElevatorLocalCtrl:: has space lamp::" + WorldEvents.Instance.HasEvent(13));
            // TreeOn is assigned only here, so without event 10 it keeps whatever value it already
            // held.
            if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Hand) ||
                WorldEvents.Instance.HasEvent(13) >= 0)
            {
                Debug.Log("ElevatorLocalCtrl:: set tree 2::");
                ElevatorCtrl.TreeOn = TreeOn2;
            }
        }
        if (SceneEventsManager.Instance.GetState("inside"))
        {
            ElevatorCtrl.Enabled = true;
        }
    }

    public void Refresh()
    {
        Debug.Log("ElevatorLocalCtrl:: refresh");
        StartCoroutine(Start());
    }
}
