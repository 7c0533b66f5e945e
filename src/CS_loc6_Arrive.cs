/*
 * First elevator arrival. It hides both elevator objects, sets the disks to state 2, frames the
 * camera and waits for the "arrive" animation. After that it swaps the animation for the physical
 * and astral elevator objects, fades the "open" sprite and raises Eye1 into idle. It also starts
 * the clothes and smoke effects and switches the scene to "inside" with disks and colliders
 * enabled and the block removed. After the common end it sets zoom 1.6, points pursuit at the
 * camera itself and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc6_Arrive : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Misc;
    public MultiObjectAnimation Outs;
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public GameObject ElePhiz;
    public GameObject EleAstral;
    public ElevatorDisks DisksController;
    public GameObject EleBlock;
    public GameObject ColliderSmall;
    public GameObject ColliderBig;
    public Transform Worm;
    public GameObject[] ActivateObjects;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        DisksController.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(2);

        yield return StartCoroutine(CommonCutsceneBegin(49.5f, -1.5f, Ease.InOutQuad, 1.6f, 1.5f));

        SoundManager.Instance.PlaySound("l05_s20_elevator_appears", 1f);

        Elevator.Play("arrive");

        yield return StartCoroutine(Elevator.WaitForAnimationCompleted());


        //Recheck if pip is active
        
        while (!Pip.Instance.isActive)
        {
            // Reassigned once per frame until the flag reads back true, so Pip is active before
            // the elevator opens.
            Pip.Instance.isActive = true;
            yield return new WaitForEndOfFrame();
        }
        
        // The arrive animation is switched off before the static elevator objects are turned on.
        Elevator.ActivateAnimation("arrive", false);
        Elevator.ActivateObject("Elevator", true);
        Elevator.ActivateObject("ElevatorAstral", true);
        ElePhiz.SetActive(true);
        EleAstral.SetActive(true);
        Helpers.SetActiveObjects(ActivateObjects, true);

        yield return Helpers.DoFade(Elevator.ActivateSprite("open", true), 0f, 1.5f).WaitForCompletion();

        // The "open" sprite is hidden again once its 1.5 s fade completes.
        Elevator.ActivateSprite("open", false);
        
        Eye1.Play("up");

        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());

        Eye1.Play("idle");

        Misc.PlayAdditional("clothes");
        Misc.PlayAdditional("smoke");

        DisksController.Enabled = true;
        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        // Removing EleBlock while enabling both colliders switches the walkable setup to the
        // elevator's inside.
        EleBlock.SetActive(false);
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);

        yield return StartCoroutine(CommonCutsceneEnd());


        //Returning all camera to normal
        FollowingCamera.Instance.Zoom = 1.6f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        SaveManager.Instance.Save();

        yield return new WaitForSeconds(0.1f);

    }
}
