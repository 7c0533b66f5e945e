/*
 * Runs a six-part rotation puzzle. Each part's state, 1 to 4, is stored as the last character of
 * its default tk2d clip name. Tap plays the tapped part's clip, moves its default clip to the next
 * state, and flips every button's Tag between "active" and "disabled", opening or closing the eye
 * buttons and their colliders. _wait blocks new taps until an opening eye finishes its animation.
 * When every part reads state 1, the guru cutscene plays.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuruPuzzleController : MonoBehaviour {
	
	public tk2dSpriteAnimator[] AnimatorGuruman;
	public tk2dSpriteAnimator[] Part;
	public tk2dSpriteAnimator[] Bolt;
	public ClickArea[] Button;
	public tk2dSprite[] ButtonSprite;
	public tk2dSpriteAnimator[] ButtonAnim;
	public tk2dSprite GuruFigure;
	public CS_ShowGuruPuzzle GuruPuzzleCutscene;
	public CS_ShowGuruHidePuzzle ShowGuruCutscene;
	public float PipPositionForActivation = 6.5f;
	public int[,] ButtonsState = new int[,] {
		{1,0,1,0},
		{0,1,0,1},
		{1,0,1,0},
		{0,1,0,1},
		{1,0,1,0},
		{1,1,1,1}
	};
	
	private bool _wait;
	
	private IEnumerator Start() {
		while (!Globals.Instance.AllLoaded)
		{
			yield return new WaitForEndOfFrame();
		}
		Turn();
	}
	
	public void Tap(int id){
		Tag ok = ButtonAnim[id].gameObject.GetComponent<Tag>();
		// Taps on buttons tagged "disabled" are ignored, and so are taps while an earlier tap is
		// still pending.
		if(ok.GetFirstTag().Equals("disabled")){
			return;
		}
		if(_wait){
			return;
		}
		_wait = true;
		TapEffect(id);
		ChangePart(id, GetState(id));
		switch(id){
		case 0:
			AnimatorGuruman[id].Play("guruman1_active");
			break;
		case 1:
			AnimatorGuruman[id].Play("guruman2_active");
			break;
		case 2:
			AnimatorGuruman[id].Play("guruman3_active");
			break;
		case 3:
			AnimatorGuruman[id].Play("guruman3_active");
			break;
		case 4:
			AnimatorGuruman[id].Play("guruman2_active");
			break;
		case 5:
			AnimatorGuruman[id].Play("guruman1_active");
			break;
		}
		
		for(int i=0;i<ButtonAnim.Length;i++){			
			Tag tag = ButtonAnim[i].gameObject.GetComponent<Tag>();
			if(tag.GetFirstTag().Equals("disabled")){
				Debug.Log("Tag1:: " + i + " : " + tag.GetFirstTag());
				tag.SetFirstTag("active");
				ButtonAnim[i].Play("PuzzleEyeOpen");
				ButtonAnim[i].gameObject.GetComponentInChildren<BoxCollider2D>().enabled = true;
				// Replaces any earlier completion handler. The handler clears _wait, switches to
				// the opened loop and removes itself.
				ButtonAnim[i].AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip arg2) {
					_wait = false;
					animator.Play("PuzzleEyeOpened");
					animator.AnimationCompleted = null;
				};
			}else{
				Debug.Log("Tag2:: " + i + " : " + tag.GetFirstTag());
				tag.SetFirstTag("disabled");
				ButtonAnim[i].Play("PuzzleEyeClose");
				ButtonAnim[i].gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
			}
		}
		SoundManager.Instance.PlaySound("19487__halleck__jacobsladdersingle2", 1f);
		CheckPuzzle();
	}
	
	private void CheckPuzzle() {
		bool allParts = true;
		for (int i = 0; i < Part.Length; i++) {
			if(GetState(i) != 1){
				allParts = false;
				break;
			}
		}
		
		if(allParts){
			ShowGuruCutscene.Play();
		}
	}
	
	private void Turn(){
		for(int i=0;i<6;i++){
			// Replays each part's current clip at start so every sprite shows its stored state.
			ChangePart(i, GetState(i));
		}
	}
	
	/// <summary>
	/// A part that is still animating stays unchanged. Otherwise clip "part{id+1}_{state}" plays
	/// and the default clip moves to the next state, wrapping from 4 to 1. For id 2 in state 4,
	/// "part3_4" plays and the default becomes "part3_1".
	/// </summary>
	public void ChangePart(int id, int state) {
		if(Part[id].Playing){
			return;
		}
		tk2dSpriteAnimationClip clip = 
			Part[id].GetClipByName("part" 
			                       + (id + 1).ToString() + "_" 
			                       + state.ToString());
		Part[id].Play(clip , 0f, 40f);
		int nextState = state < 4 ? state + 1 : 1;
		Part[id].DefaultClipId = Part[id].GetClipIdByName("part" + (id + 1).ToString() + "_" + nextState);
	}
	
	/// <summary>
	/// Parses only the last character of the default clip name, so "part3_1" gives 1.
	/// </summary>
	public int GetState(int id) {
		int state = int.Parse(
			Part[id].
				DefaultClip.
				name.
				Substring(Part[id].
				          DefaultClip.name.
				          Length - 1, 1));
		Debug.Log("GetState::" + id + "::" + Part[id].DefaultClip.name + "::" + state);
		return state;
	}

	private void TapEffect(int id) {
		Sequence s = DOTween.Sequence();
		s.Append(DOTween.To(
				() => ButtonSprite[id].scale,
				x => ButtonSprite[id].scale = x,
				new Vector3(0.75f, 0.75f, 0.75f), 0.15f).SetEase(Ease.Linear));
		s.Append(DOTween.To(
				() => ButtonSprite[id].scale,
				x => ButtonSprite[id].scale = x,
				Vector3.one, 1f).SetEase(Ease.OutBounce));
		s.Play();
		ShiftBolt(id);
	}
	private void ShiftBolt(int id) {
		// The bolt collapses to zero height, waits 0.35 seconds, then scales to 0.8 over 0.25
		// seconds.
		Bolt[id].transform.localScale = new Vector3(1f, 0f, 1f);
		Sequence s = DOTween.Sequence();
		s.AppendInterval(0.35f);
		s.Append(Bolt[id].transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.25f));
		s.Play();
	}
}
