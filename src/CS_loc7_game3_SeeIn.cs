/*
 * Starts the look into the game-3 object. The cutscene begin is launched without waiting, and the
 * camera pans to (41.5, -24) at zoom 0.8. If Pip is inactive, the linked SeeOut cutscene is
 * played, and its completion calls MoveToPlay. Otherwise Pip walks to his play position, the
 * camera is locked, and the see-in, loop and eye animations play. The fly may move to a new idle
 * spot, the floors are swapped, and the cutscene ends with the camera kept locked.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_game3_SeeIn : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Gam3;
    public MultiObjectAnimation See;
    public MultiObjectAnimation Fly;
    public GameObject FloorGame3;
    public GameObject FloorWhole;
    public CS_loc7_game3_SeeOut SeeOut;

    /// <summary>
    /// Animation names set in the Inspector. IfIdle is compared with the name of the fly's active
    /// animation.
    /// </summary>
    public string SeeInAnim;
    public string SeeInLoopAnim;
    public string IfIdle;
    public string ToIdle;
    public string EyesAnim;

    public Vector2 StartIdlePos;
    public Vector2 NextIdlePos;
    public float NextIdleAngle;

    public ClickBubble VantusClickBubble;

    public Transform BorderLeft;
    public Transform BorderRight;
    public Transform BorderTop;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // Not yielded, so disabling the bubble, the camera pan and the branch below start in the
        // same frame.
        StartCoroutine(CommonCutsceneBegin((string)null));
        VantusClickBubble.Enabled = false;
        // Kept so the pan can be killed before CommonCutsceneEnd.
        Tweener camTween = FollowingCamera.Instance.MoveTo(41.5f,-24f, 0.8f, 3f, Ease.InOutQuad, false);

        // In this branch the coroutine does nothing after starting SeeOut; what follows relies on
        // the OnComplete callback.
        if (!Pip.Instance.isActive)
        {
            Pip.Instance.ClearPreCommands();
            SeeOut.OnComplete = delegate
            {
                MoveToPlay();
            };
            Debug.Log("Play see out");
            SeeOut.Play();
        }
        else
        {
            yield return MovePip(PlayPosition, PlayDirection);

            // Dragging and free view stay disabled for the whole sequence.
            FollowingCamera.Instance.DragDropEnabled = false;
            FollowingCamera.Instance.MaxFreeViewSpeed = 0;
            FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
            Pip.Instance.ClearPreCommands();

            Transform flyT = Fly.GetMainAnimator("flygo").transform;

            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l07_gam3_1_up");
            Gam3.ActivateAdditional("face", false);
            // "faceuse" plays, and its callback restarts the "face" additional. The see-in
            // animation is awaited before the loop and the eyes start.
            Gam3.PlayAdditional("faceuse", delegate
            {
                Gam3.PlayAdditional("face", null, false);
            });
            yield return See.Play(SeeInAnim);
            See.Play(SeeInLoopAnim);
            Gam3.Play(EyesAnim);
            yield return new WaitForSeconds(1);
            // The fly moves only if it is in IfIdle. It starts at StartIdlePos with z = 2 and,
            // over 2 s, slides to NextIdlePos at z = 0 while turning to NextIdleAngle. ToIdle
            // waits for the rotation to complete.
            if (Fly.GetActiveAnimation().name == IfIdle)
            {
                SoundManager.Instance.PlaySound("l07_gam3.1__fly");
                Fly.Play("flygo");
                flyT.localPosition = new Vector3(StartIdlePos.x, StartIdlePos.y, 2f);
                flyT.DOLocalMove(new Vector3(NextIdlePos.x, NextIdlePos.y, 0f), 2f);
                yield return flyT.DOLocalRotate(new Vector3(0, 0, NextIdleAngle), 2f).WaitForCompletion();
                Fly.Play(ToIdle);
            }

            // The game-3 floor replaces the whole floor.
            FloorGame3.SetActive(true);
            FloorWhole.SetActive(false);
            yield return new WaitForSeconds(1);
            camTween.Kill();
            yield return StartCoroutine(CommonCutsceneEnd());
            // Reapplied after CommonCutsceneEnd, so the camera stays at zoom 0.8 in cutscene mode
            // with dragging and free view off.
            FollowingCamera.Instance.Zoom = 0.8f;
            FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
            FollowingCamera.Instance.DragDropEnabled = false;
            FollowingCamera.Instance.MaxFreeViewSpeed = 0;
        }
    }
}
