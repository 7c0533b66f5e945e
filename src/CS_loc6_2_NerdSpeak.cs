/*
 * Plays the cutscene in which Pip speaks and the nerd reacts to being hit. After the common begin,
 * it enables the roar bubble and disables this one. It runs Pip's speech, plays the nerd's "hit"
 * animation with a "react" overlay, returns the nerd to "idle" and saves at the end.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc6_2_NerdSpeak : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Nerd;

    public ClickBubble NerdSpeakCB;
    public ClickBubble NerdRoarCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        NerdRoarCB.Enabled = true;
        NerdSpeakCB.Enabled = false;
        yield return StartCoroutine(CommonPipSpeak());
        // Display nerd 'react' to pip shot
        Pip.Instance.isActive = false;
        Nerd.ActivateAdditional("react");

        SoundManager.Instance.PlaySound("l08d_sound_01");
        // The callback passed to Play starts the "react" additional animation, which was made
        // visible just before.
        yield return Nerd.Play("hit", null, (x) => Nerd.PlayAdditional("react"));
        Nerd.Play("idle");
        Nerd.ActivateAdditional("react", false);
        Pip.Instance.isActive = true;
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
