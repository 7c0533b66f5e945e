/*
 * Plays the guru's second talk, which hands out three amulets and sends Pip into astral form.
 * After Pip speaks, the screen darkens and the camera pans while the guru gives a large bubble and
 * the music fades. The inventory then opens, the amulets pop in one after another, and the
 * inventory closes. The guru speaks again, the ghost appears, and Pip eats the mushroom, which
 * removes it from the inventory and runs the astral effect. Once the sepia level is back to 1 the
 * settings reset, the fly help is queued, analytics is sent, and the cutscene ends and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CS_GuruSpeakSecond : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Guru;
	public MultiObjectAnimation UseMashroom;
	
	public ClickBubble GuruSpeakSecond;
	public ClickBubble GuruSpeakThird;
	public ClickBubble ToPortal;
	
	public GameObject Ghost;
	public GameObject Amulet1;
	public GameObject Amulet2;
	public GameObject Amulet3;
	#endregion
	
	
	/// <summary>
	/// The context menu entry lets the cutscene be started from the component's menu in the Unity
	/// inspector.
	/// </summary>
	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		// The bubbles are switched before the opening runs, moving the available interactions on
		// to the third talk and the portal.
		GuruSpeakSecond.Enabled = false;
		GuruSpeakThird.Enabled = true;
		ToPortal.Enabled = true;
		
		yield return StartCoroutine(CommonCutsceneBegin(-3.5f, -1.5f, Ease.InOutQuad, 1.7f, 1.5f, null, false));
       	{
			yield return StartCoroutine(CommonPipSpeak());
			
			tk2dSprite fade = Guru.GetSprite("Fade");
	        fade.gameObject.SetActive(true);
	        // The fade sprite darkens to 75% opaque black over 3 s, alongside the speech and
	        // without being awaited.
	        DOTween.To(()=> fade.color, x=> fade.color = x, new Color(0f,0f,0f,0.75f), 3f);
			
			Guru.Play("GuruSpeak");
			yield return StartCoroutine(Guru.WaitForAnimationTrigger());
			{
				SoundManager.Instance.AddChannel("guruSpeach", SoundManager.MixerGroups.Sfx);
				SoundManager.Instance.PlayRndSoundLoop("guruSpeach", new string[] { "guru_speach1", "guru_speach2", "guru_speach3", "guru_speach4", "guru_speach5" }, -1);
			}
			// The speak mark is added before the camera pan is awaited, so it already exists when
			// MegaBubble's completion callback removes it.
			AddMark("speak");
			yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(0.75f, 2.2f, -500f), 2f, 1f, Ease.InOutQuad));
			// The last lambda is another PlayAdditional callback: it opens a separate bubble
			// channel for the mega bubble sound and fades the music channel to zero over 5 s.
			Guru.PlayAdditional("MegaBubble", () => { RemoveMark("speak"); }, true, () => { 
				SoundManager.Instance.AddChannel("bubble", SoundManager.MixerGroups.Sfx);
				SoundManager.Instance.PlaySound("bubble", "mega_bubble");
				
				SoundManager.Instance.GetChannelAudio("mus").DOFade(0f, 5f);
			});
			yield return StartCoroutine(WaitForAllMarks());
			
			SoundManager.Instance.GetChannelAudio("guruSpeach").DOFade(0f, 2f).OnComplete(()=>{
				SoundManager.Instance.RemoveChannel("guruSpeach");
			});;
			
			// This undoes the darkening: alpha returns to 0 over 2 s, and the fade object is
			// switched off only when that tween ends.
			DOTween.To(()=> fade.color, x=> fade.color = x, new Color(0f,0f,0f,0f), 2f).OnComplete(()=>{
				fade.gameObject.SetActive(false);
			});;
			
			// Music fades back to one sixth of MusVolume over 5 s, not to full volume; for
			// example, a MusVolume of 0.6 gives 0.1.
			SoundManager.Instance.GetChannelAudio("mus").DOFade(SoundManager.Instance.MusVolume / 6f, 5f);
			
			SoundManager.Instance.GetChannelAudio("bubble").DOFade(0f, 2f).OnComplete(()=>{
				SoundManager.Instance.RemoveChannel("bubble");
			});
			Guru.Play("GuruWave");
			AddMark("open");
			// Opening and closing the inventory each hold their own mark, so the amulets appear
			// only after Open's callback, and the camera moves back only after Close's.
			InventoryController.Instance.Open(()=>{ RemoveMark("open"); });
			yield return StartCoroutine(WaitForAllMarks());
			
			yield return new WaitForSeconds(1f);
			
			Amulet1.SetActive(true);
			Amulet2.SetActive(true);
			Amulet3.SetActive(true);
			
			// The amulets are switched on at zero scale so that each can pop up with an OutBack
			// overshoot. They start 1 s apart, and the 2 s wait after the third leaves time for
			// its 0.7 s tween before the inventory closes.
			Amulet1.transform.localScale = Vector3.zero;
			Amulet2.transform.localScale = Vector3.zero;
			Amulet3.transform.localScale = Vector3.zero;
			Amulet1.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack);
			
			yield return new WaitForSeconds(1f);
			Amulet2.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack);
			yield return new WaitForSeconds(1f);
			Amulet3.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack);
			yield return new WaitForSeconds(2f);
			AddMark("close");
			InventoryController.Instance.Close(()=>{ RemoveMark("close"); });
			yield return StartCoroutine(WaitForAllMarks());
			
			// The camera returns to x -3.25, y -1.4, the same pair the first and third talks pass
			// to CommonCutsceneBegin, before Bubble3 plays.
			yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-3.25f, -1.4f, -500f), 1.8f, 3f, Ease.InOutQuad));
			AddMark("speak");
			Guru.PlayAdditional("Bubble3", () => { RemoveMark("speak"); });
			
			Guru.Play("GuruSpeak");
			// Here the voice loop starts at once with the speech animation rather than on its
			// trigger as before.
			SoundManager.Instance.AddChannel("guruSpeach", SoundManager.MixerGroups.Sfx);
			SoundManager.Instance.PlayRndSoundLoop("guruSpeach", new string[] { "guru_speach1", "guru_speach2", "guru_speach3", "guru_speach4", "guru_speach5" }, -1);
			
			yield return StartCoroutine(WaitForAllMarks());
			
			SoundManager.Instance.GetChannelAudio("guruSpeach").DOFade(0f, 2f).OnComplete(()=>{
				SoundManager.Instance.RemoveChannel("guruSpeach");
			});;
			Guru.Play("GuruWave");
			
			// The ghost is switched on after the guru waves and 1 s before the mushroom sequence.
			Ghost.SetActive(true);
			
			yield return new WaitForSeconds(1f);
			
			Pip.Instance.isActive = false;
			// Pip is inactive during the mushroom animation, and the completion callback
			// reactivates Pip and disables the UseMashroom object.
			UseMashroom.Play("Use", () => { Pip.Instance.isActive = true; UseMashroom.Disable(true, false, false); });
			// The animation is placed at Pip's position and mirrored to Pip's current sprite
			// facing.
			UseMashroom.CurrentAnimation.Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
			UseMashroom.transform.position = Pip.Instance.transform.position;
			SoundManager.Instance.PlaySound("pip_openmouth", 1f);
			SoundManager.Instance.PlaySoundWithDelay("tongue", 0.37f);
			SoundManager.Instance.PlaySoundWithDelay("hypno2", 0.7f);
			SoundManager.Instance.PlaySoundWithDelay("pop", 1.5f);
			SoundManager.Instance.PlaySoundWithDelay("pop", 2.4f);
			
			yield return StartCoroutine(UseMashroom.WaitForAnimationTrigger());
			// At the animation's trigger the mushroom leaves the inventory and astral mode is
			// switched on with the given settings.
			InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Mashroom);
			
			AstralController.Instance.SetSettings(3f, 2f, 0.35f, false);
			AstralController.Instance.EnableAstral = true;
			
			// This camera move is not awaited, so it runs during the rest of the mushroom
			// animation.
			FollowingCamera.Instance.MoveTo(-6f, 1f, 1f, 1f, Ease.InOutQuad, false);
			
			yield return StartCoroutine(UseMashroom.WaitForAnimationCompleted());
			
			// After astral is switched off and 1.5 s pass, the loop checks once a second until
			// SepiaPower equals 1 exactly, and only then resets the astral settings.
			AstralController.Instance.EnableAstral = false;
			yield return new WaitForSeconds(1.5f);
			while (AstralController.Instance.SepiaPower != 1)
			{
				yield return new WaitForSeconds(1f);
			}
			AstralController.Instance.ResetSettings();
			
			HelpManager.Instance.WaitForHelp("fly");
			
			// Unlike the earlier move, this camera tween is awaited through WaitForCompletion
			// before the analytics event.
			yield return FollowingCamera.Instance.MoveToPip(0f, 0.5f, 2f, 1f, Ease.InOutQuad, false).WaitForCompletion();
			
			Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_GURU_SPEAK_WITH_ASTRAL);
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
