/*
 * Holds one order for a character: its kind, a target point and direction, the action to run, and
 * optional completion and rejection callbacks.
 */
using UnityEngine;

public class Command
{
	public enum CommandTypes
	{
		Move,
		Anim,
		Action,
	}

	public CommandTypes Type;
	public float TargetPoint;
	public System.Action Action;
	public System.Action OnComplete;
	public System.Action OnReject;
	public Directions Dir;
	public bool isCompleted;

	public Command (float targetPoint, Directions dir, System.Action action, CommandTypes type, System.Action onReject = null) {
		TargetPoint = targetPoint;
		Action = action;
		Dir = dir;
		Type = type;
		OnReject = onReject;
	}

	public Command() {

	}
}
