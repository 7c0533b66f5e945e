/*
 * Cutscene that summons the guru and takes apart the guru puzzle. After CommonCutsceneBegin, the
 * guru appears and waves while a light tweens into place. Each of the six puzzle slots is then
 * hidden in turn, 0.3 s apart, by shrinking its button sprite, playing its guruman hide clip and
 * stopping its bolt. After a 4 s pause the guruman objects are switched off, GuruPuzzleFinished is
 * set, the guru help is hidden, and the cutscene ends with a save. The code indexes every puzzle
 * array from 0 to 5, so each array must hold at least six entries.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_ShowGuruHidePuzzle : CutsceneBase
{
    [Header("Local elements")]
    public GuruPuzzleController GuruPuzzle;
    public MultiObjectAnimation Guru;
    public ClickBubble GuruSpeakFirstClickBubble;
    public GameObject GuruLight;
    public GameObject GuruParticles;
	
	[ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
	
	IEnumerator Cutscene()
	{
        GuruSpeakFirstClickBubble.Enabled = true;

        yield return StartCoroutine(CommonCutsceneBegin(1,0,Ease.InOutQuad,1,1.5f));

        // GuruWave is passed as the completion callback, so it starts only when GuruAppear
        // finishes.
        Guru.Play("GuruAppear", 
            () =>
            {
                Guru.Play("GuruWave");
            });
        GuruLight.SetActive(true);

        // The light takes 4 s at constant speed to reach its local target, and the particles
        // switch on only when that tween completes.
        GuruLight.transform.DOLocalMove(new Vector3(-3.8f, 9, 5), 4).SetEase(Ease.Linear).OnComplete(() =>
            {
                GuruParticles.SetActive(true);
            });
        Guru.CurrentAnimation.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.InQuad);
        SoundManager.Instance.PlaySound("132593__ceebfrack__the-portal");
        SoundManager.Instance.PlaySoundWithDelay("25714__wolfsinger__weirdbreath", 0.7f);
        // All buttons and parts are hidden at once. Each animator's AnimationCompleted is cleared,
        // so the hide clips below trigger no handler attached earlier.
        for (int i = 0; i < 6; i++)
        {
            GuruPuzzle.Button[i].gameObject.SetActive(false);
            GuruPuzzle.Part[i].gameObject.SetActive(false);
            GuruPuzzle.AnimatorGuruman[i].AnimationCompleted = null;
        }
        // For each slot, the button sprite scales to zero over 1 s with a bouncing ease and is
        // deactivated when done, and its bolt is stopped and hidden. Across slots 0 to 5 the hide
        // clips run guruman1, 2, 3, 3, 2, 1.
        DOTween.To(() => GuruPuzzle.ButtonSprite[0].scale, x => GuruPuzzle.ButtonSprite[0].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
       {
           GuruPuzzle.ButtonSprite[0].gameObject.SetActive(false);
       });
        GuruPuzzle.AnimatorGuruman[0].Play("guruman1_hide");
        GuruPuzzle.Bolt[0].Stop();
        GuruPuzzle.Bolt[0].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        DOTween.To(() => GuruPuzzle.ButtonSprite[1].scale, x => GuruPuzzle.ButtonSprite[1].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                GuruPuzzle.ButtonSprite[1].gameObject.SetActive(false);
            });
        GuruPuzzle.AnimatorGuruman[1].Play("guruman2_hide");
        GuruPuzzle.Bolt[1].Stop();
        GuruPuzzle.Bolt[1].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        DOTween.To(() => GuruPuzzle.ButtonSprite[2].scale, x => GuruPuzzle.ButtonSprite[2].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                GuruPuzzle.ButtonSprite[2].gameObject.SetActive(false);
            });
        GuruPuzzle.AnimatorGuruman[2].Play("guruman3_hide");
        GuruPuzzle.Bolt[2].Stop();
        GuruPuzzle.Bolt[2].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        DOTween.To(() => GuruPuzzle.ButtonSprite[3].scale, x => GuruPuzzle.ButtonSprite[3].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                GuruPuzzle.ButtonSprite[3].gameObject.SetActive(false);
            });
        GuruPuzzle.AnimatorGuruman[3].Play("guruman3_hide");
        GuruPuzzle.Bolt[3].Stop();
        GuruPuzzle.Bolt[3].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        DOTween.To(() => GuruPuzzle.ButtonSprite[4].scale, x => GuruPuzzle.ButtonSprite[4].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                GuruPuzzle.ButtonSprite[4].gameObject.SetActive(false);
            });
        GuruPuzzle.AnimatorGuruman[4].Play("guruman2_hide");
        GuruPuzzle.Bolt[4].Stop();
        GuruPuzzle.Bolt[4].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        DOTween.To(() => GuruPuzzle.ButtonSprite[5].scale, x => GuruPuzzle.ButtonSprite[5].scale = x, Vector3.zero, 1f).SetEase(Ease.InBounce).OnComplete(() =>
            {
                GuruPuzzle.ButtonSprite[5].gameObject.SetActive(false);
            });
        GuruPuzzle.AnimatorGuruman[5].Play("guruman1_hide");
        GuruPuzzle.Bolt[5].Stop();
        GuruPuzzle.Bolt[5].gameObject.SetActive(false);
        
        // The last shrink starts 1.5 s after the first and ends at 2.5 s. After this 4 s wait (5.5
        // s in), every shrink tween has finished before the guruman objects are deactivated.
        yield return new WaitForSeconds(4);
        GuruPuzzle.AnimatorGuruman[0].gameObject.SetActive(false);
        GuruPuzzle.AnimatorGuruman[1].gameObject.SetActive(false);
        GuruPuzzle.AnimatorGuruman[2].gameObject.SetActive(false);
        GuruPuzzle.AnimatorGuruman[3].gameObject.SetActive(false);
        GuruPuzzle.AnimatorGuruman[4].gameObject.SetActive(false);
        GuruPuzzle.AnimatorGuruman[5].gameObject.SetActive(false);
        SceneEventsManager.Instance.SetState("GuruPuzzleFinished", true);
        HelpManager.Instance.HideHelp("guru", true, false);

        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_SUMMON_GURU);

        yield return StartCoroutine(CommonCutsceneEnd());

        // The save is deferred to the end of the frame, after CommonCutsceneEnd and the state
        // change above.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

}
