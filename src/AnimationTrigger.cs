/*
 * Exposes four inspector-configured UnityEvents, and each FireTrigger method invokes its matching
 * event.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationTrigger : MonoBehaviour
{
	[SerializeField]
	private AnimationTriggerEvent _onTrigger = new AnimationTriggerEvent();
	[SerializeField]
	private AnimationTriggerEvent _onTrigger2 = new AnimationTriggerEvent();
	[SerializeField]
	private AnimationTriggerEvent _onTrigger3 = new AnimationTriggerEvent();
	[SerializeField]
	private AnimationTriggerEvent _onTrigger4 = new AnimationTriggerEvent();

	public void FireTrigger1()
	{
		_onTrigger.Invoke();
	}

	public void FireTrigger2()
	{
		_onTrigger2.Invoke();
	}

	public void FireTrigger3()
	{
		_onTrigger3.Invoke();
	}

	public void FireTrigger4()
	{
		_onTrigger4.Invoke();
	}

	/// <summary>
	/// A concrete serializable subclass lets the event fields show and save in the inspector.
	/// </summary>
	[System.Serializable]
	public class AnimationTriggerEvent : UnityEvent
	{

	}
}
