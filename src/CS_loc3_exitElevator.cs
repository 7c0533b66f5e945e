/*
 * Takes Pip out of the elevator and undoes CS_loc3_enterElevator. The states flip back to
 * "outside", the camera is freed, the colliders and disks are switched off, and the elevator is
 * put to sleep before the enter click area comes back. The _playing flag drops repeated Play calls
 * until the coroutine finishes.
 */
using UnityEngine;
using System.Collections;

public class CS_loc3_exitElevator : CutsceneBase {

    [Header("Local elements")]
		public MultiObjectAnimation Elevator;
		public ClickArea EnterElevatorClickArea;
		public ClickArea FlyupElevatorClickArea;
		public GameObject ColliderSmall;
		public GameObject ColliderBig;
		public ElevatorDisks DisksController;
		public GameObject[] ActivateObjects;
		public GameObject[] DisableObjects;
    //

    private bool _playing=false;

	[ContextMenu("Play")]
	public override void Play(){		
		// Play is ignored while a run is in progress; both exit paths of the coroutine clear the
		// flag.
		if(_playing)return;
        _playing=true;
        StartCoroutine(Cutscene());
	}


	IEnumerator Cutscene(){
		Debug.Log("LOCAL= exit elevator");
		// Nothing happens unless the "inside" state is set, so an exit without an earlier entry is
		// dropped.
		if(!SceneEventsManager.Instance.GetState("inside")){
			_playing=false;
			yield break;
		}
		
		Helpers.SetActiveObjects(ActivateObjects, true);
		Helpers.SetActiveObjects(DisableObjects, false);
			SceneEventsManager.Instance.SetState("inside",false);
			SceneEventsManager.Instance.SetState("outside",true);

		DisksController.Enabled=false;
		FollowingCamera.Instance.MaxFreeViewSpeed = 10f;
		FollowingCamera.Instance.Zoom = 2f;
		FollowingCamera.Instance.DragDropEnabled = true;
        FollowingCamera.Instance.PursuitObject = null;

        if(AstralController.Instance.EnableAstral){
            AbilityManager.Instance.UseAstral();
        }

		ColliderSmall.SetActive(false);
		ColliderBig.SetActive(false);

		if(SceneEventsManager.Instance.GetState("pink")){
			FlyupElevatorClickArea.gameObject.SetActive(false);
		}
		// A sleeping elevator is left alone. An "active" one sleeps on its next trigger, followed
		// by a fixed 5 s wait rather than a wait for the animation; any other state plays
		// "tosleep" directly.
		if(!Elevator.CurrentAnimation.name.Equals("sleep")){
			if(Elevator.CurrentAnimation.name.Equals("active")){
				
				Elevator.DoOnTrigger(()=>{
					Elevator.Play("tosleep",()=>{
						Elevator.Play("sleep");
					});
				},true);
				yield return new WaitForSeconds(5f);
			}else{
				yield return Elevator.Play("tosleep",()=>{
					Elevator.Play("sleep");
				});
			}
		}

		EnterElevatorClickArea.gameObject.SetActive(true);

		_playing=false;
	}


}
