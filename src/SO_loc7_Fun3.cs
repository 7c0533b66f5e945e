/*
 * Passes the action between animated objects: only the first starts idling. A tap plays that
 * object's action, hides it and hands the next release, idle and click area to a different,
 * randomly chosen object.
 */
using System.Collections;
using UnityEngine;

public class SO_loc7_Fun3 : MonoBehaviour
{
	public MultiObjectAnimation[] Fun3anim;
	public ClickArea[] Fun3touch;

	private IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		Fun3anim[0].Play("idle");
	}

	public void Tap(int id)
	{
		Fun3touch[id].Deactivate();
		SoundManager.Instance.PlaySound("l7.1b_i3.1");
		Fun3anim[id].Play("action", () => {

			int rnd = Random.Range(0, Fun3anim.Length);
			if (rnd == id)
			{
				// A roll equal to the tapped index moves to the next index, or to the previous one
				// at the end; with three objects and id 2, a roll of 2 becomes 1.
				rnd = (rnd < Fun3anim.Length - 1) ? rnd + 1 : rnd - 1;
			}

			Fun3anim[id].Disable(true, true, true);

			SoundManager.Instance.PlaySound("l7.1b_i3.2");
			Fun3anim[rnd].Play("release", () =>
			{
				Fun3anim[rnd].Play("idle");
				Fun3touch[rnd].Activate();
			});
		});
	}
}
