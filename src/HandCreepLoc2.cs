/*
 * Makes a hand creep toward Pip along x. After loading, the hand starts at CreepMoveRange.x and
 * stays hidden for four seconds. It then eases toward a target set by Pip's x.
 */
using UnityEngine;
using System.Collections;

public class HandCreepLoc2 : MonoBehaviour {
	
	public Transform Hand;

	public Vector2 CreepTargetRange = new Vector2(-10f, -5f);
	public Vector2 CreepMoveRange = new Vector2(-17f, -12f);

	private float _creepSpeed = 1f;
	
	
	private IEnumerator Start() {
		yield return StartCoroutine(Globals.Instance.WaitForLoad());
		Hand.localPosition = new Vector3(CreepMoveRange.x, Hand.localPosition.y, Hand.localPosition.z);
		Hand.gameObject.SetActive(false);
		yield return new WaitForSeconds(4f);
		Hand.gameObject.SetActive(true);
	}

	void Update () {
		if(!Hand.gameObject.activeSelf) {
			Hand.localPosition = new Vector3(CreepMoveRange.x, Hand.localPosition.y, Hand.localPosition.z);
			return;
		}

		float pipPos = Pip.Instance.transform.localPosition.x;
		pipPos = Mathf.Clamp(pipPos, CreepTargetRange.x, CreepTargetRange.y);		
		// Pip's clamped x maps to 1 at CreepTargetRange.x and 0 at CreepTargetRange.y, and that
		// value is then mapped onto CreepMoveRange. With the defaults, Pip at -7.5 gives 0.5 and a
		// target of -14.5.
		pipPos = 1f - Mathf.Abs((pipPos - CreepTargetRange.x) / (CreepTargetRange.y - CreepTargetRange.x));
		pipPos = CreepMoveRange.x + (CreepMoveRange.y - CreepMoveRange.x) * pipPos;

		Hand.transform.localPosition = 
			new Vector3(Mathf.Lerp(
			Hand.transform.localPosition.x, 
			pipPos, 
			Time.deltaTime * _creepSpeed), 
			Hand.transform.localPosition.y, 
			Hand.transform.localPosition.z);
	}
}
