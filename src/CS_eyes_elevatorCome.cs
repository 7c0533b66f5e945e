/*
 * Plays the scene where the elevator arrives, then hands off to the elevator departure cutscene
 * through Out.Play(). It relies on two marks: "come" and "mouth" are each added before an
 * additional animation and removed in that animation's callback. WaitForMark then blocks until
 * each callback has run. Between those waits it swaps sprites, activates the elevator physics,
 * places the hero and moves the camera on fixed timings.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_eyes_elevatorCome : CutsceneBase
{
    [Header("Local elements")] 
    public MultiObjectAnimation Anims;
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public GameObject ElevatorPhysHolder;

    public CS_eyes_elevatorOut Out; 

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // The opening camera move is not awaited, so the 3 s wait below runs alongside it.
        StartCoroutine(CommonCutsceneBegin(-3.5f, .7f, Ease.InOutQuad, 1.1f, 5f));

        yield return new WaitForSeconds(3f);
        tk2dSprite spr = Anims.GetSprite("tube");
        // Slides the tube sprite to local y 1.5 over one second; it is hidden once the one second
        // wait below has passed.
        spr.transform.DOLocalMoveY(1.5f, 1f);
        yield return new WaitForSeconds(1f);
        Anims.ActivateSprite("tube", false);
        Anims.ActivateSprite("eye", false);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s01__elevator_dump_out", 0.4f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s02__eye_oy!", 1.1f);
        AddMark("come");
        Anims.PlayAdditional("come", () => 
        {
            RemoveMark("come"); 
        });
        yield return new WaitForSeconds(2f);
        Anims.ActivateSprite("tube", true);
        Anims.ActivateAdditional("onmouth", true);
        yield return new WaitForSeconds(0.425f);
        // The short pauses stage the elevator sleep state and then its physics holder, 0.425 s and
        // 0.1 s after the tube returns.
        Elevator.ActivateAnimation("sleep", true);
        yield return new WaitForSeconds(0.1f);
        ElevatorPhysHolder.SetActive(true);

        Eye1.Play("idle");

        yield return StartCoroutine(WaitForMark("come"));

        Anims.ActivateSprite("eye",true);
        Elevator.Play("active");

        // This camera move is awaited, so the eye sprite is hidden only once the camera has
        // reached (-5.5, -2).
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-5.5f, -2f, -500f), 1.8f, 2f, Ease.InOutQuad));

        Anims.ActivateSprite("eye", false);

        AddMark("mouth");

        // Sound offsets count from the start of the mouth animation, from 0 up to 8.6 s; they are
        // not in time order here.
        SoundManager.Instance.PlaySound("lperehod_scene_03__s03__mouth_run");
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s03__elevator_wall_open", 2.75f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s04__eye_get_on", 4f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s04__mouth_asking", 2.3f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s05__eye_hat_throw", 5.75f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s06__weeehhaa!", 6.6f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s08__mouth_groan", 8.5f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_03__s07__hoofs", 8.6f);

        Anims.PlayAdditional("onmouth", () =>
        {
            
            RemoveMark("mouth");
        });

        yield return new WaitForSeconds(0.5f);

        // The hero is activated and placed at (-10.17, -4.37) facing right.
        Pip.Instance.isActive = true;
        Pip.Instance.PlacePip(-10.17f, -4.37f, Directions.RIGHT);
        yield return new WaitForSeconds(5f);
        // This camera pan is not awaited, so the wait on the "mouth" mark runs alongside it.
        FollowingCamera.Instance.MoveTo(8f, -2f, 1.8f, 5f, Ease.InOutQuad, false);

        yield return StartCoroutine(WaitForMark("mouth"));

        
        Anims.ActivateSprite("bug", true);
        FollowingCamera.Instance.Zoom = 1.6f;
        // The zoom is set just before the departure cutscene begins, and that cutscene opens with
        // its own camera move.
        Out.Play();
    }
}
