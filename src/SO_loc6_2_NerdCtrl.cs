/*
 * After load, starts the fire overlay. It then disables Nerd if scene state "afraid" is set, or
 * plays its idle otherwise, and starts the looping roof-rain sound on the "nerdroof" channel.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_2_NerdCtrl : MonoBehaviour
{
	public MultiObjectAnimation Nerd;
	public CircleArea SfxNerd;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		SoundManager.Instance.AddChannel("nerdroof", SoundManager.MixerGroups.Loop);

		Nerd.PlayAdditional("fire");
		
		if (SceneEventsManager.Instance.GetState("afraid"))
			Nerd.Disable(true, false, false);
		else
			Nerd.Play("idle");
			
		SoundManager.Instance.PlaySound2D("nerdroof", "Dozhd2-krysha-loop", SfxNerd, true, 1f);
	}
}
