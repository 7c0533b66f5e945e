/*
 * After load, loops forever. Each pass waits a random time in WaitRange, plays a random thunder
 * sound, and places a random lightning animation near the camera, possibly mirrored. It then
 * flashes the "flash" sprite in front of the camera and waits for the lightning animation to
 * finish.
 */
using System.Collections;
using UnityEngine;

public class SO_loc6_2_ThunderCtrl : MonoBehaviour
{
	public MultiObjectAnimation Thunder;
	public Vector2 WaitRange;
	public string[] Anims;
	public string[] Sfx;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		tk2dSprite flash = Thunder.GetSprite("flash");
		
		while(true)
		{
			float wait = Random.Range(WaitRange.x, WaitRange.y);
			
			yield return new WaitForSeconds(wait);
			// Sfx and Anims must both be non-empty. With length 0, Random.Range returns index 0,
			// which is out of range.
			SoundManager.Instance.PlaySound(Sfx[Random.Range(0, Sfx.Length)], 1f);
			
			string animName = Anims[Random.Range(0, Anims.Length)];
			
			tk2dSpriteAnimator flashAnim = Thunder.GetAdditional(animName);
			flashAnim.Sprite.FlipX = Helpers.RandPosOrNeg() > 0f;
			// Offset up to 10 units either side of the camera on x, height 3 to 10, z fixed at 12.
			flashAnim.transform.position = new Vector3(FollowingCamera.Instance.transform.position.x + Random.Range(-10f, 10f), Random.Range(3, 10f), 12f);
			
			flash.gameObject.SetActive(true);
			flash.transform.position = new Vector3(FollowingCamera.Instance.transform.position.x, FollowingCamera.Instance.transform.position.y, -250f);
			flash.SetAlpha(0f);
			// Fades up to 0.25 alpha in 0.1 s, then back to 0 in 0.25 s, and hides the sprite at
			// the end.
			flash.DoFade(0.25f, 0.1f, () => 
			{ 
				flash.DoFade(0f, 0.25f, () => { flash.gameObject.SetActive(false); }); 
			});
			
			yield return Thunder.PlayAdditional(animName, null, true);
		}
	}
}
