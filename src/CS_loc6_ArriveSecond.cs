/*
 * Later elevator arrival. It first hides the elevator, Eye1, their objects and the physical and
 * astral elevators, then sets disk state 2 before framing the camera. After awaiting "arrive",
 * making sure Pip is active and pausing 1 s, it reveals both elevators, fades the "open" sprite,
 * raises Eye1, adds a "rick" sfx channel and switches the scene to "inside". It finishes by
 * logging the elevator's animation state, setting zoom 1.6, pointing pursuit at the camera and
 * saving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CS_loc6_ArriveSecond : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Misc;
    public ElevatorDisks DisksController;
    public GameObject[] ActivateObjects;
    public GameObject ElePhiz;
    public GameObject EleAstral;
    public GameObject ColliderSmall;
    public GameObject ColliderBig;
    public GameObject EleBlock;
    public ClickBubble WormSpeak1ClickBubble;
    public ClickBubble WormGiveFruitClickBubble;
    public Transform Worm;
    public ClickBubble PlugSpaceLamp;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        //Disabling elements to avoid creating animations
        Helpers.SetActiveObjects(ActivateObjects, false);
        // Everything is disabled before CommonCutsceneBegin, so the elevator pieces stay hidden
        // while the camera frames the scene.
        Eye1.Disable(true, true, true);
        ElePhiz.SetActive(false);
        EleAstral.SetActive(false);
        Elevator.Disable(true, true, true);
        Elevator.ActivateObject("Elevator", false);
        Elevator.ActivateObject("ElevatorAstral", false);
        DisksController.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(2);

        yield return StartCoroutine(CommonCutsceneBegin());

        // Any index of 0 or more counts as holding the space lamp.
        if (WorldEvents.Instance.HasEvent(WorldEventsList.HAS_SPACELAMP) >= 0){

            // Unlike CS_loc6_EleEnter, a missing PlugSpaceLamp reference is tolerated here.
            if (PlugSpaceLamp != null)
            {
                PlugSpaceLamp.Enable();
            }
        }
        SoundManager.Instance.PlaySound("l05_s20_elevator_appears", 1f);

        yield return Elevator.Play("arrive");

        // Reassigned once per frame until the flag reads back true.
        while (!Pip.Instance.isActive)
        {
            Pip.Instance.isActive = true;
            yield return new WaitForEndOfFrame();
        }

        // Holds for 1 s between the arrival and the reveal.
        yield return new WaitForSeconds(1f);

        Elevator.ActivateAnimation("arrive", false);
        Elevator.ActivateObject("Elevator", true);
        Elevator.ActivateObject("ElevatorAstral", true);
        ElePhiz.SetActive(true);
        EleAstral.SetActive(true);
        Helpers.SetActiveObjects(ActivateObjects, true);

        yield return Helpers.DoFade(Elevator.ActivateSprite("open", true), 0f, 1.5f).WaitForCompletion();

        Elevator.ActivateSprite("open", false);

        yield return Eye1.Play("up");

        Eye1.Play("idle");

        // Adds the "rick" sfx channel at this point in the arrival.
        SoundManager.Instance.AddChannel("rick", SoundManager.MixerGroups.Sfx);

        DisksController.Enabled = true;
        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        EleBlock.SetActive(false);
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);
        

        // Holding the fruit replaces the worm's speak bubble with the give-fruit bubble and moves
        // the worm to x 37. Without the fruit the bubbles and the worm stay unchanged.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Fruit))
        {
            WormSpeak1ClickBubble.Enabled = false;
            WormGiveFruitClickBubble.Enabled = true;
            Helpers.MoveToX(Worm, 37f);
        }

        yield return StartCoroutine(CommonCutsceneEnd());


		// Writes the current elevator animation name and whether the "sleep" animator's object is
		// active to the log.
		Debug.Log("ENGINE= Current anim::" + Elevator.CurrentAnimation.name + ", sleep active::" + Elevator.GetMainAnimator("sleep").gameObject.activeSelf);

        //Returning all camera to normal
        FollowingCamera.Instance.Zoom = 1.6f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        SaveManager.Instance.Save();
    }
}
