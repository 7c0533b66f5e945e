/*
 * Once a second, checks whether the player is within Range of Rick on x and switches Rick between
 * idle and either a waving or a scared loop. The loop depends on whether the player's SpikesCount
 * is below 7. _pipNear holds the current state, so each enter and leave transition plays once. The
 * looping sound on the "rick" channel stops when the player leaves, or when a delayed call fires
 * 10 seconds after the approach, whichever comes first.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_2_RickCtrl : MonoBehaviour
{
	public MultiObjectAnimation Rick;
	public CircleArea RickSfx;
	bool _pipNear;
	Coroutine _offSfxCoroutine;
	public float Range = 5f;
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		// Draws a line Range wide centred on Rick, 2.5 units each side for the default of 5.
		Gizmos.DrawLine(new Vector3(Rick.transform.position.x - Range * 0.5f, Rick.transform.position.y, -10f), new Vector3(Rick.transform.position.x + Range * 0.5f, Rick.transform.position.y, -10f));
	}

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		Rick.Play("idle");
		StartCoroutine(RickUpdate());
		
		SoundManager.Instance.AddChannel("rick", SoundManager.MixerGroups.Sfx);
	}
	
	IEnumerator RickUpdate()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			
			if (!_pipNear)
			{
				if (Helpers.isNear(Pip.Instance.transform.position.x, Rick.transform.position.x, Range)) 
				{
					_pipNear = true;
					// Cancels a pending stop left from an earlier approach so it cannot cut off
					// the sound started now.
					if (_offSfxCoroutine != null) StopCoroutine(_offSfxCoroutine);
					if (Pip.Instance.SpikesCount < 7)
					{
						yield return Rick.Play("wave_in");
						Rick.Play("wave_loop");
						SoundManager.Instance.PlaySound2D("rick", "l08d_sound_38", RickSfx, true, 1f);
					}
					else
					{
						SoundManager.Instance.PlaySound2D("rick", "l08d_sound_37", RickSfx, true, 1f);
						yield return Rick.Play("scared_in");
						Rick.Play("scared_loop");
					}
					
					_offSfxCoroutine = Delay.Instance.InvokeWithDelay(() => { if(_pipNear) SoundManager.Instance.StopChannel("rick"); }, 10f);
				}
			}
			
			if (_pipNear)
			{
				if (!Helpers.isNear(Pip.Instance.transform.position.x, Rick.transform.position.x, Range)) 
				{		
					_pipNear = false;	
					if (Pip.Instance.SpikesCount < 7)
						yield return Rick.Play("wave_toidle");
					else
						yield return Rick.Play("scared_toidle");
							
					SoundManager.Instance.StopChannel("rick");
					Rick.Play("idle");
					if (_offSfxCoroutine != null) StopCoroutine(_offSfxCoroutine);
				}
			}
		}
	}
}
