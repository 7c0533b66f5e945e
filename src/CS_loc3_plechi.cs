/*
 * Plays the "plechi" animation in Pip's place wherever Pip stands, with the cutscene centred on
 * Pip's position one unit higher.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;


public class CS_loc3_plechi : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Animations;
    //

	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		yield return StartCoroutine(CommonCutsceneBegin(Pip.Instance.transform.position.x,Pip.Instance.transform.position.y+1f,Ease.InOutQuad,2f,1f));
		// When Pip is running a command, MoveToPoint is given Pip's own local x, followed by a
		// fixed 1 s wait.
		if(Pip.Instance.CurrentCommand != null){
			Pip.Instance.MoveToPoint(Pip.Instance.transform.localPosition.x);
			yield return new WaitForSeconds(1f);
		}
		Pip.Instance.isActive=false;
		SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_04",0.5f);
		Animations.Play("plechi");
			// The animation takes Pip's position 0.2 lower, Pip's rotation and Pip's sprite's
			// horizontal flip so it lines up with Pip. Pip stays inactive until the animation
			// completes.
			Animations.CurrentAnimation.transform.position = new Vector3(Pip.Instance.transform.position.x,Pip.Instance.transform.position.y -0.2f,Pip.Instance.transform.position.z);
			Animations.CurrentAnimation.transform.rotation = Pip.Instance.transform.rotation;
			Animations.CurrentAnimation.Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
		yield return StartCoroutine(Animations.WaitForAnimationCompleted());
		Pip.Instance.isActive=true;
		Animations.ActivateAnimation("plechi",false);



		yield return StartCoroutine(CommonCutsceneEnd());
	}


}
