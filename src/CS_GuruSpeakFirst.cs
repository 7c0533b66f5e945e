/*
 * Plays the guru's first talk. After the shared opening it turns Pip toward the guru if needed,
 * runs Pip's speech, then plays the guru speech animation. A looping random voice on its own
 * channel lasts until the Bubble1 overlay completes. The first time only, as recorded by the
 * GuruFirstSpeak scene state, the rope eye swirls and the pull-with-earthquake bubble is enabled.
 * The cutscene then ends and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_GuruSpeakFirst : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Guru;
	public MultiObjectAnimation EyeOnTheRope;
	
	public ClickBubble PullWithEarthquakeClickBubble;
	#endregion
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-3.25f, -1.4f, Ease.InOutQuad, 1.8f, 1.5f, null, false));
		{
			// x = -3.8 is the dividing line. Pip left of it and facing left turns right and waits
			// 2 s; Pip right of it and facing right turns left and waits 1 s. At exactly -3.8, or
			// when already facing the other way, Pip does not turn.
			if (Pip.Instance.transform.position.x < -3.8f && Pip.Instance.Direction == Directions.LEFT)
			{
				Pip.Instance.TurnPip(Directions.RIGHT);
				yield return new WaitForSeconds(2f);
			}
			if (Pip.Instance.transform.position.x > -3.8f && Pip.Instance.Direction == Directions.RIGHT)
			{
				Pip.Instance.TurnPip(Directions.LEFT);
				yield return new WaitForSeconds(1f);
			}
			
			yield return StartCoroutine(CommonPipSpeak());
			
			Guru.Play("GuruSpeak");
			yield return StartCoroutine(Guru.WaitForAnimationTrigger());
			{
				// The voice channel is created only when the speech animation fires its trigger,
				// and it loops random picks from the five clips with -1 as the last argument.
				SoundManager.Instance.AddChannel("guruSpeach", SoundManager.MixerGroups.Sfx);
				SoundManager.Instance.PlayRndSoundLoop("guruSpeach", new string[] { "guru_speach1", "guru_speach2", "guru_speach3", "guru_speach4", "guru_speach5" }, -1);
			}
			AddMark("Speak");
			Guru.PlayAdditional("Bubble1", ()=>{ RemoveMark("Speak"); });
			yield return StartCoroutine(WaitForAllMarks());
			
			// The voice fades over 2 s without being awaited, and the channel is removed in the
			// fade's completion callback.
			SoundManager.Instance.GetChannelAudio("guruSpeach").DOFade(0f, 2f).OnComplete(()=>{
				SoundManager.Instance.RemoveChannel("guruSpeach");
			});
			Guru.Play("GuruWave");
			
			yield return new WaitForEndOfFrame();
			// The one-frame wait comes before the state check, and setting the state afterwards
			// makes the swirl and bubble unlock happen only once; later runs go straight to the
			// end and save.
			if (SceneEventsManager.Instance.GetState("GuruFirstSpeak") == false)
			{
				EyeOnTheRope.Play("Swirl");
				SoundManager.Instance.PlaySound("41631__samplemaker__rubber", 1f);
				yield return StartCoroutine(EyeOnTheRope.WaitForAnimationCompleted());
				PullWithEarthquakeClickBubble.Enabled = true;
				SceneEventsManager.Instance.SetState("GuruFirstSpeak", true);
			}
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		
		yield return new WaitForEndOfFrame();
		SaveManager.Instance.Save(0, true);
	}
	
}
