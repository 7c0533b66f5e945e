/*
 * Handles the second tap in the fourth game by swapping the tap area for the pull area. Tap2 plays
 * into its loop with sound loops on the game4 and game4_2 channels, and the game controller is
 * readied for the release. Like the first tap, it ends in action-scene mode with the abilities
 * hidden. The mash hint is queued here, and the release scene later turns it off.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, игра 4. Тыкнуть на паука. Второй тык
/// </summary>
public class CS_loc7_game4_tap2 : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation Gam4;
    public ClickArea Tap2ClickArea;
    public DragArea PullArea;

    public GameCtrl4 GameCtrl;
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
        PullArea.gameObject.SetActive(true);
        Tap2ClickArea.gameObject.SetActive(false);

        SoundManager.Instance.PlaySound("l07_gam4.3");

        yield return Gam4.Play("tap2");
        Gam4.Play("tap2loop");
        SoundManager.Instance.PlaySoundLoop("game4", "l07_gam4.4");
        SoundManager.Instance.PlaySoundLoop("game4_2", "l07_gam4.4-1");
        GameCtrl.PrepareRelease();

        AbilityManager.Instance.HideAbilities();
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;

        HelpManager.Instance.WaitForHelp("mash");
    }
}
