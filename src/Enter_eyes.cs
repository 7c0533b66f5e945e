/*
 * Starts the eyes scene directly, without EnterLocationBase. Start resets DOTween, shows a black
 * cover, waits one frame and runs FirstStart. It then hides both elevator holders, schedules
 * MakeFade(false, 2.5f) for 0.5 s later and sets AllLoaded. FirstStart waits for the sound
 * effects, loads save slot 0, and waits for bundles and atlases before it sets a free-view camera
 * at zoom 2 and plays ElevatorCome.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_eyes : MonoBehaviour
{
	public CS_eyes_elevatorCome ElevatorCome;

	public GameObject ElevatorPhysHolder;

	public GameObject ElevatorAstralHolder;

	private IEnumerator Start()
	{
		DOTween.Init();
		// KillAll stops every running tween before this scene starts its own.
		DOTween.KillAll();
		UIManagerNew.Instance.ActivateCover(true, Color.black);
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(FirstStart());
		ElevatorPhysHolder.SetActive(false);
		ElevatorAstralHolder.SetActive(false);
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
		// Both flags must be true to go on. The loop checks once per frame and has no time limit.
		while (!Globals.Instance.BundlesLoaded || !Globals.Instance.AtlasesLoaded)
		{
			yield return new WaitForEndOfFrame();
		}
		FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		FollowingCamera.Instance.DefaultZoom = 2f;
		FollowingCamera.Instance.Zoom = 2f;
		ElevatorCome.Play();
		SoundManager.Instance.StopMusic();
		SoundManager.Instance.PlaySound("Perehod_3", 0.25f);
		AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
	}
}
