/*
 * Rope fall for platform 4. It enables the quest and jump bubbles rather than the use bubble,
 * plays RopeFall, swaps in the static sprites and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_RopeFall4 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Platform4;
    public ClickBubble UseRope4ClickBubble;
    public ClickBubble QuestRope4ClickBubble;
    public ClickBubble JumpRope4ClickBubble;
	
	[ContextMenu("Play")]

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
	
	IEnumerator Cutscene()
	{
        QuestRope4ClickBubble.Enabled = true;
        JumpRope4ClickBubble.Enabled = true;

        Platform4.Play("RopeFall");
        SoundManager.Instance.PlaySound("stone3");
        yield return StartCoroutine(Platform4.WaitForAnimationCompleted());

	    Platform4.Disable(true,false,false);
        Platform4.ActivateSprite("RopeIdle", true);
        Platform4.ActivateSprite("Plug", true);

        // Waiting until the end of the frame places the save after this frame's state changes,
        // including the sprite swap above.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
	}
}
