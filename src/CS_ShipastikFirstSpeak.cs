/*
 * Runs the character's first attempt to talk to the plant. After the camera is framed, the
 * first-speak bubble is turned off and the roar bubble on, and CommonPipSpeak plays. The plant
 * answers with ShipastikNo1, with a "no" sound 0.15 s later, and returns to idle. The cutscene
 * ends and saves one frame after CommonCutsceneEnd.
 */
using System.Collections;
using UnityEngine;

public class CS_ShipastikFirstSpeak : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble FirstSpeakClickBubble;
    public ClickBubble SecondSpeakClickBubble;
    public ClickBubble RoarClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(6, -1, DG.Tweening.Ease.InOutQuad, 1.91f, 1f, null, true));

        FirstSpeakClickBubble.Enabled = false;
        RoarClickBubble.Enabled = true;

        yield return StartCoroutine(CommonPipSpeak());

        Shipastik.Play("ShipastikNo1");
        SoundManager.Instance.PlaySoundWithDelay("no", 0.15f);

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
