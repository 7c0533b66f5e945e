/*
 * Runs the same sequence as the first rope fall, for platform 2. It enables the use bubble, plays
 * RopeFall with the stone sound, and after the clip swaps the animation for the RopeIdle and Plug
 * sprites, with no save afterwards.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_RopeFall2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform2;
    public ClickBubble UseRope2ClickBubble;
	
	[ContextMenu("Play")]

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
	
	IEnumerator Cutscene()
	{
        UseRope2ClickBubble.Enabled = true;

        Platform2.Play("RopeFall");
        SoundManager.Instance.PlaySound("stone3");
        yield return StartCoroutine(Platform2.WaitForAnimationCompleted());

	    Platform2.Disable(true,false,false);
        Platform2.ActivateSprite("RopeIdle", true);
        Platform2.ActivateSprite("Plug", true);
	}
}
