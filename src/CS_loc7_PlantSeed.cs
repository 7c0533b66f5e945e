/*
 * Plants a seed. The plant bubble is turned off, the RostokBendCA drag area is turned on,
 * "growseed" plays with Pip frozen and the Seed item is removed. Rostok is then shown sliding to y
 * = -32.5 while the cutscene ends, and the game is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_PlantSeed : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation EyesPlant;
    public ClickBubble PlantSeedCB;
    public DragArea RostokBendCA;
    public GameObject Rostok;
    #endregion

    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin());

        PlantSeedCB.Enabled = false;
        RostokBendCA.gameObject.SetActive(true);

        // START
        yield return EyesPlant.PlayAdditional("growseed", null, true, 
        delegate{
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l07_fr7");
        });
        Pip.Instance.isActive = true;

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Seed);

        // RESULT
        Rostok.SetActive(true);
        // Not yielded, so the slide runs alongside CommonCutsceneEnd.
        Helpers.TranslateToY(Rostok.transform, -32.5f, 1, Ease.InOutQuad);

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }
}
