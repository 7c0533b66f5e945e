/*
 * Tints the elevator pink, flickers its door shut, then shows the fly-up button and click area.
 * The one coroutine runs between CommonCutsceneBegin and CommonCutsceneEnd.
 * CS_loc3_elevatorPinkOff reverses the shader switches, sprite tints and click area set here.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
 
public class CS_loc3_elevatorPink : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public MultiObjectAnimation Eye1;
		public tk2dSprite[] ElevatorSprites;
		public AnimationCurve LightAnim;
		public ClickArea FlyupElevatorClickArea;
		public tk2dSprite[] ElevatorSpritesAstral;
	//

 	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}
		

	IEnumerator Cutscene(){			
		yield return StartCoroutine(CommonCutsceneBegin(2.75f,-0.75f,Ease.InOutQuad,2f,1.5f));
		// Switches the "liftastral" and "liftphys" shader groups to indices 1 and 2;
		// CS_loc3_elevatorPinkOff sets both back to 0.
		ShaderSwitcher.Instance.Switch(1,"liftastral");
        ShaderSwitcher.Instance.Switch(2,"liftphys");
        ShaderSwitcher.Instance.SetFloat("_Shift",0f,2);
		ShaderSwitcher.Instance.SetColor("_Color",new Color(1f,0.345f,0.792f,1f),"liftphys");

			// The "open" door is reset to frame 0 and turned black before it is shown, so the
			// flicker below toggles a black door sprite.
			var eDoor = Elevator.GetAdditional("open");
			eDoor.SetFrame(0);
			eDoor.Sprite.color = Color.black;
			eDoor.gameObject.SetActive(true);

				// Physical sprites get a blue tint (0, 0.5, 1) and astral sprites a pink tint (1,
				// 0.5, 1); CS_loc3_elevatorPinkOff resets both arrays to white.
				for(int i=0;i<ElevatorSprites.Length;i++){
					ElevatorSprites[i].color = new Color(0f,0.5f,1f,1f);
				}
				for(int i=0;i<ElevatorSpritesAstral.Length;i++){
					ElevatorSpritesAstral[i].color = new Color(1f,0.5f,1f,1f);
				}

			Eye1.Disable(true,true,true);
			yield return new WaitForSeconds(0.5f);

			// Seven toggles 0.05 s apart leave the door hidden: 0.3 s of blinking, then a 1.5 s
			// pause before the button sound and the "btnstartapp" animation.
			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(1.5f);

			SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");
			Elevator.PlayAdditional("btnstartapp",null,false);
			FlyupElevatorClickArea.gameObject.SetActive(true);

		
		yield return StartCoroutine(CommonCutsceneEnd());
	}


}
