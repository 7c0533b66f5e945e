/*
 * Moves Pip into the elevator and switches the scene to its inside mode. The camera is locked, the
 * "inside" and "outside" states and object sets are flipped, and the elevator animation is
 * toggled. CommonCutsceneBegin is started without being awaited, so its work overlaps the setup
 * that follows. CS_loc3_exitElevator reverses the camera, state, collider and disk changes made
 * here.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc3_enterElevator : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public ClickArea EnterElevatorClickArea;
		public ClickArea FlyupElevatorClickArea;
		public GameObject ColliderSmall;
		public GameObject ColliderBig;
		public Transform BlackMain;
		public Transform AstralMain;
		public ElevatorDisks DisksController;
		public GameObject[] ActivateObjects;
		public GameObject[] DisableObjects;
    //


	[ContextMenu("Play")]
	public override void Play(){		
		StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		StartCoroutine(CommonCutsceneBegin(2.75f,-0.15f,Ease.InOutQuad,1.5f,1.5f));

		// Zero free-view speed, no drag, and the camera pursuing its own object keep the view
		// fixed while Pip is inside; exit restores speed 10, drag and a null pursuit target.
		FollowingCamera.Instance.MaxFreeViewSpeed = 0f;
		FollowingCamera.Instance.DragDropEnabled = false;
		FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

		SceneEventsManager.Instance.SetState("inside",true);
		SceneEventsManager.Instance.SetState("outside",false);

		Helpers.SetActiveObjects(ActivateObjects, true);
			Helpers.SetActiveObjects(DisableObjects, false);

			ColliderSmall.SetActive(true);
			ColliderBig.SetActive(true);

		// Pre-commands are cleared so only this walk to PlayPosition runs. Its callback removes
		// the "move" mark, which WaitForAllMarks below waits on.
		Pip.Instance.ClearPreCommands();
		AddMark("move");
		Pip.Instance.AddCommand(PlayPosition, PlayDirection, ()=>{
			RemoveMark("move");
		});
		Pip.Instance.ExecuteCommands();
		
		EnterElevatorClickArea.gameObject.SetActive(false);
			
		var pos = Pip.Instance.transform.localPosition;
		// Forces Pip's local z to 0 and keeps x and y.
		Pip.Instance.transform.localPosition = new Vector3(pos.x,pos.y,0);

		yield return StartCoroutine(WaitForAllMarks());

		// An elevator playing "active" is sent to sleep once its animation trigger fires; any
		// other state is woken and left playing "active".
		if(Elevator.CurrentAnimation.name.Equals("active")){
			yield return StartCoroutine(Elevator.WaitForAnimationTrigger());
			Elevator.Play("tosleep",()=>{
				Elevator.Play("sleep");
			});
		}else{
			Elevator.Play("wakeup",()=>{
				Elevator.Play("active");
			});
		}
		
		AstralController.Instance.SetSettings(2f,1.5f,0.05f,false,false,true);

		// The fly-up click area is only shown once the "pink" state is set.
		if(SceneEventsManager.Instance.GetState("pink")){
			FlyupElevatorClickArea.gameObject.SetActive(true);
		}

		DisksController.Enabled=true;

		yield return new WaitForSeconds(1f);

		yield return StartCoroutine(CommonCutsceneEnd());
		FollowingCamera.Instance.Zoom = 1.7f;
		// Only on the first entry: the flag is stored, then the coroutine waits 15 s and polls
		// once a second until the game mode is Game.
		if(!SceneEventsManager.Instance.GetState("firstenter")){
			SceneEventsManager.Instance.SetState("firstenter",true);
			yield return new WaitForSeconds(15f);
			while(Globals.Instance.GameMode != Globals.GameModes.Game){
				yield return new WaitForSeconds(1f);
			}
		}


	}



}
