/*
 * After the scene loads, and only if Pip carries no spikes, waits 30 seconds and starts four
 * coroutines that show their animation objects at 0.1, 3, 6 and 9 seconds. It then loops forever,
 * moving the "rainbow" extra animation of Fun to a random spot after a random delay and replaying
 * it. HideFun sets a shared flag that each of the four coroutines polls once a second, so each
 * plays its hide step and ends.
 */
using UnityEngine;
using System.Collections;

public class RainbowController : MonoBehaviour
{
	bool _hide;

	public MultiObjectAnimation Fun;
	public MultiObjectAnimation FunCat;
	public MultiObjectAnimation FunCloud;
	public MultiObjectAnimation FunYoba;
	public Vector2 ShowDelay;
	public Rect ViewRect;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		if(Pip.Instance.SpikesCount != 0)
			yield break;

		yield return new WaitForSeconds(30f);
		StartCoroutine(ElevatorFunCtrl(0.1f, Fun, null, "yoba2", null));
		StartCoroutine(ElevatorFunCtrl(3, FunCat, "jump", "idle", "hide"));
		StartCoroutine(ElevatorFunCtrl(6, FunCloud, "jump", "idle", "hide"));
		StartCoroutine(ElevatorFunCtrl(9, FunYoba, "jump", "idle", "hide"));

		float delay = 1f;
		Vector2 coord = Vector2.zero;
		Transform t = Fun.GetAdditional("rainbow").transform;

		while(true)
		{
			delay = Random.Range(ShowDelay.x, ShowDelay.y);
			// ViewRect is read as two ranges: x to y for horizontal and width to height for
			// vertical, not as a rectangle.
			coord = new Vector2(Random.Range(ViewRect.x, ViewRect.y), Random.Range(ViewRect.width, ViewRect.height));
			yield return new WaitForSeconds(delay);
			t.localPosition = new Vector3(coord.x, coord.y, t.position.z);
			Fun.PlayAdditional("rainbow");
		}
	}

	IEnumerator ElevatorFunCtrl(float delay, MultiObjectAnimation animObj, string showAnim, string idleAnim, string hideAnim)
	{
		Debug.Log("LOCAL= start fun::" + animObj.name);
		yield return new WaitForSeconds(delay);

		// If HideFun ran during the start delay, this object is never shown.
		if(_hide)
			yield break;
		
		// Without a show animation, the idle plays as an extra animation. Otherwise the show
		// animation plays first and the idle starts from its completion callback.
		if(string.IsNullOrEmpty(showAnim))
			animObj.PlayAdditional(idleAnim, null, false);
		else animObj.Play(showAnim,
		   () => {animObj.Play(idleAnim);});

		while(!_hide)
		{
			yield return new WaitForSeconds(1f);

			if(_hide)
			{
				Debug.Log("LOCAL= start hide fun::" + animObj.name);

				// Without a hide animation, the idle extra is switched off instead of the object
				// being disabled.
				if(string.IsNullOrEmpty(hideAnim))
					animObj.ActivateAdditional(idleAnim, false);
				else animObj.Play(hideAnim,
				   () => {animObj.Disable(true, true, true);});

				yield break;
			}
		}
	}

	public void HideFun()
	{
		_hide = true;
	}
}
