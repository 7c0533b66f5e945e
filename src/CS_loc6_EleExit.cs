/*
 * Takes Pip out of the elevator. It restores the wide walk borders of x -66.7..65.1, camera
 * dragging, free-view speed 10 and zoom 1, clears camera pursuit, and switches the scene to
 * "outside". It then disables the disks and the forest plug and leaves astral if it is on, before
 * resetting and applying outside astral settings. Finally it hides both colliders, shows the enter
 * click area again and puts both elevator animators to sleep.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc6_EleExit : CutsceneBase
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
    bool _playing;

    [ContextMenu("Play")]
    public override void Play()
    {

        // Play returns without effect while _playing is set; the coroutine clears it just before
        // its only yield.
        if (_playing)
        {
            return;
        }

        _playing = true;

        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        //Avoid the enter again
        PlugSpaceLamp.Disable();

        // Zoom 1 and dragging are each set twice in this method, and both values repeat the
        // earlier ones.
        FollowingCamera.Instance.Zoom = 1f;
        

        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10f;

        EleBlock.SetActive(true);
        Helpers.MoveToX(BorderRight, 65.1f);
        Helpers.MoveToX(BorderLeft, -66.7f);


        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.Zoom = 1f;
        FollowingCamera.Instance.PursuitObject = null;


        SceneEventsManager.Instance.SetState("inside", false);
        SceneEventsManager.Instance.SetState("outside", true);
        

        DisksController.Enabled = false;

        if (AstralController.Instance.EnableAstral)
        {
            // UseAstral is called only while astral is enabled, before ResetSettings and the
            // outside settings are applied.
            AbilityManager.Instance.UseAstral();
        }

        AstralController.Instance.ResetSettings();
        AstralController.Instance.SetSettings(1.5f, 1f, 0.2f, true, false, true);

        ColliderSmall.SetActive(false);
        ColliderBig.SetActive(false);

        EnterElevatorClickArea.gameObject.SetActive(true);

        PlugForestClickBubble.Enabled = false;


        //Changing by parameter
        Animator anim_p = Elevator.GetObject("Elevator").GetComponent<Animator>();
        Animator anim_a = Elevator.GetObject("ElevatorAstral").GetComponent<Animator>();

        // Both animators get "sleep" set to true, the reverse of CS_loc6_EleEnter.
        anim_p.SetBool("sleep", true);
        anim_a.SetBool("sleep", true);
        _playing = false;

        yield return new WaitForEndOfFrame();

    }
}
