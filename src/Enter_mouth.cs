/*
 * Starts the mouth scene in the same order as Enter_eyes: black cover, one frame, FirstStart,
 * elevator holders off, MakeFade(false, 2f) after 0.5 s, then AllLoaded. Its FirstStart differs
 * only after the loading waits. It plays MouthBegin and starts Perehod_1 through PlayMusic, where
 * Enter_eyes stops the music and plays Perehod_3 as a sound.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_mouth : MonoBehaviour
{
	public CS_mouth_begin MouthBegin;

	public GameObject ElevatorPhysHolder;

	public GameObject ElevatorAstralHolder;

	private IEnumerator Start()
	{
		DOTween.Init();
		DOTween.KillAll();
		UIManagerNew.Instance.ActivateCover(true, Color.black);
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(FirstStart());
		ElevatorPhysHolder.SetActive(false);
		ElevatorAstralHolder.SetActive(false);
		Delay.Instance.InvokeWithDelay(delegate
		{
			UIManagerNew.Instance.MakeFade(false, 2f);
		}, 0.5f);
		// AllLoaded is set only after FirstStart has finished and the fade has been scheduled.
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
		while (!Globals.Instance.BundlesLoaded || !Globals.Instance.AtlasesLoaded)
		{
			yield return new WaitForEndOfFrame();
		}
		FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
		FollowingCamera.Instance.DefaultZoom = 2f;
		FollowingCamera.Instance.Zoom = 2f;
		MouthBegin.Play();
		SoundManager.Instance.PlayMusic("Perehod_1", 5f, 0.3f);
		AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
	}
}
