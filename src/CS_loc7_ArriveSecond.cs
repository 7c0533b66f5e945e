/*
 * Plays the elevator's second arrival. Before the common begin, it hides the elevator, its
 * objects, the eye, the physical and astral parts, the effects and the mask. It enables the
 * space-lamp bubble when event 13 exists and sets the disk display. It plays "arrive", forces Pip
 * active and marks the scene as "inside" rather than "outside". Then it shows the static elevator,
 * fades a black "open" sprite, raises the eye, enables the disk control and moves the camera. It
 * saves after the common end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// Ev [Exterior:Elevator] : arrive at level 7 (second time)
public class CS_loc7_ArriveSecond : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;

    public MultiObjectAnimation Eye1;
    public GameObject ElePhiz;
    public GameObject EleAstral;

    public ElevatorDisks ElevatorCtrl;

    public GameObject EleFx;
    public GameObject ElevatorMask;
    public ClickBubble PlugSpaceLamp;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Unlike the first arrival, this also hides the eye, the effects and the mask, because
        // everything here is reset before the common begin.
        Elevator.Disable(true, true, true);
        Elevator.DisableObjects();
        Eye1.Disable(true, true, true);
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        ElevatorMask.SetActive(false);
        EleFx.SetActive(false);
        yield return StartCoroutine(CommonCutsceneBegin());

        if (WorldEvents.Instance.HasEvent(13) >= 0 && PlugSpaceLamp != null)
            PlugSpaceLamp.Enable();

        //Display CASE asking for launches
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(6);

        SoundManager.Instance.PlaySound("l05_s20_elevator_appears");
        // Yielding the returned value waits for "arrive" to finish, as WaitForAnimationCompleted
        // does in the first arrival.
        yield return Elevator.Play("arrive");

        // Sets isActive to true and checks again at each end of frame until the flag holds.
        while (!Pip.Instance.isActive)
        {
            Pip.Instance.isActive = true;
            yield return new WaitForEndOfFrame();
        }
        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        Elevator.ActivateAnimation("arrive", false);
        Elevator.ActivateObject("Elevator", true);
        Elevator.ActivateObject("ElevatorAstral", true);
        ElePhiz.SetActive(true);
        EleAstral.SetActive(true);
        EleFx.SetActive(true);
        ElevatorMask.SetActive(true);
        // The sprite is tinted black before the fade, so the doorway fades from black instead of
        // from its own colours.
        yield return Helpers.DoFade(Helpers.SetColor(Elevator.ActivateSprite("open", true), Color.black), 0f, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);

        yield return Eye1.Play("up");
        Eye1.Play("idle");
        ElevatorCtrl.Enabled = true;
        // Targets the same point as the first arrival's pan. The one-second wait covers the move
        // before the cutscene ends.
        FollowingCamera.Instance.MoveTo(-36.5f, -27.5f, 1.5f, 1);
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CommonCutsceneEnd());
        // Zoom and pursuit target are set after CommonCutsceneEnd, so they are the last values
        // applied.
        FollowingCamera.Instance.Zoom = 1.5f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
        SaveManager.Instance.Save();
    }
}
