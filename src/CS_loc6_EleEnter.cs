/*
 * Puts Pip inside the elevator. It frames the camera, enables the space-lamp plug when
 * HAS_SPACELAMP exists, removes the block, narrows the borders to x 40.5..58.5, locks camera
 * dragging and free view, and switches to "inside". Pip's queued commands are cleared, Pip walks
 * to PlayPosition, and the cutscene waits for that walk. It then wakes both elevator animators,
 * applies the inside astral settings, enables the forest plug when LampForest is held and enables
 * the disks. Finally it ends, zooms to 1.6 and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class CS_loc6_EleEnter : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public ClickArea EnterElevatorClickArea;
    public GameObject EleBlock;
    public GameObject ColliderSmall;
    public GameObject ColliderBig;
    public ElevatorDisks DisksController;
    public Transform BorderRight;
    public Transform BorderLeft;
    public ClickBubble PlugForestClickBubble;
    public ClickBubble PlugSpaceLamp;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        // HasEvent results of 0 or more count as present.
        yield return StartCoroutine(CommonCutsceneBegin(49.5f, -1.5f, Ease.InOutQuad, 1.6f, 1.5f));

        if (WorldEvents.Instance.HasEvent(WorldEventsList.HAS_SPACELAMP) >= 0)
        {
            PlugSpaceLamp.Enable();
        }

        EleBlock.SetActive(false);
        Helpers.MoveToX(BorderRight, 58.5f);
        Helpers.MoveToX(BorderLeft, 40.5f);


        // Dragging is disabled and free-view speed set to 0 while Pip is in the elevator.
        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0f;

        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;


        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);



        // Pre-commands and the current command are both cleared, so only the walk added below
        // runs.
        Pip.Instance.ClearPreCommands();
        Pip.Instance.ClearCommand();
        // The "move" mark is removed in the command's callback, so WaitForAllMarks below blocks
        // until Pip reaches PlayPosition.
        AddMark("move");
        Pip.Instance.AddCommand(PlayPosition, PlayDirection, () =>
        {
            RemoveMark("move");
        }, Command.CommandTypes.Action);
        Pip.Instance.ExecuteCommands();




        EnterElevatorClickArea.gameObject.SetActive(false);

        Pip.Instance.transform.localPosition = new Vector3(Pip.Instance.transform.localPosition.x,
            Pip.Instance.transform.localPosition.y,
            Pip.Instance.transform.localPosition.z);

        yield return StartCoroutine(WaitForAllMarks());


        // Both elevator variants hold their own Animator, and each gets "sleep" cleared.
        Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
        Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();

        // Cleared here; CS_loc6_EleExit sets "sleep" back to true on the same two animators.
        anim_p.SetBool("sleep", false);
        anim_a.SetBool("sleep", false);

        
        // Inside the elevator the astral settings use 2, 1.5 and 0.05 with flags false, false,
        // true; CS_loc6_EleExit applies 1.5, 1, 0.2 and true, false, true.
        AstralController.Instance.SetSettings(2f, 1.5f, 0.05f, false, false, true);

        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampForest))
        {
            PlugForestClickBubble.Enabled = true;
        }

        DisksController.Enabled = true;

        yield return StartCoroutine(CommonCutsceneEnd());


        FollowingCamera.Instance.Zoom = 1.6f;


        SaveManager.Instance.Save();
    }
}
