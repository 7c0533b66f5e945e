/*
 * Pip takes Gusya's pearl. "takepearl" plays with two callbacks: the first clears Pip's isActive
 * and plays a sound, and the second starts "gameless". The completion callback of "gameless"
 * disables Gusya and shows the "fin" sprite. The Pearl item and the "gam1" state are set before
 * the cutscene ends, and this scene does not save.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_TakeGusyaPearl : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Gusya;
    public ClickBubble TakePearlClickBubble;

    [ContextMenu("Play")]
	public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(15, -11, DG.Tweening.Ease.InOutQuad, 1));

        TakePearlClickBubble.Enabled = false;
        yield return Gusya.PlayAdditional("takepearl", null, true, delegate
        {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l07_gusya3");
        }, delegate
        {
            Gusya.Play("gameless", delegate
            {
                Gusya.Disable(true);
                Gusya.ActivateSprite("fin", true);
            });
        });
        // isActive is restored only after the whole "takepearl" play has been waited on.
        Pip.Instance.isActive = true;

        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Pearl, true);

        SceneEventsManager.Instance.SetState("gam1", true);
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
