/*
 * Starts the tunnel scene in the same order as Enter_eyes, but has no elevator holders to hide.
 * Start covers the screen, waits one frame, runs FirstStart, schedules MakeFade(false, 2.5f) after
 * 0.5 s and sets AllLoaded.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_tonnel : MonoBehaviour
{
	public CS_tonnel_begin TonnelBegin;

	private IEnumerator Start()
	{
		DOTween.Init();
		DOTween.KillAll();
		UIManagerNew.Instance.ActivateCover(true, Color.black);
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(FirstStart());
		Delay.Instance.InvokeWithDelay(delegate
		{
			UIManagerNew.Instance.MakeFade(false, 2.5f);
		}, 0.5f);
		Globals.Instance.AllLoaded = true;
	}

	private IEnumerator FirstStart()
	{
		Debug.Log("Start first time");
		SoundManager.Instance.LoadSfx();
		while (!SoundManager.Instance.SoundManagerReady)
		{
			yield return new WaitForEndOfFrame();
		}
		SaveManager.Instance.Load(0);
		// Both wait loops check at the end of each frame with no time limit, so the scene stays
		// behind the cover until every flag is true.
		while (!Globals.Instance.BundlesLoaded || !Globals.Instance.AtlasesLoaded)
		{
			yield return new WaitForEndOfFrame();
		}
		FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		FollowingCamera.Instance.DefaultZoom = 2f;
		FollowingCamera.Instance.Zoom = 2f;
		TonnelBegin.Play();
		// Unlike Enter_eyes and Enter_mouth, this scene makes the cursor visible once TonnelBegin
		// has started.
		Cursor.visible = true;
		SoundManager.Instance.PlayMusic("Perehod_2", 5f, 0.3f);
		AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
	}
}
