/*
 * Plays leaving the elevator in location 8. The camera is freed, the scene switches from inside to
 * outside, astral mode is turned off if it was on and its settings are reset, and the elevator's
 * colliders are dropped. After a two-second pause the elevator waits on its trigger to go to sleep
 * and its open sprite fades in. The interior lamps, sprites and effects are then turned off, and
 * the elevator flies out, saving one second after that animation completes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc8_EleExit : CutsceneBase
{
    #region Public variables
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public GameObject EleBlock;

    public GameObject ColliderSmall, ColliderBig;

    public Transform BorderRight;

    public GameObject EleBlockOut;

    public GameObject TapZoneBegin, TapZoneRight;

    public tk2dSprite[] InsideSprites;
    public GameObject[] LampsGlow;

    public GameObject EleFx;

    public GameObject[] DeactivateObjects;

    #endregion

    #region Public functions
    [ContextMenu("Play")]
    override public void Play()
    {
        // Ignores repeated calls while the coroutine is running.
        if (playing == true)
            return;
        StartCoroutine(Cutscene());
    }

    #endregion
    /// <summary>
    /// Set at the start of the coroutine and cleared at its last step, which is reached before the
    /// out animation finishes.
    /// </summary>
    private bool playing;
    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        playing = true;
        TapZoneRight.SetActive(false);
        FollowingCamera.Instance.Zoom = 1f;
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;

        FollowingCamera.Instance.PursuitObject = null;

        EleBlock.SetActive(true);
        EleBlockOut.SetActive(false);
        Helpers.MoveToX(BorderRight, 0);
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.LevelZoomRange = new Vector2(1f, 2f);
        SceneEventsManager.Instance.SetState("inside", false);
        SceneEventsManager.Instance.SetState("outside", true);

        if (AstralController.Instance.EnableAstral)
        {
            AbilityManager.Instance.UseAstral();
        }

        AstralController.Instance.ResetSettings();
        AstralController.Instance.SetSettings(1.5f,1f,0.2f,true,false,true);

        ColliderSmall.SetActive(false);
        ColliderBig.SetActive(false);

        yield return new WaitForSeconds(2);

        FollowingCamera.Instance.MoveTo(-35.4f, -28f, 1.5f,2, Ease.OutBack, false);

        // The mark is removed only in the tosleep completion callback, so the fade below waits for
        // both the trigger and the whole animation.
        AddMark("sleep");
        Elevator.DoOnTrigger(() =>
        {
            Elevator.Play("tosleep", () => {
                RemoveMark("sleep");
            });
        }, true);

        yield return WaitForAllMarks();

        // The open sprite is made fully transparent first, so the fade to 1 starts from zero
        // alpha.
        yield return Elevator.ActivateSprite("open").SetColor(new Color(0, 0, 0, 0)).DoFade(1, 1.5f).WaitForCompletion();

        Helpers.SetActiveObjects(DeactivateObjects, false);
        EleFx.SetActive(false);
        Helpers.SetActiveObjects(LampsGlow, false);
        Eye1.Disable(true, true, true);
        for (int i = 0; i < InsideSprites.Length; i++)
        {
            InsideSprites[i].gameObject.SetActive(false);
        }
        Elevator.ActivateSprite("open", false);
        SoundManager.Instance.PlaySound("l08d_sound_51");
        Elevator.Play("out", () =>
        {
            Elevator.Disable(true, true, true);
            Delay.Instance.InvokeWithDelay(() => {
                SaveManager.Instance.Save();
            }, 1);
        });
        TapZoneBegin.SetActive(true);
        playing = false;
    }

}
