/*
 * Sets up a ticket seller that blocks a pass and drives it through a chain of state coroutines:
 * Appear, then Wait and Money alternating, then Take. Each state starts the next one and ends, so
 * only one runs at a time. Start creates a purchaser from a prefab. Offline, it decides from the
 * saved pass event and an inventory ticket; online, it waits for the purchaser to initialize or
 * fail and checks the full version. Purchase grants a ticket, sets Depo.Purchased and saves, and
 * StateMoney polls that flag to move to Take.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using KarmaFramework;

public class SO_loc4_Billeter : MonoBehaviour 
{
	/// <summary>
	/// Mirrors the state coroutine currently running and is set as each state starts.
	/// </summary>
	public States State;
	public MultiObjectAnimation BilleterAnim;
	public CircleArea CrabSfx;
	public ClickBubble PurchaseCB;
	public ClickBubble TicketCB;
	public float MoneyX;
	public GameObject[] PassActivate;
	public RadioObjects FloorTapZones;

	bool _take;
	float _delay = 0.5f;
	Purchaser _purchaser;
	
	IEnumerator Start()
	{
		yield return Globals.Instance.WaitForLoad();

		_purchaser =  Instantiate(Resources.Load<Purchaser>("Prefabs/Misc/Purchaser")).GetComponent<Purchaser>();
		// Waits one frame after creating the purchaser before reading its flags.
		yield return new WaitForEndOfFrame();
		
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			Debug.Log("Billeter start without internet");

			// Callers treat a non-negative result as the event being recorded and a negative one
			// as absent.
			if(WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) >= 0)
				DisableBilleter();
			else if(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Ticket))
				yield return PrepareBilleterTake();
			else yield return PrepareBilleterAppear();

			yield break;
		}
		
		// Ends on either Initialized or Failed, and HasFullVersion is called in both cases.
		while(!_purchaser.Initialized) 
		{
			yield return new WaitForEndOfFrame();
			
			if(_purchaser.Failed)
				break;
		}

		Debug.Log("purchaser init or fail pass, start check purchase. . .");
		bool purchased = _purchaser.HasFullVersion();
		
		// A recorded pass or a full-version purchase removes the billeter; otherwise it appears.
		if(WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) >= 0 || purchased)
			DisableBilleter();
		else if(purchased)
		{
			if(WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) < 0)
				yield return PrepareBilleterTake();
		}
		else
			yield return PrepareBilleterAppear();
	}

	IEnumerator PrepareBilleterAppear()
	{
		Debug.Log("Prepare billeter appear");
		
		// The pass objects stay active while the billeter exists, and DisableBilleter switches
		// them off.
		Helpers.SetActiveObjects(PassActivate, true);
		
		// Loads every animation the appear path can play, one after another, before the state
		// chain starts.
		yield return BilleterAnim.PreloadMain("appear");
		yield return BilleterAnim.PreloadMain("idle1");
		yield return BilleterAnim.PreloadMain("idle2");
		yield return BilleterAnim.PreloadMain("idle3");
		yield return BilleterAnim.PreloadMain("open");
		yield return BilleterAnim.PreloadMain("moneyin");
		yield return BilleterAnim.PreloadMain("moneyout");
		StartCoroutine(StateAppear());
	}

	IEnumerator PrepareBilleterTake()
	{
		Debug.Log("Prepare billeter take");

		Helpers.SetActiveObjects(PassActivate, true);

		yield return BilleterAnim.PreloadMain("idle1");
		yield return BilleterAnim.PreloadMain("idle3");
		yield return BilleterAnim.PreloadMain("open");
		StartCoroutine(StateTake());
	}

	void DisableBilleter()
	{
		Debug.Log("Disable bileter, pass ready");
		
		BilleterAnim.Disable(true, true, true);
		Helpers.SetActiveObjects(PassActivate, false);
		
		// Adds the pass event only if it is not already recorded, so it is never stored twice.
		if(WorldEvents.Instance.HasEvent(WorldEventsList.PASS_BILLETER) < 0)
		{
			Debug.Log("WorldEventsList.PASS_BILLETER add");
			WorldEvents.Instance.AddEvent(WorldEventsList.PASS_BILLETER);
		}
	}

	IEnumerator StateAppear() 
	{
		State = States.Appear;
		Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_BILLETER_APPEAR);
		
		// Waits until Pip walks past x = -34.5, checking every half second.
		while (Pip.Instance.transform.position.x < -34.5f)
			yield return new WaitForSeconds(0.5f);

		// Locks free look and dragging before panning to the billeter; nothing here restores them.
		FollowingCamera.Instance.MaxFreeViewSpeed = 0f;
		FollowingCamera.Instance.DragDropEnabled = false;
		yield return FollowingCamera.Instance.MoveTo(-32f, -3.7f, 1.29f, 2f, DG.Tweening.Ease.InOutQuad)
		.WaitForCompletion();
		
		// Stops Pip at his current x position.
		Pip.Instance.StopPip(Pip.Instance.transform.position.x, 0.1f);
		SoundManager.Instance.PlaySound("portal");
		yield return BilleterAnim.Play("appear");
		
		StartCoroutine(StateWait());
	}

	IEnumerator StateWait()
	{
		State = States.Wait;
		
		BilleterAnim.Play("idle1");

		while(true)
		{
			yield return new WaitForSeconds(_delay);
			
			// Enters Money when Pip is past MoneyX and the purchase bubble is not already on.
			if(Pip.Instance.transform.position.x > MoneyX && !PurchaseCB.Enabled)
			{
				StartCoroutine(StateMoney());
				yield break;
			}
		}
	}

	IEnumerator StateMoney()
	{
		State = States.Money;
		SoundManager.Instance.PlaySound("give_money1");
		SoundManager.Instance.PlaySound("billeter_shake_money");
		yield return BilleterAnim.Play("moneyin");
		
		BilleterAnim.Play("idle2");
		PurchaseCB.Enable();
		
		while(true)
		{
			yield return new WaitForSeconds(_delay);
			
			// Set by the success paths in Purchase.
			if(Depo.Purchased)
			{
				StartCoroutine(StateTake());
				yield break;
			}
			else if(Pip.Instance.transform.position.x < MoneyX)
			{
				yield return BilleterAnim.Play("moneyout");
				
				PurchaseCB.Disable();
				StartCoroutine(StateWait());
				yield break;
			}
		}
	}

	IEnumerator StateTake()
	{
		State = States.Take;
		SoundManager.Instance.PlaySound("be1_open");
		SoundManager.Instance.PlaySound("joy1");
		yield return BilleterAnim.Play("open");
		
		BilleterAnim.Play("idle3");
		TicketCB.Enable();
	}

	public void Purchase()
	{
		// Offline, it only shows a message, and the bubble stays enabled for another try.
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			AndroidMessage msg = AndroidMessage.Create(string.Empty, "Please connect to the Internet to continue.", "CONTINUE");
			return;
		}
		else 
		{
			// While the purchaser is uninitialized, a tap only starts initialization, so the
			// player must tap again.
			if (!_purchaser.Initialized)
				_purchaser.InitializePurchasing();
			else 
			{
				// The bubble is hidden while buying; the failure callback shows it again so the
				// purchase can be retried.
				PurchaseCB.Disable();
				
				// If the full version is already owned, the ticket is granted without a new
				// purchase.
				if(_purchaser.HasFullVersion())
				{
                    InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Ticket);
                    Depo.Purchased = true;
                    SaveManager.Instance.Save(0);
                }
				else
				{
					Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_BUY_TICKET);
					_purchaser.BuyFullVersion(
						() => 
						{
                            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Ticket);
                            Depo.Purchased = true;
                            SaveManager.Instance.Save(0);
						}, 
						() => 
						{
							PurchaseCB.Enable();
						});
				}
			}
		}
	}

	public void Take()
	{
		_take = true;
	}

	public enum States
	{
		Appear, Money, Wait, Take, Loop
	}
}
