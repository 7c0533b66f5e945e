/*
 * Has Pip take the lamp from the lifter. The bubble is disabled and LampTech is added to the
 * inventory before the "getlamp" additional animation is awaited. Afterwards the lifter state
 * machine is told to return Pip, Pip's queued pre-commands are cleared and the camera moves back
 * to him.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_GetLamp : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public ClickBubble GetLampClickBubble;
    public SO_loc5_LefterSM LifterCtrl;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin(136, 0.5f, Ease.InOutQuad, 1.0f, 1.5f));
        GetLampClickBubble.Enabled = false;
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.LampTech, true);
        // One delegate reactivates Pip. The other deactivates him, hides lamp2 and plays the
        // pickup sound 0.33 seconds later.
        yield return Lifter.PlayAdditional("getlamp", delegate {
            Pip.Instance.isActive = true;
        }, true, delegate {
            Pip.Instance.isActive = false;
            Lifter.ActivateSprite("lamp2", false);
            SoundManager.Instance.PlaySoundWithDelay("l05_cave_s12_Pip_takes_the_lamp", 0.33f);
        });
        LifterCtrl.ReturnPip = true;
        Pip.Instance.ClearPreCommands();
        yield return FollowingCamera.Instance.MoveToPip(0, 0, 1, 1, Ease.InOutQuad, true);
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
