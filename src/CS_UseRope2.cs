/*
 * Plays Pip using the second rope. Its bubble is switched off and the eye bubble on, and the fruit
 * and idle rope are hidden during RopeUse. Afterward the eye enters the inventory, Rope2Used is
 * set and the eye ridge opens its eyes; the fourth rope then falls and the cutscene closes, with
 * no save call of its own.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_UseRope2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform2;
    public MultiObjectAnimation EyeRidge;

    public ClickBubble UseRope2ClickBubble;
    public ClickBubble CreateEyeClickBubble;

    public CS_RopeFall4 RopeFall4;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        UseRope2ClickBubble.Enabled = false;
        CreateEyeClickBubble.Enabled = true;

        yield return StartCoroutine(CommonCutsceneBegin(3.17f, 0.27f, Ease.InOutQuad, 1.4f, 1.0f));

        Pip.Instance.isActive = false;

        Platform2.GetAdditional("Fruit").gameObject.SetActive(false);
        Platform2.ActivateSprite("RopeIdle", false);

        Platform2.Play("RopeUse");

        SoundManager.Instance.PlaySoundWithDelay("tongue", 0.13f);
        SoundManager.Instance.PlaySoundWithDelay("aaam", 1.17f);
        SoundManager.Instance.PlaySoundWithDelay("110390__soundscalpel-com__cartoon-siren-whistle-001", 1.47f);

        yield return StartCoroutine(Platform2.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        Platform2.ActivateSprite("RopeIdle", true);

        Platform2.Disable();

        // This Eye is the item CS_ThrowEye later removes from the inventory.
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Eye);

        SceneEventsManager.Instance.SetState("Rope2Used", true);

        // The first call's result is yielded, so EyesOpened starts only after that yield resumes.
        yield return EyeRidge.PlayAdditional("OpenEyes", null, true);
        EyeRidge.PlayAdditional("EyesOpened");

        yield return new WaitForSeconds(1.0f);

        RopeFall4.Play();

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
