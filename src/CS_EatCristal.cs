/*
 * Plays the cutscene in which Pip takes the crystal from the totem. It switches the click bubbles
 * so that only the second guru bubble stays enabled, then runs the shared opening. It plays the
 * crystal flight and eating animations one after the other, adds the crystal item, enables the
 * astral ability and sends an analytics event. It then closes the cutscene and starts the linked
 * TotemOpen cutscene.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_EatCristal : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Totem;
	
	public ClickBubble EatCristalClickBubble;
	public ClickBubble GuruFirstSpeakClickBubble;
	public ClickBubble GuruSecondSpeakClickBubble;
	
	public CS_TotemOpen TotemOpen;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		EatCristalClickBubble.Enabled = false;
		GuruFirstSpeakClickBubble.Enabled = false;
		GuruSecondSpeakClickBubble.Enabled = true;
		
		// The braces after this yield only group the cutscene body, which runs once
		// CommonCutsceneBegin's coroutine has finished.
		yield return StartCoroutine(CommonCutsceneBegin(2.5f, -1.1f, Ease.InOutQuad, 1.8f, 1.5f, null, true));
		{
			Pip.Instance.isActive = false;
			
			Totem.ActivateSprite("PipIdle", true);
			tk2dSprite light = Totem.GetSprite("CristalLight");
			// The crystal light fades to zero alpha over 0.7 s alongside the flight animation, and
			// nothing waits on it.
			DOTween.To(() => light.color, x => light.color = x, new Color(1f,1f,1f,0f), 0.7f).SetEase(Ease.Linear);
			
			Totem.ActivateAdditional("Cristal", false);
			
			AddMark("CristalFly");
			Totem.PlayAdditional("CristalFly", () => { RemoveMark("CristalFly"); });
			yield return StartCoroutine(WaitForAllMarks());
			
			// The eating sounds start together: the tongue sound comes 0.35 s later and the flyby
			// 1.9 s later, and the light object is hidden outright at this point.
			SoundManager.Instance.PlaySound("aaam", 1f);
			SoundManager.Instance.PlaySound("pip_openmouth", 1f);
			SoundManager.Instance.PlaySoundWithDelay("tongue", 0.35f);
			SoundManager.Instance.PlaySoundWithDelay("148047__sfxcreator__fairy-flyby-2", 1.9f);
			light.gameObject.SetActive(false);
			
			Totem.ActivateSprite("PipIdle", false);
			AddMark("EatCristal");
			// Pip is reactivated in the animation's completion callback before the mark is
			// removed, so control returns as soon as the animation ends.
			Totem.PlayAdditional("EatCristal", () => { Pip.Instance.isActive = true; RemoveMark("EatCristal"); }, false);
			yield return StartCoroutine(WaitForAllMarks());
			yield return new WaitForSeconds(0.1f);
			
			Totem.Disable(true, true, false);
			
			InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Crystal);
			
			AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
			
			Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_OBTAIN_ASTRAL);
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		
		// TotemOpen starts only after this cutscene's end coroutine completes, so the two do not
		// overlap from here.
		TotemOpen.Play();
	}
	
}
