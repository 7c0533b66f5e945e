/*
 * After load, stops whatever Outs was playing and restarts its idle. Idle events play a jump or
 * horn-pull sound, and the stakan overlay plays one of three drop sounds on each of its events.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_OutsCtrl : MonoBehaviour
{
	public MultiObjectAnimation Outs;
	public CircleArea SfxOuts;
	
	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		Outs.Stop();

		Outs.Play("idle", null, (x) => 
		{
			if (x.eventInt == 0)
				SoundManager.Instance.PlaySound2D("l_06.1__01_hermit_jumps", SfxOuts, FollowingCamera.Instance.transform);
			else
				SoundManager.Instance.PlaySound2D("l_06.1__01_hermit_pulls_the_horns" + (Random.Range(0, 4) + 1), SfxOuts, FollowingCamera.Instance.transform);
		});
		Outs.PlayAdditional("stakan", null, false, null, (x) => 
		{
			SoundManager.Instance.PlaySound2D("l_06.1__00_drop" + (Random.Range(0, 3) + 1), SfxOuts, FollowingCamera.Instance.transform);
		});
	}
}
