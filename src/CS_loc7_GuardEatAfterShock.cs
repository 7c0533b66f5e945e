/*
 * Lets the guard eat Pip after the shock. The eat bubble and guard bubbles are disabled, and the
 * eat animation plays with Pip inactive before the guard is disabled. One spike is added and kill
 * event 9 is recorded before guardeat is set and the game saved. Unlike the confuse path, Pip is
 * not repositioned.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GuardEatAfterShock : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Guard;
    public ClickBubble EatClickBubble;
    public RadioBubbles GuardClickBubbles;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(3, 1));

        EatClickBubble.Enabled = false;
        GuardClickBubbles.DisableAll();

        yield return Guard.Play("eat", null, null, () =>
        {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l07_guard8", 1f);
        });
        Guard.Disable();

        Pip.Instance.isActive = true;
        yield return Pip.Instance.AddSpikes(1);

        WorldEvents.Instance.AddEvent(9, "kill", true,
            WorldEvents.Instance.GetEventsByTag("kill").Length);

        SceneEventsManager.Instance.SetState("guardeat", true);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
