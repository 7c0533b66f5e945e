/*
 * Runs a third talk attempt with a different refusal. CommonPipSpeak plays, then ShipastikNo2
 * starts together with the "no2" sound at once. When the refusal completes, the plant switches to
 * ShipastikIdle2 and the cutscene ends and saves a frame later.
 */
using System.Collections;
using UnityEngine;

public class CS_ShipastikSpeakThird : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(6, -1, DG.Tweening.Ease.InOutQuad, 1.91f, 1f, null, true));

        yield return StartCoroutine(CommonPipSpeak());

        Shipastik.Play("ShipastikNo2");
        SoundManager.Instance.PlaySound("no2");

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle2");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
