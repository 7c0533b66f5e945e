/*
 * Plays Pip using the third rope. The rope bubble is switched off and, once the camera opening
 * ends, the shroom bubble is switched on. The fruit and rope sprites are hidden during RopeUse;
 * then the idle rope returns, the shroom animation starts and Rope3Used is set. The first rope's
 * fall starts only after the cutscene has closed and a frame has ended.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_UseRope3 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform3;

    public MultiObjectAnimation Shroom;

    public ClickBubble UseRope3ClickBubble;
    public ClickBubble EatShroomClickBubble;

    public CS_RopeFall1 RopeFall1;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        UseRope3ClickBubble.Enabled = false;

        yield return StartCoroutine(CommonCutsceneBegin(5.36f, 0.47f, Ease.InOutQuad, 1.4f, 1.5f));

        // Enabled only after the opening coroutine finishes, unlike the bubble switched off above.
        EatShroomClickBubble.Enabled = true;

        Pip.Instance.isActive = false;

        Platform3.ActivateAdditional("Fruit", false);
        Platform3.ActivateSprite("FruitRope", false);
        Platform3.ActivateSprite("RopeIdle", false);

        Platform3.Play("RopeUse");

        SoundManager.Instance.PlaySoundWithDelay("tongue", 0.30f);
        SoundManager.Instance.PlaySoundWithDelay("110390__soundscalpel-com__cartoon-siren-whistle-001", 1.13f);

        yield return StartCoroutine(Platform3.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(0.1f);

        Platform3.ActivateSprite("RopeIdle", true);
        Shroom.Play("shroom");

        Platform3.Disable();

        SceneEventsManager.Instance.SetState("Rope3Used", true);

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();

        RopeFall1.Play();
    }
}
