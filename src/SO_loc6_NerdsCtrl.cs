/*
 * Animates Nerds, switching between an idle pose and a friendly pose as the player enters or
 * leaves the x span from -15 to 3. The quest bubble is enabled only in the friendly pose. The
 * NearNerds setter starts a transition clip, and its completion callback starts the new loop and
 * clears _transition. If scene state "nerd1shock" is set, Start runs the win loop forever instead.
 * Polling stops for good once the Electrug item is held.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class SO_loc6_NerdsCtrl : MonoBehaviour
{
	public MultiObjectAnimation Nerds;
	public ClickBubble NerdsQuestClickBubble;
	public CircleArea SfxArea;
	
	bool _nearNerds;
	bool _transition;
	bool NearNerds
	{
		set
		{
			// A value that arrives during a transition is dropped without being stored. The next
			// once-a-second poll assigns it again, so the change still happens after the clip
			// ends.
			if (_nearNerds != value && !_transition)
			{
				_nearNerds = value;
				_transition = true;
				
				if (_nearNerds)
				{
					SoundManager.Instance.PlaySound2D("nerds", "nerds_friend_start", SfxArea, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
					Nerds.Play("toidle2", () =>
					{
						Nerds.Play("idle2", null, (x) => 
						{
							if (x.eventInt == 0)
								SoundManager.Instance.PlaySound2D("nerds", "nerds_friend_loop", SfxArea, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
						});
						NerdsQuestClickBubble.Enabled = true;
						_transition = false;
					});
				}
				else
				{
					SoundManager.Instance.PlaySound2D("nerds", "nerds_friend_end", SfxArea, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
					Nerds.Play("toidle1", () =>
					{
						Nerds.Play("idle1", null, (x) => 
						{
							if (x.eventInt == 0)
								SoundManager.Instance.PlaySound2D("nerds", "l_06.1__06_gopniki-1", SfxArea, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
						});
						_transition = false;
						NerdsQuestClickBubble.Enabled = false;
					});
				}
			}
		}
	}

	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();
		
		yield return new WaitForSeconds(3f);
		
		#region Botanical event
		if (SceneEventsManager.Instance.GetState("nerd1shock"))
		{
			PlayBotanWinSfx();
			yield break;
		}
		#endregion
		
		SoundManager.Instance.AddChannel("nerds", SoundManager.MixerGroups.Sfx);
		
		Nerds.Play("idle1", null, (x) => 
		{
			if (x.eventInt == 0)
				SoundManager.Instance.PlaySound2D("nerds", "l_06.1__06_gopniki-1", SfxArea, FollowingCamera.Instance.transform, false, true, 0f, 0.5f);
		});

		while (true)
		{
			yield return new WaitForSeconds(1f);
			// Outside Game mode the pose check is skipped, so Nerds keep their current pose.
			if (Globals.Instance.GameMode != Globals.GameModes.Game)	continue;
			if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Electrug))
				yield break;
			
			NearNerds = Pip.Instance.transform.position.x > -15f && Pip.Instance.transform.position.x < 3f;
		}
	}
	
	public void PlayBotanWinSfx()
	{
		StartCoroutine(BotanWinSfx());
	}
	
	IEnumerator BotanWinSfx()
	{
		while (true)
		{
			// Each cycle waits 4 to 6 s, plays win to its end, then leaves winloop running until
			// the next cycle.
			yield return new WaitForSeconds(Random.Range(4f, 6f));
			SoundManager.Instance.PlaySound2D("nerds", "l_06.1__14_Ochkareek_wins!", SfxArea, FollowingCamera.Instance.transform);
			yield return Nerds.Play("win");
			Nerds.Play("winloop");
		}
	}
}
