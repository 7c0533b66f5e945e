/*
 * Puts the drum into the fire. The install bubble is swapped for the use-drum bubble, and the drum
 * leaves the inventory before the "install" additional animation plays. One callback deactivates
 * Pip and plays the spit-out sound after half a second, and the other reactivates him. Once the
 * animation is awaited, the static drum piece replaces it and slot 0 is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_InstallDrum : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Fire;
    public ClickBubble InstallDrumClickBubble;
    public ClickBubble UseDrumClickBubble;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin(52, 1.5f, Ease.InOutQuad, 1.5f, 1.5f));
        InstallDrumClickBubble.Enabled = false;
        UseDrumClickBubble.Enabled = true;
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Drum, true);
        yield return Fire.PlayAdditional("install", null, false, delegate {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySoundWithDelay("l05_s11_Pip_spits_out_the_drum", 0.5f);
        }, delegate {
            Pip.Instance.isActive = true;
        });
        Fire.ActivateAdditional("drum", true);
        Fire.ActivateAdditional("install", false);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save(0, true);
    }
}
