/*
 * Plays the eye-on-mouth moment: the mouth animation starts, the shared cutscene opening runs, and
 * the camera pans back to the origin without being awaited. After two seconds a three-second
 * fade-out starts, and the shared ending runs without waiting for it to finish.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_eyes_eyeOnMouth : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Anims;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        Anims.Play("mouth");

        yield return StartCoroutine(CommonCutsceneBegin(0f, 0f, Ease.InOutQuad, 1.8f, 4f));

        FollowingCamera.Instance.MoveTo(0f, 0f, 1.1f, 5f, Ease.InOutQuad, false);
        yield return new WaitForSeconds(2f);

        UIManagerNew.Instance.MakeFade(true, 3f, () =>
        {
           
        });

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
