/*
 * Plays the character's roar at the plant. The second-speak and roar bubbles are turned off and
 * the eat bubble on. The character's "Roar" facing right and ShipastikRoar start together, with
 * two delayed sounds and a "frr" 0.4 s in. Once the plant animation completes, the plant switches
 * to ShipastikIdle2 and the cutscene ends and saves.
 */
using System.Collections;
using UnityEngine;

public class CS_ShipastikRoar : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble SecondSpeakClickBubble;
    public ClickBubble RoarClickBubble;
    public ClickBubble EatClickBubble;
    public ClickBubble ThirdSpeakClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(6, -1, DG.Tweening.Ease.InOutQuad, 1.91f, 1f, null, true));

        SecondSpeakClickBubble.Enabled = false;
        RoarClickBubble.Enabled = false;
        EatClickBubble.Enabled = true;

        // Pip's animation is not awaited; only the plant animation decides when the cutscene
        // proceeds.
        Pip.Instance.PlayAnimation("Roar", Directions.RIGHT);

        Shipastik.Play("ShipastikRoar");
        SoundManager.Instance.PlaySoundWithDelay("scream1", 0.2f);
        SoundManager.Instance.PlaySoundWithDelay("pip_roar2", 0.25f);

        yield return new WaitForSeconds(0.4f);

        SoundManager.Instance.PlaySound("frr");

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle2");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// This is a context-menu entry in the inspector that plays the frr sound with a 0.3 s delay,
    /// so the sound can be heard without running the cutscene.
    /// </summary>
    [ContextMenu("Test")]
    private void TestFrr()
    {
        SoundManager.Instance.PlaySoundWithDelay("frr", 0.3f);
    }
}
