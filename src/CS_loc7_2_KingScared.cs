/*
 * Plays the scaring of the king, setting the scared state at the start. Each pip_bad animation
 * event either throws the box aside or starts the blacked overlay, and the blacked overlay clears
 * a "wait" mark. Once the mark clears, the rotaway overlay replaces blacked and hides the box. The
 * radio bubbles then offer the next choices, the king controller is told to scare, and the game
 * saves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, кат-сцена пугания короля
/// </summary>
public class CS_loc7_2_KingScared : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation King;
    public MultiObjectAnimation Misc;
    public RadioBubbles Bubbles;
    public SO_loc7_2_KingCtrl KingCtrl;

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
        StartCoroutine(CommonCutsceneBegin());
        SceneEventsManager.Instance.SetState("scared", true);
        SoundManager.Instance.PlaySound("l08d_sound_43");

        AddMark("wait");
        yield return King.Play("pip_bad", null, (x) =>
        {
            // Any event value other than 1 moves and rotates the box; value 1 begins the blacked
            // overlay.
            if (x.eventInt != 1)
            {
                SoundManager.Instance.PlaySound("l08d_sound_45");

                var tr = Misc.GetSprite("box").transform;
                Helpers.MoveToZ(tr, 0);
                tr.DOLocalMove(new Vector3(-2.21f, -29.77f, 3f), 0.5f).SetEase(Ease.InOutBack);
                tr.DOLocalRotate(new Vector3(0, 0, 90), 0.6f, RotateMode.Fast).SetEase(Ease.InOutBack);
            }
            else
            {
                King.PlayAdditional("blacked", () =>
                {
                    RemoveMark("wait");
                }, false);
            }
        });

        King.Play("bad_idle");

        yield return WaitForAllMarks();

        yield return King.PlayAdditional("rotaway", null, false, () =>
        {
            King.ActivateAdditional("blacked", false);
            Misc.ActivateSprite("box", false);
            King.ActivateAdditional("rotaway");
            SoundManager.Instance.PlaySound("l08d_sound_46");
        });

        // With a weapon in the inventory both the kill and eat options appear; without one only
        // the single eat option does.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Weapon))
            Bubbles.EnableRadio(new string[] { "CB_KillAfraid", "CB_Eat" });
        else
            Bubbles.EnableRadio("CB_EatSingle");
        KingCtrl.Scare();
        yield return StartCoroutine(CommonCutsceneEnd());
        // Saving waits one frame after the common end.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

}
