/*
 * Closes the elevator, launches it upward and loads the "location_mouth" scene. Global progress is
 * saved first. The door then fades in, the interior is switched off, and the "flystart" animation
 * schedules the launch sounds and a camera move from its callback. After "flystart" completes, the
 * elevator transform is tweened upward, and a fade started 5 s later loads the next scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
public class CS_loc3_flyupElevator : CutsceneBase {

	[Header("Local elements")]
	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Main;
	public ClickArea FlyupElevatorClickArea;
	public Transform ElevatorHolder;
	public tk2dSprite[] InsideSprites;
	public GameObject[] LampsGlow;
	public GameObject EleFx;
	public GameObject[] DisableObjects;
	//

 	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}
	
	IEnumerator Cutscene(){		
		SaveManager.Instance.SaveGlobal();
			Elevator.ActivateAdditional("btnstartapp",false);
				SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");
			Elevator.PlayAdditional("btnstartdis",null,true);

		Pip.Instance.IdeaBubble.Enabled=false;
		yield return StartCoroutine(CommonCutsceneBegin(2.75f,-0.75f,Ease.InOutQuad,1.5f,1f));

		FlyupElevatorClickArea.gameObject.SetActive(false);

		var eDoor = Elevator.GetAdditional("open");
		eDoor.SetFrame(0);
		// The door starts as fully transparent black and is faded in. The coroutine waits for that
		// tween before it hides anything behind the door.
		eDoor.Sprite.color = new Color(0f,0f,0f,0f);
		eDoor.gameObject.SetActive(true);
		yield return Helpers.DoFade(eDoor.Sprite,1f,2f).WaitForCompletion();

		Helpers.SetActiveObjects(DisableObjects, false);
        // The "fish" channel stops here; the "breath" loop started by CS_loc3_openElevator is
        // removed in the flystart callback below.
        SoundManager.Instance.RemoveChannel("fish");
		Pip.Instance.isActive = false;
		
		Helpers.SetActiveObjects(LampsGlow, false);
			Helpers.SetActiveSprites(InsideSprites, false);
			EleFx.SetActive(false);
		// Reverses the sprite swap made in CS_loc3_openElevator so "MainBlack" shows again; EleFx,
		// which that cutscene enabled, is switched off just above.
		Main.ActivateSprite("MainBlack",true);
		Main.ActivateSprite("MainBlackE",false);

		Elevator.ActivateAdditional("open",false);
		// The sounds in this callback fall at 0.5, 1.3, 1.7, 2.0, 2.1 (a loop on the new "vint"
		// channel), 2.3 and 3.5 s after it fires.
		Elevator.Play("flystart",null,null,()=>{

				SoundManager.Instance.RemoveChannel("breath");
				SoundManager.Instance.PlaySound("lelevator_s03_sound_03_vinty-chassis");
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_09_sirena_start",1.3f);
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_04_korni",2.3f);
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",0.5f);
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",2f);
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_07_eyeblink",3.5f);
				SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_05_propeller_start",1.7f);
				Delay.Instance.InvokeWithDelay(()=>{
					SoundManager.Instance.AddChannel("vint", SoundManager.MixerGroups.Sfx);
					SoundManager.Instance.PlaySoundLoop("vint","lelevator_s03_sound_06_propeller_loop",-1f);
				},2.1f);
			FollowingCamera.Instance.MoveTo(0f,3f,1.5f,6f,Ease.InOutQuad);
			
		});
		yield return StartCoroutine(Elevator.WaitForAnimationCompleted());
		// The "flyidle" callback hides "flystart".
		Elevator.PlayAdditional("flyidle",null,false,()=>{
			Elevator.ActivateAnimation("flystart",false);
		});
		Transform lift = Elevator.transform;
		// A linear rise to local y 17.1 over 7.633 s. The fade starts 5 s in, so the scene load
		// can begin before the tween finishes.
		lift.DOLocalMove(new Vector3(0f,17.1f,0f),7.633f).SetEase(Ease.Linear);
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_FLY_FROM_LOCATION3);
		yield return new WaitForSeconds(5f);
			UIManagerNew.Instance.MakeFade(true,0.5f,()=>{
						Globals.Instance.LoadScene("location_mouth");
				});
		yield return new WaitForSeconds(5f);
		yield return StartCoroutine(CommonCutsceneEnd());
	}


}
