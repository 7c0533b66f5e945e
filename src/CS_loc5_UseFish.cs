/*
 * Puts the fish in the aquarium. It waits on Aqua's "usefish" additional while Pip is inactive,
 * and that animation's second argument picks Aqua's loop. It then starts the air-bubble loop on
 * the "aqua" channel, removes the Fish item, sets the "fish" state and ends the cutscene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CS_loc5_UseFish : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Aqua;
    public ClickBubble UseFishClickBubble;
    public CS_loc5_RadioPlay RadioPlay;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        yield return StartCoroutine(CommonCutsceneBegin(136f, 0.5f, Ease.InOutQuad, 1f, 1.5f));

        UseFishClickBubble.Enabled = false;
        // The loop is chosen from the "disco" state at the moment this callback runs: false gives
        // "fish12", true gives "disco".
        yield return Aqua.PlayAdditional("usefish", () =>
        {
            //Loop activation
            if (!SceneEventsManager.Instance.GetState("disco"))
            {
                Aqua.Play("fish12");
            }
            else
            {
                Aqua.Play("disco");
            }

        }, true, () =>
        {
            Pip.Instance.isActive = false;

            SoundManager.Instance.PlaySound("l05_cave_s08_Pip_throws_the_fish", 1f);

        }, (x) =>
        {
            // Pip is reactivated from the animation's event callback, not after the yield returns.
            Pip.Instance.isActive = true;
        });

        SoundManager.Instance.PlaySound("aqua", "l05_cave_s08a_fish_airbubbles_loop");
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Fish);
        SceneEventsManager.Instance.SetState("fish", true);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
