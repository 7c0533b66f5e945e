/*
 * Brings the character into the scene by hand. After the camera is framed and two seconds pass,
 * the hand plays "HandToScene". When that animation completes, control returns and Pip is placed
 * at (8.324, -1.278) facing left, and one frame later the hand idles. After CommonCutsceneEnd the
 * camera zoom is set to 1.6, and a save follows one frame later.
 */
using System.Collections;
using UnityEngine;

public class CS_HandToScene : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Hand;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // Control is disabled before the camera move, so the player cannot move for the whole
        // cutscene.
        Pip.Instance.isActive = false;

        yield return StartCoroutine(CommonCutsceneBegin(8, -1, DG.Tweening.Ease.InOutQuad, 1.8f, 0.1f, null, true));

        yield return new WaitForSeconds(2);

        Hand.Play("HandToScene");

        SoundManager.Instance.PlaySound("swish4");

        yield return StartCoroutine(Hand.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;
        Pip.Instance.PlacePip(8.324f, -1.278f, Directions.LEFT);
        yield return new WaitForEndOfFrame();
        Hand.Play("HandIdle");

        yield return StartCoroutine(CommonCutsceneEnd());

        // This is assigned after CommonCutsceneEnd, so any zoom that call leaves in place is
        // replaced by 1.6.
        FollowingCamera.Instance.Zoom = 1.6f;

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
