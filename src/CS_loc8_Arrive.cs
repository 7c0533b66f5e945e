/*
 * Plays the arrival of the flying elevator in location 8, then checks the recorded world events
 * for the two ending achievements. The elevator glides down with its engine overlays and stops. It
 * then hands over to the static elevator, whose open sprite fades out, and the eye rises into its
 * idle loop. Finally the lower borders move down, the common end runs, and the camera zooms to 1.5
 * and follows its own object before saving.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc8_Arrive : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation ElevatorFly;

    public GameObject ElePhiz;
    public GameObject EleAstral;

    public Transform BorderBottom;
    public Transform BorderBottomTough;
    public Transform CloudsFront;

    public GameObject EleFx;


    override public void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {

        // Both elevator objects stay off during the flight and are turned on only once it has
        // landed.
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);

        yield return StartCoroutine(CommonCutsceneBegin());

        SoundManager.Instance.PlaySound("l08d_sound_15");

        ElevatorFly.PlayAdditional("fly", null, false);
        ElevatorFly.PlayAdditional("enginel", null, false);
        ElevatorFly.PlayAdditional("enginer", null, false);

        // The camera starts moving half a second after the flight begins.
        Delay.Instance.InvokeWithDelay(() =>
        {
            FollowingCamera.Instance.MoveTo(-35.4f, -22.5f, 1.25f,5, Ease.OutBack, false);
        }, 0.5f);

        yield return ElevatorFly.transform.DOLocalMoveY(-25.34f, 5.2f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return ElevatorFly.PlayAdditional("stop", null, false, () =>
        {
            ElevatorFly.ActivateAdditional("fly", false);
            ElevatorFly.ActivateAdditional("enginel", false);
            ElevatorFly.ActivateAdditional("enginer", false);
            FollowingCamera.Instance.MoveTo(-35.4f, -28f, 1.5f,5, Ease.OutBack, false);
        });
        // Sets Pip active, then checks again after each end of frame until the flag reads true.
        while (Pip.Instance.isActive == false)
        {
            Pip.Instance.isActive = true;
            yield return new WaitForEndOfFrame();
        }
        Elevator.Play("active", null, null, () =>
        {
            ElevatorFly.Disable(true, true, true);
        });
        ElePhiz.SetActive(true);
        EleAstral.SetActive(true);
        EleFx.SetActive(true);
        yield return Elevator.ActivateSprite("open").DoFade(0, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);
        Eye1.Play("up");
        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
        Eye1.Play("idle");

        Helpers.MoveToY(BorderBottom, -41.5f);
        Helpers.MoveToY(BorderBottomTough, -41.9f);

        // A non-negative HasEvent result counts as the event being present. When all eight ids (1
        // to 4 and 6 to 9) are present EVIL_GURU is granted, when none are HOLY_GURU is granted,
        // and any mix grants neither. Id 7 is the event the location 7 kill scenes record.
        if (WorldEvents.Instance.HasEvent(4) >= 0 && WorldEvents.Instance.HasEvent(2) >= 0 && WorldEvents.Instance.HasEvent(9) >= 0 
            && WorldEvents.Instance.HasEvent(7) >= 0 && WorldEvents.Instance.HasEvent(6) >= 0 && WorldEvents.Instance.HasEvent(8) >= 0 
            && WorldEvents.Instance.HasEvent(1) >= 0 && WorldEvents.Instance.HasEvent(3) >= 0)
       {
           AchivementsManager.Instance.AddAchivement(AchivementsManager.AchivementTypes.EVIL_GURU); 
        }
        if (WorldEvents.Instance.HasEvent(4) < 0 && WorldEvents.Instance.HasEvent(2) < 0 && WorldEvents.Instance.HasEvent(9) < 0
            && WorldEvents.Instance.HasEvent(7) < 0 && WorldEvents.Instance.HasEvent(6) < 0 && WorldEvents.Instance.HasEvent(8) < 0
            && WorldEvents.Instance.HasEvent(1) < 0 && WorldEvents.Instance.HasEvent(3) < 0 )
        {
            AchivementsManager.Instance.AddAchivement(AchivementsManager.AchivementTypes.HOLY_GURU);
        }

        yield return StartCoroutine(CommonCutsceneEnd());

        FollowingCamera.Instance.Zoom = 1.5f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        SaveManager.Instance.Save();
    }
}
