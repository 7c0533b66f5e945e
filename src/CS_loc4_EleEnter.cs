/*
 * Runs the cutscene in which Pip enters the elevator. It may enable the space lamp plug, clears
 * the "goto" help, swaps the blockers and moves the borders. It locks the camera, sets the inside
 * state and colliders, then sends Pip to PlayPosition and waits on a mark until Pip arrives. After
 * that it applies the astral settings, may queue the "na" help, enables the disks, ends the
 * cutscene, sets the zoom and saves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_EleEnter : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;


    public ClickArea EnterElevatorClickArea;

    public GameObject EleBlock;
    public GameObject EleOutBlock;
    
    public GameObject ColliderSmall;
    public GameObject ColliderBig;
    

    public ElevatorDisks DisksController;

    public Transform BorderRight;
    public Transform BorderLeft;
    public float BorderLeftX;
    public float BorderRightX;

    public ClickBubble PlugSpaceLamp;
    public RadioObjects FloorTapZones;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        // HasEvent returns an int here, and a value of 0 or more enables the plug.
        if (WorldEvents.Instance.HasEvent(13) >= 0)
        {
            PlugSpaceLamp.Enable();
        }

        if (HelpManager.Instance.CurrentTag == "goto")
        {
            HelpManager.Instance.DisableHelp("goto");
        }
        
        // Pip's depth is set to -5 here, but its local z is forced to 0 below, after the walk
        // command has started.
        Helpers.SetDepth(Pip.Instance.transform, -5f);
        
        EleBlock.SetActive(false);
        EleOutBlock.SetActive(true);
        
        // The borders move to the inspector values BorderLeftX and BorderRightX.
        Helpers.MoveToX(BorderRight, BorderRightX);
        Helpers.MoveToX(BorderLeft, BorderLeftX);
        
        FloorTapZones.SetActiveRadio("Right");

        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0f;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        SceneEventsManager.Instance.SetState("inside", true);
        SceneEventsManager.Instance.SetState("outside", false);
        
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);

        // Queued commands are cleared first, so only this walk runs. The "move" mark is added
        // before the command, and its callback removes the mark, which releases WaitForAllMarks.
        Pip.Instance.ClearPreCommands();
        AddMark("move");
        Pip.Instance.AddCommand(PlayPosition, PlayDirection, () =>
        {
            RemoveMark("move");
        });
        Pip.Instance.ExecuteCommands();
                
        EnterElevatorClickArea.gameObject.SetActive(false);
        
        Vector3 pos = Pip.Instance.transform.localPosition;
        Pip.Instance.transform.localPosition = new Vector3(pos.x, pos.y, 0f);

        yield return StartCoroutine(WaitForAllMarks());
        
        AstralController.Instance.SetSettings(2f, 1.5f, 0.05f, false, false, true);
        // The tag is checked again after the walk, even though "goto" was disabled above if it was
        // current then.
        if (HelpManager.Instance.CurrentTag == "goto")
        {
            HelpManager.Instance.WaitForHelp("na");
        }

        DisksController.Enabled = true;
        yield return StartCoroutine(CommonCutsceneEnd());
        // The zoom is set after CommonCutsceneEnd and before the save.
        FollowingCamera.Instance.Zoom = 1.5f;
        
        SaveManager.Instance.Save(0, true);
    }
}
