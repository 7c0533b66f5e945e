/*
 * Shows the help bubble. After the common begin and Pip's speech, it plays the bubble animation,
 * disables the bubble that started it, and sets HelpManager waiting for the "spin" help.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc3_HelpBubble : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Animations;
    public ClickBubble ShowHelpCB;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        yield return StartCoroutine(CommonPipSpeak());

        yield return Animations.PlayAdditional("help_bubble");

        ShowHelpCB.Disable();

        HelpManager.Instance.WaitForHelp("spin");

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
