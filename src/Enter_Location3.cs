/*
 * Prepares location3. FirstStart sets the zoom to 1.5 and plays the portal cutscene. It stops the
 * music and clears its clip, starts the loc3_FON loop and later the 3_loc music, and enables
 * Astral and the inventory. LoadLevel calls LoadDefault(2), enables Astral again and fades sounds
 * in.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enter_Location3 : EnterLocationBase
{
	public CS_loc3_portal FromPortal;

	public GameObject ElevatorPhysHolder;

	private IEnumerator Start()
	{
		yield return EnterStart(FirstStart(), LoadLevel());
	}

	private IEnumerator FirstStart()
	{
		yield return FirstStartDefault("na", true);
		FollowingCamera.Instance.DefaultZoom = 1.5f;
		FollowingCamera.Instance.Zoom = 1.5f;
		FromPortal.Play();
		SoundManager.Instance.StopMusic();
		SoundManager.Instance.MusAudio.clip = null;
		SoundManager.Instance.AddChannel("fon", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySoundLoop("fon", "loc3_FON");
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		AstralController.Instance.SetSettings(2f, 1.5f, 0.05f);
		ElevatorPhysHolder.SetActive(false);
		InventoryController.Instance.Enabled = true;
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
		SoundManager.Instance.PlayMusic("3_loc", 5f, 0.3f);
		HelpManager.Instance.HelpEnabled = true;
		// The check stops a second Crystal being added when one is already in the inventory.
		if (!InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Crystal))
		{
			InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Crystal);
		}
	}

	private IEnumerator LoadLevel()
	{
		yield return LoadDefault(2);
		AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
		SoundManager.Instance.FadeAllSounds(-80f, 0f, 3f, Ease.Linear);
		// When the inside state is set, the camera is made to pursue its own GameObject instead of
		// another target.
		if (SceneEventsManager.Instance.GetState("inside"))
		{
			FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;
		}
	}
}
