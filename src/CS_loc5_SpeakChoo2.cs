/*
 * Frames the camera with the common start, runs Pip's speak step, then plays the speech sound
 * together with Choo2's "bubble1" animation. It waits for that animation before ending the
 * cutscene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CS_loc5_SpeakChoo2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Choo2;
    public ClickBubble Speak1ClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        yield return StartCoroutine(CommonCutsceneBegin(50.5f, -0.5f, Ease.InOutQuad, 1.8f, 1.5f));

        yield return StartCoroutine(CommonPipSpeak());

        SoundManager.Instance.PlaySound("l05_s10_right_shaman_speech", 1f);
        yield return Choo2.PlayAdditional("bubble1", null, true, null);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
