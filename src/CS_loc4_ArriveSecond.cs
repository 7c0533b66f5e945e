/*
 * Runs the cutscene in which the elevator arrives at the second location. Before the camera begin,
 * it hides the elevator, drops its holder to y -14, places Pip inactive and sets the disks to
 * state 3. The holder then rises to local y -3.2 over 2 s. Its "open" sprite, tinted black, fades
 * out over 1.5 s before the real elevator objects are shown. It ends by locking the camera,
 * enabling the elevator controller and selecting the "Right" floor, then saves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_ArriveSecond : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public MultiObjectAnimation Main;

    public ElevatorDisks ElevatorCtrl;

    public Transform ElevatorHolder;
    public RadioObjects Floor;


    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        Elevator.Disable();
        Elevator.DisableObjects();
        Helpers.MoveToY(ElevatorHolder, -14f);
        
        Pip.Instance.PlacePip(-36.82f, -5.98f, Directions.RIGHT);
        Pip.Instance.isActive = false;
        
        // Disk state 3 is set here; CS_loc4_PlugInLamp later sets it to 0.
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(3);

        yield return StartCoroutine(CommonCutsceneBegin());

        Elevator.ActivateSprite("sleep_spr");
        Helpers.SetColor(Elevator.ActivateSprite("open"), Color.black);
        
        // Pip becomes active as soon as the rise ends, while the black "open" sprite is still
        // fading.
        yield return ElevatorHolder.DOLocalMoveY(-3.2f, 2f).SetEase(Ease.InOutQuad).WaitForCompletion();
        Pip.Instance.isActive = true;
        yield return Helpers.DoFade(Elevator.GetSprite("open"), 0, 1.5f).WaitForCompletion();
        Elevator.ActivateObject("Elevator");
        Elevator.ActivateObject("ElevatorAstral");
        Elevator.ActivateSprite("sleep_spr", false);
        Elevator.ActivateSprite("open", false);

        Eye1.Play("up",() => { Eye1.Play("idle"); });

        // With the camera set to pursue itself, drag disabled and free-view speed 0, the view
        // stays where it is instead of following Pip.
        FollowingCamera.Instance.TraectoryHeight = true;
        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        ElevatorCtrl.Enabled = true;
        Floor.SetActiveRadio("Right");

        // A 1 s pause before CommonCutsceneEnd, and the save happens one frame after the cutscene
        // ends.
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save(0, true);
    }
}
