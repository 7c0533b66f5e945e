/*
 * Finishes the fourth game in location 7 by hiding the pull area that the tap2 scene showed. The
 * loops on the game4 and game4_2 channels, started by the tap scenes, are stopped, and the release
 * animation's events switch the props. Afterwards Pip is placed at a fixed point facing right, a
 * pearl goes into the inventory and the gam4 state is set before saving.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, игра 4. Выпускание грибка
/// </summary>
public class CS_loc7_game4_release : CutsceneBase
{
    #region Public variables
    [Header("Local elements")]
    public MultiObjectAnimation Gam4;
    public MultiObjectAnimation Spider;
    public DragArea PullArea;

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
        StartCoroutine(CommonCutsceneBegin(22.5f, -24.5f, Ease.OutBack, 0.9f, 1.5f, null, true));
        // Turns off the mash hint that the tap2 scene waits for.
        HelpManager.Instance.DisableHelp("mash");

        PullArea.gameObject.SetActive(false);

        SoundManager.Instance.StopChannel("game4");
        SoundManager.Instance.StopChannel("game4_2");
        SoundManager.Instance.PlaySound("l07_gam4.6");

        yield return Gam4.Play("release", null, (x) =>
        {
            // Events 0 to 3 show the inside, hide the mushroom, remove the spider and show the
            // mushroom again; other values do nothing.
            switch (x.eventInt)
            {
                case 0:
                    Gam4.ActivateSprite("inside");
                    break;
                case 1:
                    Gam4.ActivateSprite("mashroom", false);
                    break;
                case 2:
                    Spider.Disable(true, true, true);
                    break;
                case 3:
                    Gam4.ActivateSprite("mashroom", true);
                    break;
            }
        });

        Gam4.ActivateAnimation("release", false);
        Pip.Instance.PlacePip(19.444f, -29.368f, Directions.RIGHT);
        Pip.Instance.isActive = true;
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Pearl);
        SceneEventsManager.Instance.SetState("gam4", true);

        FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }
}
