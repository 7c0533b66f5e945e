/*
 * Shows the input tutorial. The "touch" additional animation is activated with zero alpha, faded
 * in over 0.5 s, played, then faded out over 0.5 s before the cutscene ends and saves. While it
 * plays, each animation event moves the camera according to its eventInt.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CS_loc1_MouseTutorial : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Tutor;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        var tutorAnim = "mouse";
        tutorAnim = "touch";

        // Alpha starts at 0, so the DoFade to 1 below fades the sprite in.
        Tutor.ActivateAdditional(tutorAnim).Sprite.color = new Color(1, 1, 1, 0);
        // WaitForCompletion turns the DOTween fade into a yield instruction, so the coroutine
        // waits for the full 0.5 s.
        yield return DG.Tweening.TweenExtensions.WaitForCompletion(Helpers.DoFade(Tutor.GetAdditional(tutorAnim).Sprite, 1, 0.5f));

        yield return Tutor.PlayAdditional(tutorAnim, null, true, null, x =>
        {
            // Values 0 and 1 move to x 0 with third argument 2 and then 1, values 2 and 3 move to
            // x -3.5 and 3.5, and any other value does nothing.
            switch(x.eventInt)
            {
                case 0:
                    FollowingCamera.Instance.MoveTo(0, 0, 2, 0.7f, Ease.InOutQuad);
                    break;
                case 1:
                    FollowingCamera.Instance.MoveTo(0, 0, 1, 1f, Ease.InOutQuad);
                    break;
                case 2:
                    FollowingCamera.Instance.MoveTo(-3.5f, 0, 2, 1f, Ease.InOutQuad);
                    break;
                case 3:
                    FollowingCamera.Instance.MoveTo(3.5f, 0, 2, 1f, Ease.InOutQuad);
                    break;
            }
        });

        yield return DG.Tweening.TweenExtensions.WaitForCompletion(Helpers.DoFade(Tutor.GetAdditional(tutorAnim).Sprite, 0, 0.5f));

        yield return StartCoroutine(CommonCutsceneEnd());
        // The save runs right after CommonCutsceneEnd, without the extra frame that the other
        // cutscenes wait.
        SaveManager.Instance.Save();
    }
}
