/*
 * Handles the first tap on the spider in the fourth game. The first click bubble is turned off and
 * the second tap area is shown. The tap1 animation plays into its looping state with a sound loop
 * on the game4 channel, and the camera is fixed in place. No common cutscene end runs; instead the
 * game mode is set to an action scene and the abilities are hidden.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, игра 4. Тыкнуть на паука. Первый тык
/// </summary>
public class CS_loc7_game4_tap1 : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation Gam4;
    public ClickBubble Tap1CB;
    public ClickArea Tap2ClickArea;
    #endregion

    #region Public functions
    override public void Play()
    {
        StartCoroutine(Cutscene());
    }
    #endregion

    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(25.5f, -25, Ease.OutBack, 1, 1.5f, null, true));
        Tap1CB.Enabled = false;
        Tap2ClickArea.gameObject.SetActive(true);

        yield return Gam4.Play("tap1", null, null, () =>
        {
            Pip.Instance.isActive = false;
            Gam4.ActivateSprite("active", false);
            SoundManager.Instance.PlaySound("l07_gam4.1");
        });

        Gam4.Play("tap1loop");
        SoundManager.Instance.PlaySoundLoop("game4", "l07_gam4.2");

        FollowingCamera.Instance.MoveTo(27, -25.6f, 1f, 1, Ease.OutBack, false);
        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0;

        AbilityManager.Instance.HideAbilities();
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;
    }
}
