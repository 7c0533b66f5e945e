/*
 * Plays the exchange in which Outs takes the energon and gives the hand. After Pip speaks, it
 * plays the "change" animation and then "laugh". It adds the Hand item with a callback that
 * removes Energon, reactivates Pip and asks OutsCtrl to refresh its bubbles.
 */
using System.Collections;
using UnityEngine;

public class CS_loc6_2_OutsGiveEnergon : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Outs;

    public RadioBubbles Bubbles;

    public SO_loc6_2_OutsCtrl OutsCtrl;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        // All radio choices are hidden so none can be clicked during the exchange.
        Bubbles.DisableAll();
        yield return StartCoroutine(CommonPipSpeak());
        // The last callback deactivates Pip while "change" plays. Pip is reactivated only after
        // the item swap below.
        yield return Outs.Play("change", null, null, () => Pip.Instance.isActive = false);
        Outs.Play("laugh");
        // The Energon item is removed only through the callback that Add is given.
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Hand, true, () => InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Energon));
        Pip.Instance.isActive = true;
        OutsCtrl.UpdateBubbles();
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
