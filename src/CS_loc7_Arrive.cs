/*
 * Plays the elevator's arrival. Before the common begin, it hides the elevator parts and locks the
 * camera. IsLoc7 chooses between a delayed camera pan with zoom and a looping wind sound. After
 * the "arrive" animation, it forces Pip active and swaps the animation for the static elevator
 * objects. It fades the "open" sprite, raises the eye, moves the border transforms and enables the
 * disk control. After the common end, it saves and, if branch 5 has no save yet, copies the
 * autosave there.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

// Ev [Exterior:Elevator] : arrive at level 7
public class CS_loc7_Arrive : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;

    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Guard;
    public GameObject ElePhiz;
    public GameObject EleAstral;
    public Transform BorderRight;
    public Transform BorderLeft;
    public float BorderRightX;
    public float BorderLeftX;

    public ElevatorDisks ElevatorCtrl;

    public GameObject EleFx;
    public GameObject ElevatorMask;
    public ClickBubble PlugSpaceLamp;

    /// <summary>
    /// True selects the camera pan and the extra final wait. False selects the wind sound loop.
    /// </summary>
    public bool IsLoc7 = true;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // This setup runs before CommonCutsceneBegin, so the elevator and its physical and astral
        // objects are hidden from the first frame.
        Elevator.Disable(true, true, true);
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        FollowingCamera.Instance.DragDropEnabled = false;
        // Zero free-view speed, together with drag-drop being off, keeps the player from moving
        // the camera.
        FollowingCamera.Instance.MaxFreeViewSpeed = 0;
        FollowingCamera.Instance.ForceZoom = 0.3f;
        // The camera's pursuit target is set to its own object.
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
        if(Guard != null) Guard.Play("idle");
        yield return StartCoroutine(CommonCutsceneBegin());

        // The space-lamp bubble is enabled only when HasEvent(13) returns a non-negative value and
        // the bubble is assigned.
        if(WorldEvents.Instance.HasEvent(13) >= 0 && PlugSpaceLamp != null)
            PlugSpaceLamp.Enable();
        //Display CASE asking for launches
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(6);
        
        if (IsLoc7)
        {
            yield return new WaitForSeconds(3);
            // This call does not block. Six seconds after the begin, the camera pans to (-36.5,
            // -27.5) over 5 seconds and zooms to 1.5 over 10 seconds, while the arrival continues.
            Delay.Instance.InvokeWithDelay(() =>
            {
                FollowingCamera.Instance.transform.DOLocalMove(new Vector3(-36.5f, -27.5f, -500f), 5f).SetEase(Ease.InOutQuad);
                DOTween.To(() => FollowingCamera.Instance.ForceZoom, x => FollowingCamera.Instance.ForceZoom = x, 1.5f, 10f).SetEase(Ease.InOutQuad);
            }, 3);
        }
        else
        {
            SoundManager.Instance.AddChannel("veter", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySoundLoop("veter", "Veter-dereviya_1");
        }

        SoundManager.Instance.PlaySound("l05_s20_elevator_appears");
        Elevator.Play("arrive");
        yield return StartCoroutine(Elevator.WaitForAnimationCompleted());

        // Sets isActive to true and checks again at each end of frame until the flag reads true.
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
        EleFx.SetActive(true);
        ElevatorMask.SetActive(true);
        // The "open" sprite is shown and faded to zero alpha over 1.5 seconds, then hidden.
        yield return Helpers.DoFade(Elevator.ActivateSprite("open", true), 0f, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);

        Eye1.Play("up");
        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
        Eye1.Play("idle");
        // Moves the side borders to the X positions set in the inspector.
        Helpers.MoveToX(BorderRight, BorderRightX);
        Helpers.MoveToX(BorderLeft, BorderLeftX);
        ElevatorCtrl.Enabled = true;
        if (IsLoc7)
        {
            yield return new WaitForSeconds(3);
        }
        yield return StartCoroutine(CommonCutsceneEnd());
        // 1.5 matches the target of the zoom tween in the IsLoc7 branch.
        FollowingCamera.Instance.Zoom = 1.5f;
        SaveManager.Instance.Save();
        // The short wait lets the save above go first. Branch 5 is written only when it does not
        // exist yet, so later arrivals leave it unchanged.
        yield return new WaitForSeconds(0.1f);
        if (!SaveManager.Instance.HasSaveBranch(5))
        {
            SaveManager.Instance.CopyAutoSaveToCard(5);
            SaveManager.Instance.Save(5);
        }
    }
}
