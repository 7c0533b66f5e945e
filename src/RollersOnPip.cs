/*
 * Parents a roller sprite to Pip and, each late update, picks the roller frame that matches Pip's
 * Walk or Turn frame. On load, if the RollersOnPip state is set, the rollers are linked when the
 * use bubble is enabled; otherwise the plain bubble replaces the rollers bubble.
 */
using UnityEngine;
using System.Collections;

public class RollersOnPip : MonoBehaviour
{
	public tk2dSprite RollerSprite;

	public ClickBubble FromSceneWithRollers;
	public ClickBubble FromScene;
	public ClickBubble UseRollersClickBubble;

	private bool _enabled;

	IEnumerator Start ()
	{
		yield return StartCoroutine(Globals.Instance.WaitForLoad());

		if (SceneEventsManager.Instance.GetState("RollersOnPip"))
		{
			if (UseRollersClickBubble.Enabled)
			{
				LinkToPip();
			}
			else
			{
				FromScene.Enabled = true;
				FromSceneWithRollers.Enabled = false;
			}
		}
	}

	void LateUpdate()
	{
		if (_enabled)
		{
			int frame = Pip.Instance.SpriteAnimator.CurrentFrame;
			if (Pip.Instance.SpriteAnimator.CurrentClip.name == "Walk")
			{
				RollerSprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
				// Walk frame 0 maps to Pip_walk_bigudy0001, and Turn frame 0 maps to 0012.
				frame++;
				RollerSprite.SetSprite("Pip_walk_bigudy" + frame.ToString().PadLeft(4, '0'));				
			}
			else if (Pip.Instance.SpriteAnimator.CurrentClip.name == "Turn")
			{
				frame += 12;
				RollerSprite.SetSprite("Pip_walk_bigudy" + frame.ToString().PadLeft(4, '0'));
			}
		}
	}

	[ContextMenu("LinkRollerToPip")]
	public void LinkToPip()
	{
		_enabled = true;
		Pip.Instance.isAnimIdleDisabled = true;
		RollerSprite.gameObject.SetActive(true);
		RollerSprite.transform.parent = Pip.Instance.transform;
		RollerSprite.transform.localPosition = Vector3.zero;
	}

	public void HideRollers()
	{
		_enabled = false;
		RollerSprite.gameObject.SetActive(false);
	}
}
