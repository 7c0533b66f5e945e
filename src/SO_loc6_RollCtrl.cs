/*
 * Keeps the stones rolling. After load, it starts two positional loop sounds two seconds apart.
 * Then, at random intervals in WaitRange, it pushes every stone with torque and a sideways force
 * in its current direction, sometimes adding a hop. The direction of all stones flips after every
 * 16 pushes, when _timer exceeds 15.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SO_loc6_RollCtrl : MonoBehaviour
{
	public RollingStone[] Rolls;
	public Vector2 WaitRange;
	public CircleArea RollsfxArea1, RollsfxArea2;
	float _timer;

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		yield return new WaitForSeconds(2f);
		SoundManager.Instance.AddChannel("roll1", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.AddChannel("roll2", SoundManager.MixerGroups.Sfx);
		SoundManager.Instance.PlaySound2D("roll1", "Field3", RollsfxArea1, FollowingCamera.Instance.transform, true, true, 0f, 0.15f);
		yield return new WaitForSeconds(2f);
		SoundManager.Instance.PlaySound2D("roll2", "Field3", RollsfxArea2, FollowingCamera.Instance.transform, true, true, 0f, 0.15f);

		
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(WaitRange.x, WaitRange.y));
			
			for (int i = 0; i < Rolls.Length; i++)
			{
				// Dir true gives -1, which reverses both the torque and the Vector2.left push, so
				// the stone is pushed right.
				float dir = Rolls[i].Dir ? -1 : 1;
				
				Rolls[i].Rig.AddTorque(Random.Range(Rolls[i].TorqueRange.x, Rolls[i].TorqueRange.y) * dir);
				// The sideways force reuses TorqueRange, scaled by 3.
				Rolls[i].Rig.AddForce(Vector2.left * Random.Range(Rolls[i].TorqueRange.x, Rolls[i].TorqueRange.y) * 3f * dir);
				
				// Hops when the roll exceeds JumpChance, so a JumpChance of 0.8 hops about 20% of
				// the time. It also needs the stone already moving faster than 1.5 on x.
				if (Random.Range(0f, 1f) > Rolls[i].JumpChance)
				{
					if (Mathf.Abs(Rolls[i].Rig.velocity.x) > 1.5f)
						Rolls[i].Rig.AddForce(Vector2.up * Random.Range(Rolls[i].JumpRange.x, Rolls[i].JumpRange.y));
				}
			}
			
			_timer ++;
			
			if (_timer > 15f)
			{
				_timer = 0f;
				
				for (int i = 0; i < Rolls.Length; i++)
					Rolls[i].Dir = !Rolls[i].Dir;
			}
		}
	}

	[System.Serializable]
	public class RollingStone
	{
		public Rigidbody2D Rig;
		public Vector2 TorqueRange;
		public Vector2 JumpRange;
		public float JumpChance;
		public bool Dir;
	}
}
