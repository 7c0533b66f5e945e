/*
 * Last step of the left-arrow chain. It pans the camera, disables the third arrow bubble, walks
 * Pip in from x 14 to x 10, and plays "left3plechi" while Pip is inactive.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_left3 : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Animations;
    	public ClickBubble ArrowLeft3ClickBubble;
    //

	[ContextMenu("Play")]
	private void Test(){		
		// The context menu entry goes through MoveToPlay rather than calling Play directly.
		MoveToPlay();
	}

	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		yield return StartCoroutine(CommonCutsceneBegin());
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(5.2f,-1.3f,-500f),2.4f,1.25f,Ease.InOutQuad));
		ArrowLeft3ClickBubble.Enabled = false;
		Pip.Instance.PlacePip(14f,-2f,Directions.LEFT);
		// The walk's callback removes the "move" mark, so WaitForMark below holds until Pip
		// reaches x 10.
		AddMark("move");
		Pip.Instance.AddCommand(10f,PlayDirection,()=>{
				RemoveMark("move");
		});
		Pip.Instance.ExecuteCommands();
		yield return StartCoroutine(WaitForMark("move"));
		SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_04",0.5f);
			Pip.Instance.isActive=false;
			yield return Animations.Play("left3plechi");
		Pip.Instance.isActive=true;

		Animations.ActivateAnimation("left3plechi",false);



		yield return StartCoroutine(CommonCutsceneEnd());
	}
		


}
