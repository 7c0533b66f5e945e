/*
 * Puts the scene into its state after leaving the elevator. It picks the floor tap zone set from
 * world event 14 and frees the camera. It swaps the elevator blockers, moves both borders to their
 * inspector X values and switches the scene state from inside to outside. It turns astral off if
 * it is on, reapplies the astral settings, hides both colliders and shows the elevator entry click
 * area. Cutscene has no yield before its final yield break, so the whole sequence runs inside the
 * StartCoroutine call in Play.
 */
using System.Collections;
using UnityEngine;

public class CS_loc4_EleExit : CutsceneBase {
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
    public float BorderRightX;
    public float BorderLeftX;

    public ClickBubble PlugSpaceLamp;

    public RadioObjects FloorTapZones;

    private bool _playing;

    [ContextMenu("Play")]
    public override void Play() {
        // _playing is set and cleared within one StartCoroutine call, since Cutscene never waits.
        // This guard therefore only stops a call that arrives while that same run is still
        // executing.
        if (_playing)
            return;
        _playing = true;
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene() {
        PlugSpaceLamp.Disable();

        // A HasEvent result of zero or more picks the "Whole" tap zones, and a negative result
        // picks "Demo". The value is read again for each log line.
        if (WorldEvents.Instance.HasEvent(14) >= 0) {
            Debug.Log("Elevator exit:: Set whole::" + WorldEvents.Instance.HasEvent(14));
            FloorTapZones.SetActiveRadio("Whole", true);
        }
        else {
            Debug.Log("Elevator exit:: Set demo::" + WorldEvents.Instance.HasEvent(14));
            FloorTapZones.SetActiveRadio("Demo", true);
        }

        FollowingCamera.Instance.Zoom = 1f;
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10f;

        FollowingCamera.Instance.PursuitObject = null;

        EleBlock.SetActive(true);
        EleOutBlock.SetActive(false);

        // BorderRightX and BorderLeftX come from the inspector, so the camera limits for this
        // state are set per scene.
        Helpers.MoveToX(BorderRight, BorderRightX);
        Helpers.MoveToX(BorderLeft, BorderLeftX);

        FollowingCamera.Instance.DragDropEnabled = true;


        SceneEventsManager.Instance.SetState("inside", false);
        SceneEventsManager.Instance.SetState("outside", true);

        DisksController.Enabled = false;

        // UseAstral runs only while EnableAstral is true. ResetSettings and SetSettings then apply
        // the same astral parameters in either case.
        if (AstralController.Instance.EnableAstral)
            AbilityManager.Instance.UseAstral();
        AstralController.Instance.ResetSettings();
        AstralController.Instance.SetSettings(1.5f, 1f, 0.2f, true, false, true);

        ColliderSmall.SetActive(false);
        ColliderBig.SetActive(false);

        EnterElevatorClickArea
            .gameObject
            .SetActive(true);

        _playing = false;
        yield break;
    }
}
