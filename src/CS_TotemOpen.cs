/*
 * Opens the totem: the idle sprite is hidden and NewTotemOpen plays, then the open space is shown,
 * TotemOpened is set, the astral help is armed and the game saves. CS_TotemDownLoc2 plays the
 * closing clip and switches that same help off.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_TotemOpen : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Totem;
    public CS_TotemDownLoc2 TotemDown;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        Totem.ActivateSprite("TotemIdle", false);

        Totem.Play("NewTotemOpen");

        SoundManager.Instance.PlaySoundWithDelay("89532__cgeffex__slow-whoop-bubble-pop1", 0.5f);

        yield return StartCoroutine(Totem.WaitForAnimationCompleted());

        Totem.Disable(true, true, false);

        Totem.ActivateSprite("NewTotemSpace", true);
        Totem.PlayAdditional("NewSpace");

        SceneEventsManager.Instance.SetState("TotemOpened", true);

        HelpManager.Instance.WaitForHelp("astral");

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
