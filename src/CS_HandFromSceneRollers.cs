/*
 * Carries the character out of the scene while the rollers are on. Control is turned off, the
 * rollers are hidden and the hand plays "FromSceneRollers". Once that animation completes, a 0.5 s
 * fade loads "location2".
 */
using System.Collections;
using UnityEngine;

public class CS_HandFromSceneRollers : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Hand;
    public RollersOnPip Rollers;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(8, 0, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        Pip.Instance.isActive = false;
        Rollers.HideRollers();
        Hand.Play("FromSceneRollers");
        SoundManager.Instance.PlaySoundWithDelay("swish4", 0.5f);
        yield return StartCoroutine(Hand.WaitForAnimationCompleted());

        UnityEngine.Debug.Log("Goto loc 2");

        // No CommonCutsceneEnd runs here; the scene load in the fade callback is the last step of
        // this flow.
        UIManagerNew.Instance.MakeFade(true, 0.5f, () =>
        {
            Globals.Instance.LoadScene("location2");
        });
    }
}
