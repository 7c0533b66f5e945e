/*
 * Plays the worm idle chosen by scene state "fruit". With "fruit" set it plays idle2 at SfxWorm2,
 * and otherwise idle at SfxWorm. Event 0 and all other events choose between two rider sounds.
 * Every 5 to 10 seconds, Tap plays one of two stomach sounds at the matching area. Tap is public
 * and re-reads "fruit" on each call, so it follows a later change of that state. The idle clip is
 * chosen only once.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_WormCtrl : MonoBehaviour
{
	public MultiObjectAnimation Worm;
	public CircleArea SfxWorm;
	public CircleArea SfxWorm2;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		Debug.Log("Worm controller start");
		
		SoundManager.Instance.AddChannel("worm", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.AddChannel("stomach", SoundManager.MixerGroups.Sfx);

		if (SceneEventsManager.Instance.GetState("fruit"))
		{
			Debug.Log("Worm idle2");
			Worm.Play("idle2", null, (x) => 
			{
				if (x.eventInt == 0)
					SoundManager.Instance.PlaySound2D("worm", "l_06.1__10_Rider_on_the_worm1", SfxWorm2, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
				else
					SoundManager.Instance.PlaySound2D("worm", "l_06.1__09_Rider_on_the_worm2", SfxWorm2, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
			});
		}
		else
		{
			Debug.Log("Worm idle");
			Worm.Play("idle", null, (x) => 
			{
				if (x.eventInt == 0)
					SoundManager.Instance.PlaySound2D("worm", "l_06.1__10_Rider_on_the_worm1", SfxWorm, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
				else
					SoundManager.Instance.PlaySound2D("worm", "l_06.1__09_Rider_on_the_worm2", SfxWorm, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
			});
		}
		
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5f, 10f));
			Tap();
		}
	}
	
	public void Tap()
	{
		if (SceneEventsManager.Instance.GetState("fruit"))
			SoundManager.Instance.PlaySound2D("stomach", "l_06.1__09_Worm's_stomack_" + (Random.Range(0, 2) + 1), SfxWorm2, false, 1f);
		else
			SoundManager.Instance.PlaySound2D("stomach", "l_06.1__09_Worm's_stomack_" + (Random.Range(0, 2) + 1), SfxWorm, false, 1f);
	}
}
