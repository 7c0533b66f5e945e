/*
 * Plays the button press and lamp break that end in the elevator flash, then hides the flash and
 * every Sectors object and saves. Pip is inactive for the length of the flash, which is tracked
 * with the "flash" mark.
 */
using UnityEngine;
using System.Collections;

public class CS_loc3_flash : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public MultiObjectAnimation LampsPhiz;
		public MultiObjectAnimation LampsAstral;
		public MultiObjectAnimation Sectors;
		public Vector2 CamPos;
    //


	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		Pip.Instance.IdeaBubble.Enabled=false;
		yield return CommonCutsceneBegin();
		
			// Hides the start button that CS_loc3_elevatorPink shows, then waits for its
			// disappearing animation.
			Elevator.ActivateAdditional("btnstartapp",false);
				SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");
			yield return Elevator.PlayAdditional("btnstartdis",null,true);
			
			yield return new WaitForSeconds(0.25f);
			
				// The sprite swap at 0.25 s comes before the break sound at 0.5 s. The "fun1" lamp
				// is replaced by its "fun1_b" sprite on both layers, and the physical glow goes
				// out.
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s04_sound_02_lamp_break",0.5f);
				Delay.Instance.InvokeWithDelay(()=>{
					LampsPhiz.ActivateSprite("fun1",false);
					LampsPhiz.ActivateSprite("fun1_b",true);
					LampsPhiz.ActivateSprite("glow_fun1",false);
					LampsAstral.ActivateSprite("fun1",false);
					LampsAstral.ActivateSprite("fun1_b",true);
				},0.25f);
				yield return Elevator.PlayAdditional("explo1",null,true);

			Pip.Instance.isActive = false;
			AddMark("flash");
				SoundManager.Instance.PlaySound("lelevator_s04_sound_01_lighting");
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s04_sound_03_screamings",0.3f);
			// RemoveMark runs in the flash's completion callback, so WaitForMark holds the
			// coroutine until the animation ends.
			Elevator.PlayAdditional("flash",()=>{
				RemoveMark("flash");
			},false);	
			yield return StartCoroutine(WaitForMark("flash"));
			Pip.Instance.isActive = true;
			yield return new WaitForSeconds(0.1f);

				Elevator.ActivateAdditional("flash",false);
				Helpers.SetActiveObjects(Sectors.Objects,false);

		yield return StartCoroutine(CommonCutsceneEnd());
		// Save(0, true) is called only after CommonCutsceneEnd has returned.
		SaveManager.Instance.Save(0, true);
	}


}
