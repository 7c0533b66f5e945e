/*
 * Plays platform 3's rope fall after enabling its use bubble, and waits for the clip to finish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_RopeFall3 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform3;
    public ClickBubble UseRope3ClickBubble;
    public ClickBubble LeaveEyeClickBubble;
    public CS_LeaveEye LeaveEye;
	
	[ContextMenu("Play")]

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
	
	IEnumerator Cutscene()
	{
        UseRope3ClickBubble.Enabled = true;

        Platform3.Play("RopeFall");
        SoundManager.Instance.PlaySound("stone3");
        yield return StartCoroutine(Platform3.WaitForAnimationCompleted());

	    // After the clip, the animated platform is disabled and the static RopeIdle and Plug
	    // sprites are turned on, so the fallen rope stays visible.
	    Platform3.Disable(true,false,false);
        Platform3.ActivateSprite("RopeIdle", true);
        Platform3.ActivateSprite("Plug", true);
	}
}
