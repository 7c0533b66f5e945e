/*
 * First step of the left-arrow chain. It disables the first arrow bubble and enables the second,
 * which CS_loc3_left2 later disables. It plays Eye1's "left1" animation with two delayed sounds,
 * then places Pip at (-0.31, -2.23) facing right and returns Eye1 to idle.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_left1 : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Eye1;
    	public ClickBubble ArrowLeft1ClickBubble;
		public ClickBubble ArrowLeft2ClickBubble;
    //


	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		yield return StartCoroutine(CommonCutsceneBegin(0f,0f,Ease.InOutQuad,1.1f,1.5f));
		
		ArrowLeft1ClickBubble.Enabled = false;
		ArrowLeft2ClickBubble.Enabled = true;

		SoundManager.Instance.PlaySoundWithDelay("l03_s02_sound_01",0.3f);
		SoundManager.Instance.PlaySoundWithDelay("l03_s02_sound_02",1f);

        Eye1.Play("left1");
		yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
		Pip.Instance.PlacePip(-0.31f,-2.23f,Directions.RIGHT);
		Eye1.ActivateAnimation("left1",false);
		Eye1.Play("idle");


		yield return StartCoroutine(CommonCutsceneEnd());
	}


}
