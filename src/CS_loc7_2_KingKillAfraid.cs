/*
 * Plays the shooting of the frightened king in the same way as the plain kill scene, but with
 * pip_shot2 and the king2 sprite. A "wait" mark is cleared only after the chained fire overlay
 * ends. Until then the kill state, the spike and world event 7 are not recorded, so both the shot
 * animation and the overlay chain must finish first.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, кат-сцена убийства жадного короля
/// </summary>
public class CS_loc7_2_KingKillAfraid : CutsceneBase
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
        AddMark("wait");
        SoundManager.Instance.PlaySound("l08d_sound_48");
        SoundManager.Instance.PlaySound("pip_in_out_supergun");
        King.PlayAdditional("firein", () =>
        {
            King.PlayAdditional("fire", () =>
            {
                Pip.Instance.isActive = true;
                RemoveMark("wait");
            }, true);
        }, true);

        yield return King.Play("pip_shot2");
        
        King.Disable();
        Misc.ActivateSprite("king2");


        // By this point pip_shot2 is done; this waits for the firein-then-fire chain, which may
        // still be running.
        yield return WaitForAllMarks();

        SceneEventsManager.Instance.SetState("kill", true);

        yield return Pip.Instance.AddSpikes(1);

        WorldEvents.Instance.AddEvent(7, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }

}
