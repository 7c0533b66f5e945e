/*
 * Turns the held eye into the scene's eye. The throw bubble is switched off and Pip is frozen
 * while the ridge's CreateEye animation plays; then the eye leaves the inventory, EyesOpened is
 * set, the cutscene closes and the game saves.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_ThrowEye : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation EyeRidge;

    public ClickBubble ThrowEyeClickBubble;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // Switched off before the camera opening, so it stays off through the whole cutscene.
        ThrowEyeClickBubble.Enabled = false;

        yield return StartCoroutine(CommonCutsceneBegin(-5, -2.5f, Ease.InOutQuad, 1.9f, 1));

        Pip.Instance.isActive = false;

        EyeRidge.Play("CreateEye");

        SoundManager.Instance.PlaySound("spitting");

        yield return StartCoroutine(EyeRidge.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        EyeRidge.Disable();

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Eye);

        SceneEventsManager.Instance.SetState("EyesOpened", true);

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
