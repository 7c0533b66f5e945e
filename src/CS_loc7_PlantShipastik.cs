/*
 * Plants the Shipastik item. It is removed from the inventory and the plant bubble is swapped for
 * FirstSpeakCB. "ToPlantShipastik" plays with Pip frozen, then "ShipastikIdle" keeps running. Pip
 * loses a spike, world event 3 is removed and the game is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_PlantShipastik : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble ToPlantClickBubble;
    public ClickBubble FirstSpeakCB;
    #endregion

    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin(73, -27, Ease.InOutQuad, 1.8f, 1.5f));
        
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Shipastik);

        ToPlantClickBubble.Enabled = false;
        FirstSpeakCB.Enabled = true;

        // The four sounds are all queued inside the delegate, so their 0.8, 2.25 and 3 s delays
        // count from when it runs.
        yield return Shipastik.Play("ToPlantShipastik", null, null, 
        delegate{
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySoundWithDelay("swish_fast", 0.8f);

            SoundManager.Instance.PlaySoundWithDelay("cartoon-poppyup-appearances", 2.25f);
            SoundManager.Instance.PlaySoundWithDelay("shaker", 3f);
            SoundManager.Instance.PlaySoundWithDelay("cartoon-pop", 3f);
        });
        // Not yielded; the idle animation continues after the cutscene.
        Shipastik.Play("ShipastikIdle");
        Pip.Instance.isActive = true;

        yield return Pip.Instance.AddSpikes(-1);

        WorldEvents.Instance.RemoveEvent(3);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
