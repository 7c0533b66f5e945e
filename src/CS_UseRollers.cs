/*
 * Puts the rollers on the character. The Rollers item is removed from the inventory, only
 * HandFromSceneRollers of the three bubbles stays on, SpikesCount is set to zero and control is
 * taken away. PipUseRollers plays as an additional, and the rollers are linked to the character
 * once it completes. After control returns, the additional is deactivated, the scene state becomes
 * "RollersOnPip" and the game saves.
 */
using System.Collections;
using UnityEngine;

public class CS_UseRollers : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Hand;
    public ClickBubble ToPlantClickBubble;
    public ClickBubble HandUseRollersClickBubble;
    public ClickBubble HandFromSceneRollers;
    public RollersOnPip Rollers;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(7.5f, 0, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Rollers, true);
        ToPlantClickBubble.Enabled = false;
        HandUseRollersClickBubble.Enabled = false;
        HandFromSceneRollers.Enabled = true;

        Pip.Instance.isActive = false;
        Pip.Instance.SpikesCount = 0;

        // A local flag is used instead of a mark: the completion callback clears it, and the loop
        // below yields one frame at a time until then.
        var wait = true;
        Hand.PlayAdditional("PipUseRollers", () =>
        {
            wait = false;
        }, false);
        SoundManager.Instance.PlaySound("pip_ship_bigudy");
        while(wait)
        {
            yield return new WaitForEndOfFrame();
        }
        
        // The rollers are linked only after PipUseRollers has finished.
        Rollers.LinkToPip();

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        // The additional is deactivated 0.1 s after control returns.
        Hand.ActivateAdditional("PipUseRollers", false);

        SceneEventsManager.Instance.SetState("RollersOnPip");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
