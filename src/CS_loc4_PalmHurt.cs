/*
 * Enables JumpClickBubble, disables the fail bubble and RoarBubblemanCB, then plays "hurt" and
 * returns the palm to "hurtidle", without CommonCutsceneBegin or CommonCutsceneEnd.
 */
using System.Collections;
using UnityEngine;

public class CS_loc4_PalmHurt : CutsceneBase {
	[Header("Local elements")]
	public MultiObjectAnimation Palm;
	public ClickBubble JumpFailClickBubble;
	public ClickBubble JumpClickBubble;
    public ClickBubble RoarBubblemanCB;

	[ContextMenu ("Play")]
	public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
        JumpFailClickBubble.Enabled = false;
        JumpClickBubble.Enabled = true;
        RoarBubblemanCB.Disable();

        yield return Palm.Play("hurt");
		Palm.Play ("hurtidle");
	}
}
