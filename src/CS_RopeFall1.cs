/*
 * Plays the first platform's rope-fall animation, then leaves the platform showing its static rope
 * and plug sprites and saves the game.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_RopeFall1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform1;
    public ClickBubble UseRope1ClickBubble;
	
	[ContextMenu("Play")]

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
	
	IEnumerator Cutscene()
	{
        UseRope1ClickBubble.Enabled = true;

        Platform1.Play("RopeFall");
        SoundManager.Instance.PlaySound("stone3");
        yield return StartCoroutine(Platform1.WaitForAnimationCompleted());

	    // Once the clip ends, the animation is disabled and the RopeIdle and Plug sprites are
	    // shown in its place, holding the final pose.
	    Platform1.Disable(true,false,false);
        Platform1.ActivateSprite("RopeIdle", true);
        Platform1.ActivateSprite("Plug", true);

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
	}
}
