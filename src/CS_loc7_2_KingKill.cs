/*
 * Plays the shooting of the king. The firein and fire overlays chain through completion callbacks
 * while pip_shot1 runs, and its events tween the box aside. The king is then replaced by a static
 * sprite from the misc set. After a one-second pause the kill state, one spike and world event 7
 * are recorded, and the game is saved.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, кат-сцена убийства короля
/// </summary>
public class CS_loc7_2_KingKill : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation King;
    public MultiObjectAnimation Misc;
    public RadioBubbles Bubbles;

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
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();

        Pip.Instance.isActive = false;
        SoundManager.Instance.PlaySound("l08d_sound_44");
        SoundManager.Instance.PlaySound("pip_in_out_supergun");
        King.PlayAdditional("firein", () =>
        {
            // Pip becomes active again only when the fire overlay, which starts after firein,
            // finishes.
            King.PlayAdditional("fire", () =>
            {
                Pip.Instance.isActive = true;
            }, true);
        }, true);

        yield return King.Play("pip_shot1", null, (x) =>
        {
            var tr = Misc.GetSprite("box").transform;
            // Z is set first and the tween keeps the same 2.1 depth, so only x, y and rotation
            // animate.
            Helpers.MoveToZ(tr, 2.1f);
            tr.DOLocalMove(new Vector3(-2.2208f, -29.7993f, 2.1f), 0.3f);
            tr.DOLocalRotate(new Vector3(0, 0, 90), 0.3f, RotateMode.Fast);
        });

        King.Disable();
        Misc.ActivateSprite("king");
        yield return new WaitForSeconds(1);
        SceneEventsManager.Instance.SetState("kill", true);

        yield return Pip.Instance.AddSpikes(1);

        WorldEvents.Instance.AddEvent(7, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }

}
