/*
 * Runs a one-time cutscene guarded by the "gusyadown" scene flag. If the flag is set, it exits
 * before the begin step. Otherwise it plays "down1" and "down2" with a camera move between them,
 * leaves "downloop" running, returns the camera to Pip and ends the cutscene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_GusyaGoDown : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation Gusya;
    #endregion

    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        if (SceneEventsManager.Instance.GetState("gusyadown")){ 
            yield break;
        }

        yield return StartCoroutine(CommonCutsceneBegin(15, 7, Ease.InOutQuad, 1, 1.5f));

        // The flag is set before the animations, so a Play that reaches the check above from here
        // on exits at once.
        SceneEventsManager.Instance.SetState("gusyadown", true);

        SoundManager.Instance.PlaySound("l07_gusya1");

        yield return Gusya.Play("down1");
        FollowingCamera.Instance.MoveTo(15, -11, 1f, 1.5f, Ease.InOutQuad);
        yield return Gusya.Play("down2");

        // Not yielded, so the loop keeps playing through the timed waits and after the cutscene
        // ends.
        Gusya.Play("downloop");

        yield return new WaitForSeconds(1.5f);
        FollowingCamera.Instance.MoveTo(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y, 1f, 1f, Ease.InOutQuad);
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
