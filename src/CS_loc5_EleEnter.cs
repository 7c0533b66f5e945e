/*
 * Moves Pip into the first elevator. Cutscene mode and the camera are set directly rather than
 * through the shared opening, the borders and free camera are clamped, and the scene is marked
 * inside. Pip then walks to the play position while a move mark is held. Once that mark is
 * removed, the elevator wakes if its snow is clear, astral settings and disk controls are enabled,
 * and a tech lamp bubble may open. The camera moves to x 9 before the shared ending and the save.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Enter to first elevator
public class CS_loc5_EleEnter : CutsceneBase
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
    public SO_loc5_ElevatorSnow EleSnow;
    public ClickBubble TechLamp1ClickBubble;
    public ClickBubble TechLamp2ClickBubble;
    public ClickBubble PlugSpaceLamp;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        Globals.Instance.GameMode = Globals.GameModes.Cutscene;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
        FollowingCamera.Instance.MoveToPip(0, 0, 1.5f, 1.5f);

        // A HasEvent result of zero or more for event 13 enables the space lamp plug bubble.
        if (WorldEvents.Instance.HasEvent(13) >= 0)
            PlugSpaceLamp.Enable();

        EleBlock.SetActive(false);
        // Limits the walkable range to x 0 through 16. Drag and free view are also turned off, so
        // the camera stays put.
        Helpers.MoveToX(BorderRight, 16);
        Helpers.MoveToX(BorderLeft, 0);
        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0;
        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);

        // The move mark is removed only by the walk command's callback, so WaitForAllMarks below
        // holds until Pip reaches PlayPosition.
        Pip.Instance.ClearPreCommands();
        AddMark("move");
        Pip.Instance.AddCommand(PlayPosition, PlayDirection,
            () =>
            {
                RemoveMark("move");
            });
        Pip.Instance.ExecuteCommands();

        EnterElevatorClickArea.gameObject.SetActive(false);

        Vector3 pos = Pip.Instance.transform.localPosition;
        Pip.Instance.transform.localPosition = new Vector3(pos.x, pos.y, 0);

        yield return StartCoroutine(WaitForAllMarks());

        Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
        Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();
        // Only a clear snow elevator is woken; other snow states keep their animator flags.
        if (EleSnow.GetState == SO_loc5_ElevatorSnow.States.Clear)
        {
            anim_p.SetBool("sleep", false);
            anim_a.SetBool("sleep", false);
        }

        AstralController.Instance.SetSettings(2, 1.5f, 0.05f, false, false, true);

        DisksController.Enabled = true;

        // With the tech lamp held, the second lamp bubble opens if lamp1 is already set, otherwise
        // the first.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.LampTech))
        {
            if (SceneEventsManager.Instance.GetState("lamp1"))
                TechLamp2ClickBubble.Enabled = true;
            else
                TechLamp1ClickBubble.Enabled = true;
        }

        yield return FollowingCamera.Instance.MoveTo(9, 0.45f, 1.4f, 0.75f).WaitForCompletion();

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }
}
