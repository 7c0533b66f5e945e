/*
 * After load, registers the "rick" channel and starts the rick overlay animation, which plays the
 * rick sound on each of its events.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_RickCtrl : MonoBehaviour
{
	public MultiObjectAnimation Rick;
	public CircleArea SfxRick;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		SoundManager.Instance.AddChannel("rick", SoundManager.MixerGroups.Sfx);
		
		Rick.PlayAdditional("rick", null, false, null, (x) => 
		{
			SoundManager.Instance.PlaySound2D("rick", "rick", SfxRick, false, 0.5f);
		});
	}
}
