/*
 * Plays Pip taking the fish from the elevator, then adds the fish to the inventory, sets world
 * event 11 and saves. Pip is hidden in the "getfish" callback and placed back at PipPos
 * afterwards.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_getFish : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public ClickBubble GetFishClickBubble;
		public Vector2 CamPos;
		public Vector2 PipPos;
    //


 	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		yield return StartCoroutine(CommonCutsceneBegin(CamPos.x,CamPos.y,Ease.InOutQuad,1.5f,1f));
		GetFishClickBubble.Enabled = false;

		// The callback hides Pip and the "pipidle" and "fish" overlays, and stops the "fish" sound
		// channel.
		yield return Elevator.PlayAdditional("getfish",null,false,()=>{
			Pip.Instance.isActive=false;
			Elevator.ActivateAdditional("pipidle",false);
			Elevator.ActivateAdditional("fish",false);
			SoundManager.Instance.RemoveChannel("fish");
			SoundManager.Instance.PlaySound("lelevator_s06_sound_02_fish_inventar");
		});
		// Pip is placed facing left and then turned right.
		Pip.Instance.PlacePip(PipPos.x,PipPos.y,Directions.LEFT);
		Pip.Instance.isActive=true;
		Elevator.ActivateAdditional("getfish",false);
		Pip.Instance.TurnPip(Directions.RIGHT);
		InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Fish,true);
		WorldEvents.Instance.GetEvent(11).BoolData=true;
		yield return StartCoroutine(CommonCutsceneEnd());
		// Saving waits one frame after CommonCutsceneEnd.
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}


}
