/*
 * Plays the elevator's arrival. The elevator's physical and astral objects are hidden, the disks
 * interface is set to state 5, and the "arrive" animation runs. That animation is then swapped for
 * the static elevator objects, and the "open" sprite is faded. Idle loops and positional sound
 * channels start for the characters, fire, crystal and other props, the disks controller is
 * re-enabled and control returns. The coroutine ends by saving slot 0, first copying the autosave
 * into branch 4 if that branch does not exist yet. Play has no guard against re-entry.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_ElevatorArrive : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public GameObject ElePhiz;
    public GameObject EleAstral;
    public MultiObjectAnimation Choo1;
    public MultiObjectAnimation Choo2;
    public MultiObjectAnimation Choo3;
    public MultiObjectAnimation Fire;
    public MultiObjectAnimation Cristal;
    public MultiObjectAnimation Fun;
    public CircleArea FireArea;
    public CircleArea Choo1Area;
    public CircleArea Choo2Area;
    public ElevatorDisks ElevatorCtrl;
    public GameObject[] EleInsideObjects;


    [ContextMenu("Play")]
    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(5);
        // CommonCutsceneBegin is started but not awaited, so its camera move runs alongside the
        // arrival sound and animation.
        StartCoroutine(CommonCutsceneBegin(9, 0.45f, Ease.InOutQuad, 1.4f, 5f));
        SoundManager.Instance.PlaySound("l05_s20_elevator_appears");
        yield return Elevator.Play("arrive");
        // Pip is set active once per frame until the flag reads true, so the elevator is not
        // revealed while Pip is still inactive.
        while (!Pip.Instance.isActive)
        {
            Pip.Instance.isActive = true;
            yield return new WaitForEndOfFrame();
        }
        Elevator.ActivateAnimation("arrive", false);
        Elevator.ActivateObject("Elevator", true);
        Elevator.ActivateObject("ElevatorAstral", true);
        ElePhiz.SetActive(true);
        EleAstral.SetActive(true);
        Helpers.SetActiveObjects(EleInsideObjects, true);
        // The coroutine waits for the fade tween on the "open" sprite to finish before it
        // deactivates the sprite.
        yield return Helpers.DoFade(Elevator.ActivateSprite("open"), 0, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);
        Eye1.Play("up");
        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
        Eye1.Play("idle");
        Choo1.Play("idle1");
        Choo2.Play("idle1");
        Choo3.Play("idle1");
        Fire.PlayAdditional("fire");
        Fire.PlayAdditional("branches");
        Fire.PlayAdditional("table");
        Cristal.PlayAdditional("birdidle");
        Fun.PlayAdditional("ball");
        // Each looping sound gets its own named channel and an area measured against the camera
        // transform. CS_loc5_LeaveDrum later restarts "firesfx" and unmutes "choo1sfx" and
        // "choo2sfx" by these names.
        SoundManager.Instance.PlaySound2D("firesfx", "l05_s08a_loop_fire_low", FireArea, FollowingCamera.Instance.transform);
        SoundManager.Instance.PlaySound2D("choo2sfx", "l05_s8a_right_shaman_potiraet ruki", Choo2Area, FollowingCamera.Instance.transform);
        SoundManager.Instance.PlaySound2D("choo1sfx", "l05_s8b_left_shaman_potiraet ruki", Choo1Area, FollowingCamera.Instance.transform);
        ElevatorCtrl.Enabled = true;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForSeconds(1);
        // Branch 4 is seeded from the autosave only once. Later arrivals leave it alone and only
        // write slot 0 after the short pause.
        if (!SaveManager.Instance.HasSaveBranch(4))
        {
            SaveManager.Instance.CopyAutoSaveToCard(4);
            SaveManager.Instance.Save(4, true);
        }
        yield return new WaitForSeconds(0.1f);
        SaveManager.Instance.Save(0, true);
    }
}
