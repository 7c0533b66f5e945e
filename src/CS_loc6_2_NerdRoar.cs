/*
 * Plays the cutscene in which Pip roars and the nerd flees. Play starts the coroutine. It swaps
 * which click bubbles are enabled, plays the nerd's "afraid" then "run" animations while a tween
 * carries it off to the left, shows the "key" sprite, sets the "afraid" scene state, and saves
 * after the common cutscene end.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

// Nerd's roar
public class CS_loc6_2_NerdRoar : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Nerd;

    public ClickBubble NerdRoarCB;
    public ClickBubble GetWrenchCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        NerdRoarCB.Enabled = false;
        GetWrenchCB.Enabled = true;
        Pip.Instance.PlayAnimation("Roar", Directions.LEFT);

        SoundManager.Instance.PlaySound("l08d_sound_2_3");

        Nerd.GetAdditional("worm").Stop();
        yield return Nerd.Play("afraid");
        Nerd.Play("run");
        // Moves the running animation's object to local X -12 over 3 seconds at constant speed,
        // then disables the nerd.
        Nerd.CurrentAnimation.transform.DOLocalMoveX(-12f, 3f).SetEase(Ease.Linear).OnComplete(() => Nerd.Disable(true));
        Nerd.ActivateSprite("key", true);
        SceneEventsManager.Instance.SetState("afraid", true);
        // Three seconds matches the run tween's length, so the cutscene ends only after the nerd
        // has left and been disabled.
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
