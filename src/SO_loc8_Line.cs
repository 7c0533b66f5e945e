/*
 * Runs a judgement line: characters tied to "kill" world events stand at line pivots and are
 * judged one after another at an aura. Start numbers each kill event through IntData. It places
 * the animation of each present event at the pivot with that number and disables the rest. It also
 * records the tap zones left free and the first free pivot. WaitForPip enables those zones and
 * waits for Pip to reach the free pivot, then Begin runs LineUpdate. LineUpdate sends each
 * character to heaven or hell, moves the rest of the queue forward, and re-enables a tap zone. At
 * the end, WaitForPipVerdict watches Pip near the aura and shows haven or hell depending on
 * SpikesCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SO_loc8_Line : MonoBehaviour 
{
	[System.Serializable]
	public struct PairAnimList
	{
		/// <summary>
		/// One entry per character: ToHell picks the branch in LineUpdate, Speed is the duration of
		/// the walk to the verdict, ToHellPos is the hell target x, and Sfx plays before the
		/// AnimName clips run in order.
		/// </summary>
		public MultiObjectAnimation Anim;
		public string[] AnimName;
		public bool ToHell;
		public float Speed;
		public float ToHellPos;
		public string Sfx;
	};
	
	[System.Serializable]
	public struct PairMultiAnimationName
	{
		public MultiObjectAnimation Anim;
		/// <summary>
		/// Integer id of the world event whose presence decides whether Anim is placed on the line.
		/// </summary>
		public int EventName;
	};
	
	#region public
	public MultiObjectAnimation Aura;
	public MultiObjectAnimation Portal;
	
	public Transform[] LinePivots;
	public GameObject[] LineTapZones;
	public PairMultiAnimationName[] AnimAndEvents;
	public PairAnimList[] AnimList;
	public Transform VerdictPoint;
	public Transform ResultPoint;
	public GameObject EndLineTapZone;
	public ClickBubble AuraCB;
	#endregion
	
	#region private
	/// <summary>
	/// Indexed by kill-event IntData; Start fills it with one null per kill event so that slots can
	/// be assigned by index.
	/// </summary>
	private List<MultiObjectAnimation> _lineAnims = new List<MultiObjectAnimation>();
	
	private List<GameObject> _firstTapZonesEnable = new List<GameObject>();
	private Transform _lastFreePlace;
	/// <summary>
	/// Number of animations placed in Start; it is also the index of the first tap zone left
	/// enabled.
	/// </summary>
	private int _order;
	#endregion
	
	// Use this for initialization
	IEnumerator Start () 
	{
		yield return Globals.Instance.WaitForLoad();
		_order = 0;
		
		// Each kill event gets its array position as IntData, and that number becomes both its
		// pivot index and its _lineAnims slot.
		WorldEvents.WorldEvent[] events = WorldEvents.Instance.GetEventsByTag("kill");
		for (int i = 0; i < events.Length; i++)
		{
			_lineAnims.Add(null);
			events[i].IntData = i;
			Debug.Log("LOCAL= has kill event::"+events[i].EventName+", ::"+events[i].IntData);
		}
		
		for (int i = 0; i < AnimAndEvents.Length; i++)
		{
			// HasEvent returns a value of 0 or more when the event is present; the anim then moves
			// to the pivot x for its IntData and fills that slot.
			if (WorldEvents.Instance.HasEvent(AnimAndEvents[i].EventName) >= 0)
			{
				Helpers.MoveToX(AnimAndEvents[i].Anim.transform, LinePivots[WorldEvents.Instance.GetEvent(AnimAndEvents[i].EventName).IntData].position.x);
				// One tap zone is switched off per placed character, counting up from index 0.
				LineTapZones[_order].gameObject.SetActive(false);
				++_order;
				
				Debug.Log("count::" + _lineAnims.Count + ", id::" + (WorldEvents.Instance.GetEvent(AnimAndEvents[i].EventName).IntData));
				_lineAnims[WorldEvents.Instance.GetEvent(AnimAndEvents[i].EventName).IntData] = AnimAndEvents[i].Anim;
				
				AnimAndEvents[i].Anim.Play("idle");
			}
			else
			{
				AnimAndEvents[i].Anim.Disable(true, true, true);
			}
		}
		
		// Zones from _order onward stay for the player, and _lastFreePlace becomes
		// LinePivots[_order], the first pivot after the placed characters.
		for (int i = _order; i < LineTapZones.Length; i++)
		{
			if (_lastFreePlace == null)
			{
				_lastFreePlace = LinePivots[i];
			}
			_firstTapZonesEnable.Add(LineTapZones[i].gameObject);
		}
		
		Aura.PlayAdditional("idleup");
		Aura.PlayAdditional("idledown");
		
		Debug.Break();
		
		if (SceneEventsManager.Instance.GetState("pass"))
		{
			WaitForPip();
		}
	}
	
	private WorldEvents.WorldEvent GetFirst(WorldEvents.WorldEvent[] we)
	{
		// Returns the event with the smallest IntData between 0 and Length-1. For IntData values
		// {2, 0, 1} it returns the second event; if none matches, it returns null.
		for (int i = 0; i < we.Length; i++)
		{
			int j = 0;
			while (j < we.Length)
			{
				if (we[j].IntData == i)
				{
					return we[j];
				}
				j++;
			}
		}
		
		return null;
	}
	
	private int FindAnimByEvent(int EventName)
	{
		// Index in AnimAndEvents of the first pair with this EventName, or -1.
		for (int i = 0; i < AnimAndEvents.Length; i++)
		{
			if (AnimAndEvents[i].EventName == EventName)
			{
				return i;
			}
		}
		return -1;
	}
	
	[ContextMenu("Test")]
	public void WaitForPip()
	{
		StartCoroutine(WaitUpdate());
	}
	
	private IEnumerator WaitUpdate()
	{
		Helpers.SetActiveObjects(_firstTapZonesEnable, true);
		// Checks once per second whether Helpers.isNear, with tolerance 3.0, reports Pip's x near
		// the free pivot; then the line starts.
		while(!Helpers.isNear(Pip.Instance.transform.position.x, _lastFreePlace.position.x, 3.0f))
		{
			yield return new WaitForSeconds(1.0f);
		}
		Begin();
	}
	
	public void Begin()
	{
		StartCoroutine(LineUpdate());
	}
	
	private IEnumerator LineUpdate()
	{
		Debug.Log("LOCAL= Begin line");
		FollowingCamera.Instance.MoveTo(73.5f, -30, 1.0f, 2.0f, Ease.InOutQuad, false);

		for (int i = 0; i < _lineAnims.Count; i++)
		{	
			// Holds the next character while the in-game main menu is open, checking once per
			// second.
			while(Globals.Instance.IngameMainMenu) 
			{
				yield return new WaitForSeconds(1.0f);
			}
			
			var pal = GetAnimList(_lineAnims[i]);
			pal.Anim.Play("walk");
			if (pal.ToHell)
			{
				// DOMoveX with duration pal.Speed; the hell walk eases linearly, while the verdict
				// walk uses the tween's default ease.
				yield return pal.Anim.transform.DOMoveX(pal.ToHellPos, pal.Speed).SetEase(Ease.Linear).WaitForCompletion();
			}
			else
			{
				yield return pal.Anim.transform.DOMoveX(VerdictPoint.position.x, pal.Speed).WaitForCompletion();
			}
				pal.Anim.Play("idle");
				yield return new WaitForSeconds(1.0f);
				
				// Aura has an up and a down layer; each step disables it, starts both layers, and
				// waits on the down call before moving on.
				Aura.Disable(false, true, false);
				Aura.PlayAdditional("turn_up");
				yield return Aura.PlayAdditional("turn_down");
				Aura.Disable(false, true, false);
				Aura.PlayAdditional("turn_up_loop");
				Aura.PlayAdditional("turn_down_loop");
				
				yield return new WaitForSeconds(3.0f);
				
				if (pal.ToHell)
				{
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("hell_up_in");
					yield return Aura.PlayAdditional("hell_down_in");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("hell_up_loop");
					Aura.PlayAdditional("hell_down_loop");
	
					SoundManager.Instance.PlaySound("l08d_sound_27");
					// Portal clips play in sequence, each awaited, before the character's own
					// clips play and the character is disabled.
					yield return Portal.Play("portalshow");
					yield return Portal.Play("out");
					yield return Portal.Play("loop");
					Portal.ActivateAnimation("loop", false);
	
					SoundManager.Instance.PlaySound(pal.Sfx);
					for(int j = 0; j < pal.AnimName.Length; j++)
					{
						yield return pal.Anim.Play(pal.AnimName[j]);
					}
	
					pal.Anim.Disable(true, true, true);
	
					SoundManager.Instance.PlaySound("l08d_sound_28");
					yield return Portal.Play("portalhide");
					Portal.Disable(true, true, true);
					
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("hell_up_out");
					yield return Aura.PlayAdditional("hell_down_out");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("turn_up_back");
					yield return Aura.PlayAdditional("turn_down_back");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("idleup");
					Aura.PlayAdditional("idledown");
				}
				else
				{
					SoundManager.Instance.PlaySound("l08d_sound_19");
					// The ray sprite is shown and raised to local y 20 over 2 seconds without
					// waiting; the haven loops start in the completion callback.
					Aura.ActivateSprite("ray", true).transform.DOLocalMoveY(20, 2.0f);
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("haven_up_in");
					yield return Aura.PlayAdditional("haven_down_in", delegate{
						Aura.Disable(false, true, false);
						Aura.PlayAdditional("haven_up_loop");
						Aura.PlayAdditional("haven_down_loop");
					});
					pal.Anim.Play("walk");
					yield return pal.Anim.transform.DOMoveX(ResultPoint.position.x, 3).SetEase(Ease.Linear).WaitForCompletion();
					pal.Anim.Play("idle");
					
					yield return new WaitForSeconds(1.0f);
					// The vertical move over 4 seconds is not awaited, so the clip list below
					// plays while the character moves.
					pal.Anim.transform.DOMoveY(0, 4.0f);
					SoundManager.Instance.PlaySound(pal.Sfx);
					for(int j = 0; j < pal.AnimName.Length; j++)
					{
						pal.Anim.Play(pal.AnimName[j]);
						// Only non-looping clips are awaited, since a looping clip would not
						// complete.
						if (pal.Anim.GetMainAnimationWrapMode(pal.AnimName[j]) != tk2dSpriteAnimationClip.WrapMode.Loop)
						{
							yield return pal.Anim.WaitForAnimationCompleted();
						}
					}
					yield return new WaitForSeconds(4.0f);
					
					SoundManager.Instance.PlaySound("l08d_sound_25");
					yield return Aura.GetSprite("ray").transform.DOLocalMoveY(50, 1.5f).WaitForCompletion();
					Aura.ActivateSprite("ray", false);
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("haven_up_out");
					yield return Aura.PlayAdditional("haven_down_out");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("turn_up_back");
					yield return Aura.PlayAdditional("turn_down_back");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("idleup");
					Aura.PlayAdditional("idledown");
				}
				
				// Moves the remaining characters one pivot forward, one walk after another. With i
				// = 0 and three characters, slot 1 goes to pivot 0 and slot 2 to pivot 1.
				for (int a = i + 1; a < _lineAnims.Count; a++)
				{
					pal = GetAnimList(_lineAnims[a]);
					pal.Anim.Play("walk");
					yield return pal.Anim.transform.DOMoveX(LinePivots[a - (i + 1)].position.x, 3).SetEase(Ease.Linear).WaitForCompletion();
					pal.Anim.Play("idle");
				}
				
				// Re-enables the highest-index inactive tap zone, one per judged character; index
				// 0 is not scanned.
				for (int j = LineTapZones.Length - 1; j > 0; j--)
				{
					if (!LineTapZones[j].activeSelf)
					{
						LineTapZones[j].SetActive(true);
						break;
					}
				}
				yield return new WaitForSeconds(2.0f);
		}
			
		for (int i = 0; i < AnimAndEvents.Length; i++)
		{
			AnimAndEvents[i].Anim.Disable(true, true, true);
		}
		
		Debug.Log("End line");
		// After the last character, every line animation is disabled and the end tap zone and the
		// aura click bubble become active.
		EndLineTapZone.SetActive(true);
		AuraCB.Enabled = true;
		StartCoroutine(WaitForPipVerdict());
	}
	
	private IEnumerator WaitForPipVerdict()
	{
		bool near = false;
		while(true)
		{
			// Polls every 0.1 seconds and only reacts in Cutscene mode.
			yield return new WaitForSeconds(0.1f);
			if (Globals.Instance.GameMode != Globals.GameModes.Cutscene)
			{
				continue;
			}
			if (!near)
			{
				// When Pip first passes x 66.5, the aura shows haven if SpikesCount is 0 and hell
				// otherwise; near stops this from repeating.
				if (Pip.Instance.transform.position.x > 66.5f)
				{
					near = true;
						Aura.Disable(false, true, false);
						if (Pip.Instance.SpikesCount == 0)
						{
							Aura.PlayAdditional("haven_up_in");
							yield return Aura.PlayAdditional("haven_down_in");
							Aura.Disable(false, true, false);
							Aura.PlayAdditional("haven_up_loop");
							Aura.PlayAdditional("haven_down_loop");
						}
						else
						{
							Aura.PlayAdditional("hell_up_in");
							yield return Aura.PlayAdditional("hell_down_in");
							Aura.Disable(false, true, false);
							Aura.PlayAdditional("hell_up_loop");
							Aura.PlayAdditional("hell_down_loop");
						}
				}
			}
			
			if (near)
			{
				// Going back below x 66.5 plays the haven out clips, returns the aura to idle, and
				// lets the check above run again.
				if (Pip.Instance.transform.position.x < 66.5f)
				{
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("haven_up_out");
					yield return Aura.PlayAdditional("haven_down_out");
					Aura.Disable(false, true, false);
					Aura.PlayAdditional("idleup");
					Aura.PlayAdditional("idledown");
					near = false;
				}
			}
		}
	}
	
	private PairAnimList GetAnimList(MultiObjectAnimation animObj)
	{
		// Matches by reference; if no entry matches, it returns a default PairAnimList.
		for (int a = 0; a < AnimList.Length; a++)
		{
			if (AnimList[a].Anim == animObj)
			{
				return AnimList[a];
			}
		}
		return new PairAnimList();
	}
}
