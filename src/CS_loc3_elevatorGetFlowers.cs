/*
 * Plays picking the flowers from the elevator. It frames the camera at CamPos and disables the
 * bubble. The getflower animation's callback deactivates Pip, hides the flowers and plays the
 * pickup sound. Pip is then placed at PipPos and reactivated, the flowers go into the inventory,
 * event 12 is flagged, and the game saves.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc3_elevatorGetFlowers : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public ClickBubble GetFlowersClickBubble;
    public CS_loc3_enterElevator Enter;
    public Vector2 CamPos, PipPos;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(CamPos.x, CamPos.y, Ease.InOutQuad, 1.5f, 1f));

        GetFlowersClickBubble.Enabled = false;
        yield return Elevator.PlayAdditional("getflower", null, false, () => { Pip.Instance.isActive = false; Elevator.ActivateSprite("flowers", false);
            SoundManager.Instance.PlaySound("lelevator_s08_sound_01_bead_inventar");
        });

        // Pip is only placed and reactivated after the awaited getflower animation finishes.
        Pip.Instance.PlacePip(PipPos.x, PipPos.y, Directions.RIGHT);
        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        Elevator.ActivateAdditional("getflower", false);
        // The flowers are added only after the animation is switched off. Event 12's BoolData is
        // set true alongside.
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Flowers);
        WorldEvents.Instance.GetEvent(12).BoolData = true;

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save(0);
    }
}
