/*
 * Plants the carried plant. The Shipastik item is removed from the inventory and the bubbles are
 * reset, and control is taken away. ToPlantShipastik then runs with delayed sounds, and the
 * god-ray additional starts at its animation trigger. When the animation completes, SpikesCount
 * becomes 0 and control returns, and one frame later the plant idles before the cutscene ends and
 * saves.
 */
using System.Collections;
using UnityEngine;

public class CS_ShipastikPlant : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble ToPlantClickBubble;
    public ClickBubble FirstSpeakClickBubble;
    public ClickBubble HandFromSceneClickBubble;
    public ClickBubble HandUseRollersClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(6, -1, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Shipastik, true);

        ToPlantClickBubble.Enabled = false;
        FirstSpeakClickBubble.Enabled = true;
        // CS_HandFromScene sets this Threshold to 0 when it first enables ToPlant, and here it is
        // set back to 6.
        HandFromSceneClickBubble.Threshold = 6;
        HandUseRollersClickBubble.Enabled = false;

        Pip.Instance.isActive = false;


        Shipastik.Play("ToPlantShipastik");

        // Delays run from 0.8 s to 5.4 s after ToPlantShipastik starts, and shaker and cartoon-pop
        // both fire at 3 s.
        SoundManager.Instance.PlaySoundWithDelay("swish_fast", 0.8f);
        SoundManager.Instance.PlaySoundWithDelay("cartoon-poppyup-appearances", 2.25f);
        SoundManager.Instance.PlaySoundWithDelay("shaker", 3f);
        SoundManager.Instance.PlaySoundWithDelay("cartoon-pop", 3f);
        SoundManager.Instance.PlaySoundWithDelay("god_ray", 4.05f);
        SoundManager.Instance.PlaySoundWithDelay("swishdownmedium", 5.4f);

        yield return StartCoroutine(Shipastik.WaitForAnimationTrigger());

        Shipastik.PlayAdditional("ShipastikGodRay");

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());

        // With SpikesCount at 0, a later CS_HandFromScene takes its scene-exit branch instead of
        // the prick.
        Pip.Instance.SpikesCount = 0;
        Pip.Instance.isActive = true;

        yield return new WaitForEndOfFrame();
        Shipastik.Play("ShipastikIdle");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
