/*
 * Returns the scene to its outdoor state when Pip leaves the elevator. The coroutine resets camera
 * follow and zoom, restores the walk borders, flips the "inside" and "outside" scene states, turns
 * off the disks controls and astral mode, and re-arms the click area for entering the elevator.
 * The _playing flag makes Play ignore a call while a run is in progress. All of the work happens
 * in the coroutine's first step, before its single end-of-frame yield.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_EleExit : CutsceneBase {

    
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

    
    /// <summary>
    /// Set by Play and cleared inside Cutscene, so re-entry is blocked only until the coroutine
    /// reaches its last step.
    /// </summary>
    private bool _playing = false;


    [ContextMenu("Play")]
    public override void Play() {
        if (_playing) return;
        _playing = true;
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        
        PlugSpaceLamp.Disable();
        TechLamp1ClickBubble.Enabled = false;
        TechLamp2ClickBubble.Enabled = false;
        FollowingCamera.Instance.PursuitObject = null;
        FollowingCamera.Instance.Zoom = 1;
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10f;
        EleBlock.SetActive(true);
        // The right border depends on the "cave" scene state: 135 when it is false and 149.6 when
        // it is true. CS_loc5_LeaveDrum makes the same choice.
        if (!SceneEventsManager.Instance.GetState("cave")) {
            Helpers.MoveToX(BorderRight, 135);
        } else {
            Helpers.MoveToX(BorderRight, 149.6f);
        }
        Helpers.MoveToX(BorderLeft, -37.28f);
        FollowingCamera.Instance.DragDropEnabled = true;
        SceneEventsManager.Instance.SetState("inside", false);
        SceneEventsManager.Instance.SetState("outside", true);
        DisksController.Enabled = false;
        // UseAstral is called only when EnableAstral is true. It runs before ResetSettings and
        // SetSettings reapply the controller's parameters.
        if (AstralController.Instance.EnableAstral) {
            AbilityManager.Instance.UseAstral();
        }
        AstralController.Instance.ResetSettings();
        AstralController.Instance.SetSettings(1.5f, 1, 0.2f, true, false, true);
        ColliderSmall.SetActive(false);
        ColliderBig.SetActive(false);
        // Both animators are looked up by name in the Elevator object set, so the physical and
        // astral copies get the same sleep flag.
        Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
        Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();
        if (EleSnow.GetState == SO_loc5_ElevatorSnow.States.Clear) {
            anim_p.SetBool("sleep", false);
            anim_a.SetBool("sleep", false);
        }
        if (EleSnow.GetState == SO_loc5_ElevatorSnow.States.Clear) {
            anim_p.SetBool("sleep", true);
            anim_a.SetBool("sleep", true);
        }
        EnterElevatorClickArea.gameObject.SetActive(true);
        // The flag is cleared before the yield, so Play can start a new run from this frame on.
        _playing = false;
        yield return new WaitForEndOfFrame();
    }
}
