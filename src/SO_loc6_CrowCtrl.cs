/*
 * Drives a crow that flies off when the player walks up to it and comes back when the player walks
 * far away. If the Fruit item is already held, the crow is disabled for good. The Start loop
 * checks once a second against x = -40. Within 8 it enables the click area, within 1 it calls
 * FlyOut, and beyond 15 while waiting it calls CrowReturn. _flyOut blocks re-entry from the loop
 * or the click. _wait is set only when the fly-away tween ends, so a return cannot start
 * mid-flight.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class SO_loc6_CrowCtrl : MonoBehaviour
{
	public MultiObjectAnimation Crow;
	public ClickArea CrowClickArea;
	public CircleArea SfxCrow;
	
	Vector3 _initPos;
	bool _flyOut;
	bool _wait;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		SoundManager.Instance.AddChannel("crow", SoundManager.MixerGroups.Sfx);
		
		// Saved so CrowReturn can tween back to the starting spot.
		_initPos = Crow.transform.position;
		
		if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Fruit))
		{
			Crow.Disable(true, true, true);
			yield break;
		}
		
		PlayCrowIdle();
		
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			if (!_flyOut)
			{
				//	click area
				if (Helpers.isNear(Pip.Instance.transform.position.x, -40f, 8f))
					CrowClickArea.gameObject.SetActive(true);
				else
					CrowClickArea.gameObject.SetActive(false);
				
				//	fly out
				if (Helpers.isNear(Pip.Instance.transform.position.x, -40f, 1f))
					FlyOut();
			}
			
			if (_wait)
			{
				if (!Helpers.isNear(Pip.Instance.transform.position.x, -40f, 15f))
					CrowReturn();
			}
		}
	}
	
	public void FlyOut()
	{
		if (_flyOut)	return;
		CrowClickArea.gameObject.SetActive(false);
		_flyOut = true;
		
		Crow.Play("tofly", () =>
		{
			Crow.Play("fly", null, (x) => 
			{
				SoundManager.Instance.PlaySound2D("crow", "l_06.1__11_Crow_croaking" + (Random.Range(0, 2) + 1), SfxCrow, FollowingCamera.Instance.transform);
				SoundManager.Instance.PlaySound2D("crow", "l_06.1__11_Crow_wings-" + (Random.Range(0, 3) + 1), SfxCrow, FollowingCamera.Instance.transform);
			});
			
			Crow.transform.DOMove(new Vector3(-57f, 20f, -2f), 4f, false).OnComplete(() =>
			{
				_wait = true;
				Helpers.MoveToX(Crow.transform, -15f);
			});
		});
	}
	
	void CrowReturn()
	{
		_wait = false;
		
		Crow.transform.DOMove(_initPos, 3f, false).OnComplete(() =>
		{
			Crow.Play("toidle", () =>
			{
				PlayCrowIdle();
			});
			// Cleared when the crow arrives, before the landing clip ends, so the next poll can
			// rearm the click area straight away.
			_flyOut = false;
		});
	}
	
	void PlayCrowIdle()
	{
		Crow.Play("idle", null, (x) => 
		{
			// Idle events 0, 1 and 2 play digging and the two croaks. Any other value plays
			// nothing.
			switch(x.eventInt)
			{
				case 0:
					SoundManager.Instance.PlaySound2D("crow", "l_06.1__11_Crow_digging", SfxCrow, FollowingCamera.Instance.transform);
					break;
				case 1:
					SoundManager.Instance.PlaySound2D("crow", "l_06.1__11_Crow_croaking1", SfxCrow, FollowingCamera.Instance.transform);
					break;
				case 2:
					SoundManager.Instance.PlaySound2D("crow", "l_06.1__11_Crow_croaking2", SfxCrow, FollowingCamera.Instance.transform);
					break;
			}
		});
	}
}
