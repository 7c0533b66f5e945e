/*
 * Plays a random numbered step sound each time Pip raises OnStepSfx; it subscribes only after
 * Globals finishes loading and unsubscribes when disabled.
 */
using UnityEngine;
using System.Collections;

public class PipStepSfx : MonoBehaviour {
	
	public int SfxCount = 4;
	public string SfxName = "step";
	
	// Use this for initialization
	IEnumerator Start () {
		yield return StartCoroutine(Globals.Instance.WaitForLoad());
		Pip.OnStepSfx += PlaySfx;
	}
	
	void OnDisable(){
		Pip.OnStepSfx -= PlaySfx;
	}
	
	protected void PlaySfx() {
		// Random.Range with ints excludes the upper bound, so SfxCount 4 gives step1 to step4.
		var sfxNum = Random.Range(0, SfxCount);
		SoundManager.Instance.PlaySound(SfxName + (sfxNum+1).ToString());
	}
}
