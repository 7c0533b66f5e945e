/*
 * Plays the cutscene in which Outs hands over the hand. It disables the radio bubbles and plays
 * the "takehand" overlay. The overlay's callbacks deactivate Pip with an exchange sound and hide
 * the "stakan" overlay and "hand" sprite. Then the code reactivates Pip, adds the Hand item and
 * saves.
 */
using System.Collections;
using UnityEngine;

public class CS_loc6_2_TakeHand : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Outs;

    public RadioBubbles Bubbles;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();
        // The callback that takes an argument hides the glass overlay and the hand sprite that
        // Outs was holding.
        yield return Outs.PlayAdditional("takehand", null, true, () =>
        {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l_06.1__04_obmen_predmetami");
        }, (x) =>
        {
            Outs.ActivateAdditional("stakan", false);
            Outs.ActivateSprite("hand", false);
        });
        // Pip was deactivated by the overlay callback and becomes active again only after the
        // overlay finishes.
        Pip.Instance.isActive = true;
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Hand);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
