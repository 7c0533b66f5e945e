/*
 * Repeats the talk attempt. After the camera is framed, CommonPipSpeak plays and the plant refuses
 * with ShipastikNo1, with a "no" sound 0.15 s later, and then idles. It changes no click bubbles,
 * and it ends and saves one frame after CommonCutsceneEnd.
 */
using System.Collections;
using UnityEngine;

public class CS_ShipastikSecondSpeak : CutsceneBase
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

        Shipastik.Play("ShipastikNo1");
        SoundManager.Instance.PlaySoundWithDelay("no", 0.15f);

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle");

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
