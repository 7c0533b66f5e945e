/*
 * Ends the tunnel scene. The mouth loops are stopped, and Pip roars while the mouth cries, drops
 * its stick and laughs. The elevator, laugh and stick holders then drift upward, and
 * "location_eyes" loads after a fade. The "vint" channel created earlier is removed before
 * loading.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CS_tonnel_roarAndOut : CutsceneBase
{ 
	[Header("Local elements")]
	
	public MultiObjectAnimation Anims;
	public MultiObjectAnimation Eye1;
	public Transform ElevatorHolder;
	public Transform LaughHolder;
	public Transform StickHolder;


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {

		// The two mouth loops are removed before the common begin, so the roar plays without them.
		SoundManager.Instance.RemoveChannel("mouth1");
        SoundManager.Instance.RemoveChannel("mouth2");
		yield return StartCoroutine(CommonCutsceneBegin(0,0, Ease.InOutQuad, 1.8f, 0.5f, null, true)); 

		SoundManager.Instance.PlaySound("lperehod_scene_02__s03__Pip_roar");
		SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_02__s04__mouth_afraid", 0.7f);
		SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_02__s05__stick_fall", 1.2f);
		SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_02__s06__mouth_roar", 1.6f);
		SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_02__s07__mouth_lougher", 3.6f);

		Anims.Play("roar");
		yield return StartCoroutine(Anims.WaitForAnimationCompleted());
		Anims.ActivateObject("stick", true);
		// The camera move runs as its own coroutine, so the laugh starts without waiting for it.
		StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(0,0,-500), 1,5, Ease.InOutQuad));
		SoundManager.Instance.PlaySound("lperehod_scene_02__s08__Pip_laugher");
		
		Anims.Play("laugh");
		yield return new WaitForSeconds(1);

		// The 2 * deltaTime step keeps the speed at 2 units per second whatever the frame rate.
		// For example, 60 frames of about 0.0167 seconds add up to 2 units.
		Delay.Instance.InvokeWithUpdate(()=>
		{
			ElevatorHolder.Translate(0,2 * Time.deltaTime, 0);
			LaughHolder.Translate(0,2 * Time.deltaTime, 0);
			StickHolder.Translate(0,2 * Time.deltaTime, 0);
		},8);
		yield return new WaitForSeconds(1);
		// The propeller channel is removed 1 second into the drift, just before the 3-second fade
		// to "location_eyes" begins.
		SoundManager.Instance.RemoveChannel("vint");
        UIManagerNew.Instance.MakeFade(true, 3f, ()=> { Globals.Instance.LoadScene("location_eyes"); });
    }

}
