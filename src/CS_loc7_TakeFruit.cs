/*
 * Pip takes the fruit. The camera moves to (74, -27) and the take bubble closes. "eatfruit" plays
 * with a callback that clears Pip's isActive, hides the "fruit" object and plays a sound. Once the
 * animation has been waited on, isActive is restored, a Fruit item is added, the cutscene ends and
 * the game saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_TakeFruit : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation RostokAnims;
    public ClickBubble TakeFruitClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(74, -27, DG.Tweening.Ease.InOutQuad));

        TakeFruitClickBubble.Enabled = false;
        yield return RostokAnims.PlayAdditional("eatfruit", null, true, delegate
        {
            Pip.Instance.isActive = false;
            RostokAnims.ActivateObject("fruit", false);
            SoundManager.Instance.PlaySound("l07_fr3");
        });
        Pip.Instance.isActive = true;

        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Fruit, true);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
