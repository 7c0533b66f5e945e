/*
 * Brings the elevator into the fifth location. Every elevator part is hidden first, the disks are
 * set to state 5, and the shared opening is started without waiting for it. After three seconds
 * the arrive animation plays and the static elevator objects replace it. The black door cover then
 * fades, the eye rises and the disk controls are enabled. The game is saved after the shared
 * ending.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_ArriveSecond : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public GameObject ElePhiz;
    public GameObject EleAstral;
    public ElevatorDisks ElevatorCtrl;
    public GameObject[] EleInsideObjects;
    public ClickBubble PlugSpaceLamp;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        Helpers.SetActiveObjects(EleInsideObjects, false);
        Elevator.Disable(true);
        Elevator.DisableObjects();
        Eye1.Disable(true);
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(5);
        // Not yielded, so the three-second wait below overlaps the shared opening.
        StartCoroutine(CommonCutsceneBegin());

        // A HasEvent result of zero or more for event 13 enables the space lamp plug bubble.
        if (WorldEvents.Instance.HasEvent(13) >= 0)
            PlugSpaceLamp.Enable();

        yield return new WaitForSeconds(3);
        SoundManager.Instance.PlaySound("l05_s20_elevator_appears");

        yield return Elevator.Play("arrive");
        // Sets Pip active again each frame until the flag reads true.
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

        // Shows the open sprite tinted black and fades it to zero over 1.5 seconds, after which it
        // is hidden.
        yield return Helpers.DoFade(Helpers.SetColor(Elevator.ActivateSprite("open", true), Color.black), 0, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);

        yield return Eye1.Play("up");
        Eye1.Play("idle");
        ElevatorCtrl.Enabled = true;

        // Points the camera's pursuit at the camera itself rather than at Pip.
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();

        SaveManager.Instance.Save();
    }
}
