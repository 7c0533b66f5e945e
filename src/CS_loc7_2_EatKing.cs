/*
 * Plays the scene in which Pip eats the king after the king's trigger fires. A "wait" mark holds
 * the coroutine, and only the eat animation's completion callback clears it. After that the king
 * is hidden, the kill state is set, one spike is added and world event 7 is recorded under the
 * kill tag.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, кат-сцена съедания короля.
/// </summary>
public class CS_loc7_2_EatKing : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation King;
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
        // Started without waiting, so the steps below run alongside the common begin routine.
        StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();

        AddMark("wait");
        // Действие по триггеру
        King.DoOnTrigger(() =>
        {
            King.Play("pip_eat", () =>
            {
                RemoveMark("wait");
            }, null, () =>
            {
                Pip.Instance.isActive = false;
                SoundManager.Instance.PlaySound("l08d_sound_47");
            });
        }, true);

        yield return WaitForAllMarks();

        King.Disable();


        Pip.Instance.isActive = true;
        SceneEventsManager.Instance.SetState("kill", true);

        yield return Pip.Instance.AddSpikes(1);

        // The kill-tag count is read before the new event is added, so the first kill passes 0.
        WorldEvents.Instance.AddEvent(7, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);
        yield return StartCoroutine(CommonCutsceneEnd());
    }

}
