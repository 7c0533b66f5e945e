/*
 * Runs the dragon hatching cutscene as one coroutine: it switches the game to cutscene mode,
 * drives the camera animator, plays the dragon birth animation with sound cues timed against it,
 * then the soul sequence and an idle pose with the egg action enabled. A "soul" mark is added
 * before the soul animation and removed in that animation's callback. The final wait on marks
 * therefore holds back the START world event, the shared cutscene ending and the save until that
 * callback has run.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_DragonBirth : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Dragon;
    public MultiObjectAnimation PipEgg;


    public GameObject ActionPipEgg;
    public GameObject SoulFlash; 
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {
        Globals.Instance.GameMode = Globals.GameModes.Cutscene;

        FollowingCamera.Instance.CamAnimator.enabled = true;
        FollowingCamera.Instance.CamAnimator.Play("Cam_DragonBirth");
        FollowingCamera.Instance.CamAnimator.StopPlayback();

        yield return new WaitForSeconds(1f);
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        yield return new WaitForSeconds(2f);
        // Replays the camera clip started above, at the same moment the dragon birth animation
        // begins, so both run from the same start.
        FollowingCamera.Instance.CamAnimator.Play("Cam_DragonBirth");
        Dragon.Play("DragonBirth");
        // Delays count from the birth animation start: cracks at 2.5 and 2.55 s, beats at 2.6 and
        // 3.55 s, and two sounds together at 4.25 s.
        SoundManager.Instance.PlaySoundWithDelay("crack_egg2", 2.50f);
        SoundManager.Instance.PlaySoundWithDelay("crack_egg1_3", 2.55f);
        SoundManager.Instance.PlaySoundWithDelay("egg_beat1", 2.6f);
        SoundManager.Instance.PlaySoundWithDelay("beating-eggs", 3.55f);
        SoundManager.Instance.PlaySoundWithDelay("egg2_1", 4.25f);
        SoundManager.Instance.PlaySoundWithDelay("crack_release0", 4.25f);

        // Waits for the animation trigger rather than its end, so the egg starts its waiting pose
        // partway through the birth animation.
        yield return StartCoroutine(Dragon.WaitForAnimationTrigger());
        PipEgg.Play("EggWait");
        yield return new WaitForSeconds(0.5f);

        AddMark("soul");

        // The callback starts the music channel, clears the "soul" mark and shows the flash object
        // for 3 seconds before hiding it again.
        Dragon.PlayAdditional("SoulMovie", () =>
        {
            SoundManager.Instance.PlayChannel("mus", true);
            RemoveMark("soul");
            SoulFlash.SetActive(true);
            Delay.Instance.InvokeWithDelay(() => { SoulFlash.SetActive(false); }, 3f);
           
        });
        SoundManager.Instance.PlaySoundWithDelay("soul", 3f);
        
        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        
        yield return new WaitForEndOfFrame();

        Dragon.Play("DragonAround");
        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());

        ActionPipEgg.SetActive(true);
        Dragon.Play("DragonIdle");
        HelpManager.Instance.HelpEnabled = true;
        HelpManager.Instance.WaitForHelp("egg");

        yield return StartCoroutine(WaitForAllMarks());

        // AddEvent ignores an id already in the list, so replaying this cutscene keeps the first
        // START entry and its device identifier string.
        WorldEvents.Instance.AddEvent(WorldEventsList.START, "", true, 0, SystemInfo.deviceUniqueIdentifier);
        // The shared ending is started without being awaited; the save runs one end-of-frame
        // later.
        StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
