/*
 * Plays the elevator flying in and landing, Pip stepping out, and the mouth creature coming and
 * leaving. The elevator then takes off up the tube, and "location_tonnel" is loaded. Sound
 * channels "vint" and "sirena" are created and faded here. The "vint" loop is stopped and later
 * restarted. The sequence moves between the Anims, Elevator and Eye1 animators by trigger,
 * completion and fixed waits.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_mouth_begin : CutsceneBase
{ 
	[Header("Local elements")]
	public MultiObjectAnimation Anims;
	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Eye1;
    public GameObject ElevatorPhysHolder;

    public tk2dSprite ElevatorFrontLayer;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // Not yielded on, so the 1.5-second wait below overlaps the common begin.
        StartCoroutine(CommonCutsceneBegin(0, 0, Ease.InQuad, 1.1f, 2.5f, null, true));


        yield return new WaitForSeconds(1.5f);
        
        Anims.Play("efly");

        SoundManager.Instance.AddChannel("vint", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("vint", "lelevator_s03_sound_06_propeller_loop");
        SoundManager.Instance.AddChannel("sirena", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("sirena", "lelevator_s03_sound_10_sirena_loop");
        // Both loops start muted and reach full volume through the 5-second linear fades below.
        SoundManager.Instance.SetChannelVolume("vint", 0f);
        SoundManager.Instance.SetChannelVolume("sirena", 0f);

        SoundManager.Instance.GetChannelAudio("vint").DOFade(1, 5).SetEase(Ease.Linear);
        SoundManager.Instance.GetChannelAudio("sirena").DOFade(1, 5).SetEase(Ease.Linear);

        // The flying elevator first eases to local y = 0 over 2 seconds. It then scales to one and
        // moves to its landing point over the same 3 seconds.
        yield return Anims.CurrentAnimation.transform.DOLocalMoveY(0,2).SetEase(Ease.OutSine).WaitForCompletion();
        Helpers.DoScale(Anims.CurrentAnimation.Sprite as tk2dSprite, Vector3.one, 3).SetEase(Ease.InQuad);
        yield return Anims.CurrentAnimation.transform.DOLocalMove(new Vector3(-3.064032f, 1.977352f, 0), 3).SetEase(Ease.InQuad).WaitForCompletion();
        // Only the siren fades out. The propeller keeps playing until it is stopped 2 seconds
        // after the half-second wait.
        SoundManager.Instance.GetChannelAudio("sirena").DOFade(0, 5).SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.5f);
        Delay.Instance.InvokeWithDelay(()=>
        {
            SoundManager.Instance.StopChannel("vint");
        },2);
        

        SoundManager.Instance.PlaySound("lperehod_scene_01__s02__folding_the_propellers");
        SoundManager.Instance.PlaySound("lperehod_scene_01__s01__elevator_landing");
        Anims.Play("eland");
        yield return StartCoroutine(Anims.WaitForAnimationCompleted());
        // The landing animation is hidden as soon as it completes, and the physical elevator and
        // live animations take its place.
        Anims.ActivateAnimation("eland", false);
        
        ElevatorPhysHolder.SetActive(true);
        
        Eye1.Play("idle");
        Elevator.Play("active");
        
        Pip.Instance.isActive = true;
        Pip.Instance.PlacePip(-3.09f, -4.05f, Directions.RIGHT);


        // The door starts black at full alpha and fades to 0 over 1.5 seconds, revealing the
        // interior.
        Anims.GetSprite("door").color = Color.black;

        SoundManager.Instance.PlaySound("lperehod_scene_01__s03__elevator_wall_open");
        yield return Helpers.DoFade(Anims.ActivateSprite("door"), 0, 1.5f, null, false).WaitForCompletion();
        Anims.ActivateSprite("door", false);

        Anims.ActivateSprite("wait", false);
        SoundManager.Instance.PlaySound("lelevator_sound_02_elv_breathing");
        SoundManager.Instance.PlaySound("lperehod_scene_01__s06__stick_on_ground");
        SoundManager.Instance.PlaySound("lperehod_scene_01__s04__mouth_footsteps");
        SoundManager.Instance.PlaySound("lperehod_scene_01__s05__mouth_groan(sync_with_footsteps!)");
        // These delays count from this point and are timed against the "come" animation that
        // starts below.
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s07__stick_on_elevator", 4.8f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s08__stick_on_Pip", 7.8f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s09__stick_on_eyes", 10.1f);
        SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s10__mouth_jump", 11.9f);
        Anims.Play("come");
        FollowingCamera.Instance.MoveTo(0f, -1.5f, 1.6f, 2f, Ease.InOutQuad, false);
        // Pip stays controllable until the "come" animation fires its trigger and is locked for
        // the rest of it.
        yield return StartCoroutine(Anims.WaitForAnimationTrigger());
        Pip.Instance.isActive = false;
        yield return StartCoroutine(Anims.WaitForAnimationCompleted());

        SoundManager.Instance.PlaySound("lperehod_scene_01__s11__elevator_door_close");
        Anims.PlayAdditional("fade");
        
        // Two seconds of the door-close fade pass before the physical elevator and mouth are
        // hidden.
        yield return new WaitForSeconds(2);
        ElevatorPhysHolder.SetActive(false);
        Eye1.ActivateAnimation("idle",false);
        Anims.ActivateAnimation("come", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_03_vinty-chassis");
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_09_sirena_start", 1.3f);
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_04_korni", 2.3f);
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",0.5f);
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",2f);
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",3.5f);
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_05_propeller_start",1.7f);
        // The propeller loop restarts on the "vint" channel 2.1 seconds after takeoff begins.
        Delay.Instance.InvokeWithDelay(()=>
        {
           SoundManager.Instance.PlaySoundLoop("vint", "lelevator_s03_sound_06_propeller_loop"); 
        }, 2.1f);
        Elevator.Play("flystart");
        Anims.ActivateAdditional("fade", false);
        Anims.ActivateAnimation("tube", true);
        Anims.ActivateAdditional("tubeb", true);
        FollowingCamera.Instance.MoveTo(0, 0, 1, 2, Ease.InOutQuad, false);
        // The tube animations start 2 seconds after "flystart", alongside the takeoff sound.
        Delay.Instance.InvokeWithDelay(()=>
        {
            SoundManager.Instance.PlaySound("lperehod_scene_01__s12__elevator_takeoff");
            Anims.Play("tube");
            Anims.PlayAdditional("tubeb");
        }, 2f);
        yield return StartCoroutine(Elevator.WaitForAnimationCompleted());
        Elevator.Play("flyidle");
        // After "flystart" completes, the elevator rises 15 units over 4 seconds before the fade
        // and scene load.
        yield return Elevator.CurrentAnimation.transform.DOLocalMoveY(15,4).WaitForCompletion();

        UIManagerNew.Instance.MakeFade(true, 1f, ()=> { Globals.Instance.LoadScene("location_tonnel"); });
    }


}
