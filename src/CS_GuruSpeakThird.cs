/*
 * Plays the guru's third talk, which repeats Bubble3. After the shared opening and Pip's speech,
 * the guru's speech animation starts a looping random voice at its trigger. The coroutine waits on
 * the Speak mark until Bubble3 completes, then the voice fades and the guru waves before the
 * cutscene ends.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class CS_GuruSpeakThird : CutsceneBase
{
	#region Fields
	[Header("Local elements")]
	public MultiObjectAnimation Guru;
	#endregion
	
	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-3.25f, -1.4f, Ease.InOutQuad, 1.8f, 1.5f, null, false));
		{
			yield return StartCoroutine(CommonPipSpeak());
			
			Guru.Play("GuruSpeak");
			yield return StartCoroutine(Guru.WaitForAnimationTrigger());
			{
				SoundManager.Instance.AddChannel("guruSpeach", SoundManager.MixerGroups.Sfx);
				SoundManager.Instance.PlayRndSoundLoop("guruSpeach", new string[] { "guru_speach1", "guru_speach2", "guru_speach3", "guru_speach4", "guru_speach5" }, -1);
			}
			// The mark is added before Bubble3 starts so that its completion callback has a mark
			// to remove.
			AddMark("Speak");
			Guru.PlayAdditional("Bubble3", ()=>{ RemoveMark("Speak"); });
			yield return StartCoroutine(WaitForAllMarks());
			
			// The fade is not awaited, so the cutscene can end while the voice still fades; the
			// channel is removed when the fade completes.
			SoundManager.Instance.GetChannelAudio("guruSpeach").DOFade(0f, 2f).OnComplete(()=>{
				SoundManager.Instance.RemoveChannel("guruSpeach");
			});;
			Guru.Play("GuruWave");
		}
		yield return StartCoroutine(CommonCutsceneEnd());
	}
	
}
