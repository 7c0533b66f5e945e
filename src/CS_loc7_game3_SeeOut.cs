/*
 * Ends the third game in location 7 with the exit animation that matches the See set's current
 * loop, then restores normal play. The game's floor is swapped for the whole-level floor and all
 * game-3 click bubbles are re-enabled. After the common end the camera goes back to free view at
 * zoom 1 with dragging allowed, and the game saves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, игра 3. Выход из осьминожки
/// </summary>
public class CS_loc7_game3_SeeOut : CutsceneBase
{
    #region Public variables
    [Header("Local elements")]
    public MultiObjectAnimation Gam3;
    public MultiObjectAnimation See;
    public MultiObjectAnimation Fly;

    public ClickBubble[] Gam3ClickBubbles;

    public GameObject FloorGame3;
    public GameObject FloorWhole;

    public Transform BorderLeft;
    public Transform BorderRight;
    public Transform BorderTop;

    #endregion

    #region Public functions
    [ContextMenu("Play")]
    override public void Play()
    {
        StartCoroutine(Cutscene());
    }

    #endregion

    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        StartCoroutine(CommonCutsceneBegin(null));
        // The common begin routine is not awaited, so the camera move toward Pip starts at the
        // same time.
        FollowingCamera.Instance.MoveToPip(0, 1, 1.2f, 0.95f, Ease.OutBack, true);
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;
        Pip.Instance.ClearPreCommands();

        Gam3.Disable();

        yield return new WaitForSeconds(0.2f);

        // This is the default exit for any loop name not listed below; for example, an active
        // see1loop5 selects see1_out_5.
        string outAnim = "see2_out_1";
        switch (See.GetActiveAnimation().name)
        {
            case "see1loop2":
                outAnim = "see1_out_2";
                break;
            case "see1loop5":
                outAnim = "see1_out_5";
                break;
            case "see2loop1":
                outAnim = "see2_out_1";
                break;
            case "see2loop4":
                outAnim = "see2_out_4";
                break;
            case "see2loop6":
                outAnim = "see2_out_6";
                break;
        }

        SoundManager.Instance.PlaySound("l07_gam3_1_down");
        yield return See.Play(outAnim);
        See.Disable(true, true, true);

        Pip.Instance.isActive = true;

        FloorGame3.SetActive(false);
        FloorWhole.SetActive(true);

        for (int i = 0; i < Gam3ClickBubbles.Length; i++)
        {
            Gam3ClickBubbles[i].Enabled = true;
        }

        yield return new WaitForSeconds(1);

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();

        // The camera settings are applied one frame after the common end.
        FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;
        FollowingCamera.Instance.Zoom = 1;
        SaveManager.Instance.Save();
    }

}
