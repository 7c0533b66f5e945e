/*
 * Second step of the left-arrow chain. It swaps the second arrow bubble for the third and plays
 * "left2" with sounds at 0.2, 2 and 12.3 s. Pip is then placed at (-8.26, -2.25) facing left and
 * kept inactive through "left2plechi".
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_left2 : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Animations;
    	public ClickBubble ArrowLeft2ClickBubble;
		public ClickBubble ArrowLeft3ClickBubble;
    //


	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		yield return StartCoroutine(CommonCutsceneBegin(-5f,-1f,Ease.InOutQuad,2f,1.5f));
		
		ArrowLeft2ClickBubble.Enabled = false;
		ArrowLeft3ClickBubble.Enabled = true;


		Animations.Play("left2",null,null,null);
		SoundManager.Instance.PlaySoundWithDelay("l03_s03_sound_01",0.2f);
		SoundManager.Instance.PlaySoundWithDelay("l03_s03_sound_02",2f);
		SoundManager.Instance.PlaySoundWithDelay("l03_s03_sound_03",12.3f);
        yield return StartCoroutine(Animations.WaitForAnimationCompleted());
		Pip.Instance.isActive=false;
		Pip.Instance.PlacePip(-8.26f,-2.25f,Directions.LEFT);
		Animations.Play("left2plechi");
		SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_04",0.5f);
		yield return StartCoroutine(Animations.WaitForAnimationCompleted());
		Pip.Instance.isActive=true;
		// After Pip is reactivated, a 0.1 s pause runs before "left2plechi" is hidden.
		yield return new WaitForSeconds(0.1f);
		Animations.ActivateAnimation("left2plechi",false);



		yield return StartCoroutine(CommonCutsceneEnd());
	}


}
