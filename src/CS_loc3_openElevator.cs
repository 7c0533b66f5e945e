/*
 * Opens the elevator. The open click area is swapped for the enter one, Main's black and astral
 * sprites are replaced by their "e" variants, the door animation runs, and Eye1 looks up before
 * idling. CommonCutsceneBegin runs without being awaited. The cutscene ends by enabling the help
 * bubble and saving one frame after CommonCutsceneEnd.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_openElevator : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public MultiObjectAnimation Eye1;
		public MultiObjectAnimation Main;
		public GameObject PhysHolder;
		public GameObject AstralHolder;
		public ClickArea OpenElevatorClickArea;
		public ClickArea EnterElevatorClickArea;
		public GameObject EleFx;
    	public ClickBubble HelpBubbleCB;
    //



	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		StartCoroutine(CommonCutsceneBegin(2.75f,0.5f,Ease.InOutQuad,1.5f,1.5f));

		OpenElevatorClickArea.gameObject.SetActive(false);
		EnterElevatorClickArea.gameObject.SetActive(true);
			Main.ActivateSprite("MainBlack",false);
			Main.ActivateSprite("MainBlackE",true);
			Main.ActivateSprite("MainAstralPart1",false);
			Main.ActivateSprite("MainAstralPart1e",true);
		// The callback shows the elevator effects and the physical holder and starts the sounds.
		// The "breath" loop begins 3.5 s later on its own channel, which CS_loc3_flyupElevator
		// removes.
		yield return Elevator.PlayAdditional("open",null,true,()=>{
			EleFx.SetActive(true);
			PhysHolder.SetActive(true);
			Elevator.ActivateSprite("black",false);
			SoundManager.Instance.PlaySound("lelevator_sound_01_wall");
			SoundManager.Instance.PlaySoundWithDelay("lelevator_sound_03_eyeblink_big",0.5f);
			SoundManager.Instance.PlaySoundWithDelay("lelevator_sound_04_eyeblink_small",1.5f);
				Delay.Instance.InvokeWithDelay(()=>{
					SoundManager.Instance.AddChannel("breath", SoundManager.MixerGroups.Sfx);
					SoundManager.Instance.PlaySoundLoop("breath","lelevator_sound_02_elv_breathing",-1f);
				},3.5f);
			
		});
		AstralHolder.SetActive(true);
		Eye1.Play("up");
		yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
		Eye1.Play("idle");

		HelpBubbleCB.Enable();

		yield return StartCoroutine(CommonCutsceneEnd());
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}


}
