/*
 * Plays the Shipastik eating scene with the camera at (73, -27). The eat bubble is disabled and
 * the eat animation runs with Pip inactive, with two sounds scheduled from its callback.
 * Afterwards the Shipastik item is granted, Pip is placed back at PlayPosition, the object is
 * disabled, one spike is added and a kill event is recorded before saving.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc7_EatShipastik : CutsceneBase {

    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble EatClickBubble;
    public ClickBubble ToPlantClickBubble;

    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin(73, -27, Ease.InOutQuad, 1.8f));

        EatClickBubble.Enabled = false;

        yield return Shipastik.Play("ShipastikPipEat", null, null, () => {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySoundWithDelay("eating", 0.95f);
            SoundManager.Instance.PlaySoundWithDelay("rustling1", 6.4f);
        });

        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Shipastik);
        Pip.Instance.PlacePip(PlayPosition, Pip.Instance.transform.localPosition.y, Directions.NONE);
        Pip.Instance.isActive = true;

        Shipastik.Disable(true, false, false);

        yield return Pip.Instance.AddSpikes(1);

        // The last argument is the number of kill-tagged events that exist before this one is
        // added, for example 2 when two already exist.
        WorldEvents.Instance.AddEvent(3, "kill", true,
              WorldEvents.Instance.GetEventsByTag("kill").Length);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
