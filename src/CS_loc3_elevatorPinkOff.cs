/*
 * Undoes the pink elevator state: both shader groups return to index 0, all elevator sprites go
 * back to white, the black door flickers shut and the fly-up click area is hidden. It does not
 * call CommonCutsceneBegin or CommonCutsceneEnd, and it signals completion by invoking OnComplete
 * directly.
 */
using UnityEngine;
using System.Collections;

public class CS_loc3_elevatorPinkOff : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public MultiObjectAnimation Eye1;
		public SpriteRenderer Lamp;
		public tk2dSprite[] ElevatorSprites;
		public ClickArea FlyupElevatorClickArea;
		public tk2dSprite[] ElevatorSpritesAstral;
	//

 	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}
		

	IEnumerator Cutscene(){		
		
		ShaderSwitcher.Instance.Switch(0,"liftastral");
        ShaderSwitcher.Instance.Switch(0,"liftphys");
		
			var eDoor = Elevator.GetAdditional("open");
			eDoor.SetFrame(0);
			eDoor.Sprite.color = Color.black;
			eDoor.gameObject.SetActive(true);

				for(int i=0;i<ElevatorSprites.Length;i++){
					ElevatorSprites[i].color = Color.white;
				}
				for(int i=0;i<ElevatorSpritesAstral.Length;i++){
					ElevatorSpritesAstral[i].color = Color.white;
				}

			// After 0.5 s the door toggles five times, 0.05 s apart, and ends hidden; this is a
			// shorter run than the pink cutscene's seven toggles.
			yield return new WaitForSeconds(0.5f);

			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
			eDoor.gameObject.SetActive(false);

			FlyupElevatorClickArea.gameObject.SetActive(false);

		Helpers.InvokeIfNotNull(OnComplete);
	}


}
