/*
 * Runs a rate-me popup as one coroutine. A mask opens, the heart pops in, a question appears, then
 * five stars pop in one by one and are highlighted twice before a hand hint fades and clickable
 * stars are enabled. RateGame hides those stars, disables the animation, sends an analytics event
 * and, above three stars, opens a URL.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SO_com_RateMe : MonoBehaviour
{
	public MultiObjectAnimation Anim;

	public Transform Mask;
	public tk2dSprite HeartSpr;
	public tk2dSprite HeartBrd;
	public tk2dSprite Star1;
	public tk2dSprite Star2;
	public tk2dSprite Star3;
	public tk2dSprite Star4;
	public tk2dSprite Star5;
	public tk2dSprite Question;

	public tk2dSprite Hand;

	public GameObject[] ClickStars;

	public ClickBubble RoarClickBubbel;

	/// <summary>
	/// Durations in seconds for opening the mask, the heart pop, the gap between stars, and each
	/// star's tween.
	/// </summary>
	public float OpenDuration = 1f;
	public float HeartShowDuration = 1f;
	public float StarDelayDuration = 0.25f;
	public float StarShowDuration = 1f;

	public void Show()
	{
		StartCoroutine(ShowRateMe());
	}

	IEnumerator ShowRateMe()
	{
		Mask.gameObject.SetActive(true);

		Anim.PlayAdditional("heart");
		Anim.ActivateSprite("bubble", true);

		// The coroutine waits exactly OpenDuration for these tweens and then hides the mask.
		Mask.DOScale(new Vector3(60f, 60f, 60f), OpenDuration);
		Mask.DOLocalMove(new Vector3(0f, 0f, 0f), OpenDuration);
		yield return new WaitForSeconds(OpenDuration);
		Mask.gameObject.SetActive(false);

		HeartSpr.DoScale(new Vector3(1.3f, 1.3f, 1.3f), HeartShowDuration).SetEase(Ease.OutBack);
		HeartBrd.DoScale(new Vector3(1.3f, 1.3f, 1.3f), HeartShowDuration).SetEase(Ease.OutBack);

		yield return new WaitForSeconds(HeartShowDuration);

		yield return Anim.PlayAdditional("q_show", null, true);
		Anim.PlayAdditional("q_loop");
		yield return new WaitForSeconds(1f);

		Question.DoScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.InOutBack);
		HeartSpr.DoScale(new Vector3(0.7f, 0.7f, 0.7f), 1f).SetEase(Ease.InOutBack);
		HeartBrd.DoScale(new Vector3(0.7f, 0.7f, 0.7f), 1f).SetEase(Ease.InOutBack);
		// Yielding on the heart's 1-second rise holds the sequence until the question and heart
		// tweens have finished.
		yield return HeartBrd.transform.DOLocalMoveY(1.8f, 1f).WaitForCompletion();

		// With the default values, each star pops 0.25 seconds after the previous one, and the
		// highlight pass starts 1.25 seconds after the first star.
		Anim.PlayAdditional("star1");
		Star1.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(StarDelayDuration);
		Anim.PlayAdditional("star2");
		Star2.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(StarDelayDuration);
		Anim.PlayAdditional("star3");
		Star3.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(StarDelayDuration);
		Anim.PlayAdditional("star4");
		Star4.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(StarDelayDuration);
		Anim.PlayAdditional("star5");
		Star5.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(StarDelayDuration);

		// The first highlight pass is awaited; the second runs without waiting, overlapping the
		// hand hint.
		yield return HighlightStars();

		yield return new WaitForSeconds(1f);
		StartCoroutine(HighlightStars());

		Anim.PlayAdditional("hand");
		Hand.DoFade(1f, 1f);
		// The fade-out starts after 1 second, while the 2-second slide is still running.
		Hand.transform.DOLocalMoveX(2.5f, 2f);
	
		Helpers.SetActiveObjects(ClickStars, true);

		yield return new WaitForSeconds(1f);
		Hand.DoFade(0f, 1f);
	}
	
	/// <summary>
	/// Pulses each star to 1.5 and red, then back to 1.3 and black, staggered by StarDelayDuration.
	/// With defaults the pass returns at 1.25 seconds, while the last star's tweens end at 3
	/// seconds.
	/// </summary>
	IEnumerator HighlightStars()
	{
		Star1.DoScale(new Vector3(1.5f, 1.5f, 1.5f), StarShowDuration).OnComplete( ()=>
		{
			Star1.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration);
		});
		Star1.DoFadeColor(Color.red, StarShowDuration).OnComplete(()=>
		{
			Star1.DoFadeColor(Color.black, StarShowDuration);
		});

		yield return new WaitForSeconds(StarDelayDuration);

		Star2.DoScale(new Vector3(1.5f, 1.5f, 1.5f), StarShowDuration).OnComplete( ()=>
		{
			Star2.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration);
		});
		Star2.DoFadeColor(Color.red, StarShowDuration).OnComplete(()=>
		{
			Star2.DoFadeColor(Color.black, StarShowDuration);
		});

		yield return new WaitForSeconds(StarDelayDuration);

	
		Star3.DoScale(new Vector3(1.5f, 1.5f, 1.5f), StarShowDuration).OnComplete( ()=>
		{
			Star3.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration);
		});
		Star3.DoFadeColor(Color.red, StarShowDuration).OnComplete(()=>
		{
			Star3.DoFadeColor(Color.black, StarShowDuration);
		});

		yield return new WaitForSeconds(StarDelayDuration);

		Star4.DoScale(new Vector3(1.5f, 1.5f, 1.5f), StarShowDuration).OnComplete( ()=>
		{
			Star4.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration);
		});
		Star4.DoFadeColor(Color.red, StarShowDuration).OnComplete(()=>
		{
			Star4.DoFadeColor(Color.black, StarShowDuration);
		});

		yield return new WaitForSeconds(StarDelayDuration);

		Star5.DoScale(new Vector3(1.5f, 1.5f, 1.5f), StarShowDuration).OnComplete( ()=>
		{
			Star5.DoScale(new Vector3(1.3f, 1.3f, 1.3f), StarShowDuration);
		});
		Star5.DoFadeColor(Color.red, StarShowDuration).OnComplete(()=>
		{
			Star5.DoFadeColor(Color.black, StarShowDuration);
		});

		yield return new WaitForSeconds(StarDelayDuration);
	}

	public void RateGame(int starsCount)
	{
		Debug.Log("Rate me::" + starsCount);
		RoarClickBubbel.Enabled = true;

		ClickStars.SetActiveObjects(false);

		Anim.Disable(true, true, true);

		Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_RATEME, new System.Collections.Generic.Dictionary<string, object>() { 
			{"stars", starsCount }
		});

		// Only four or five stars open the URL; lower ratings stop after the analytics event.
		if (starsCount > 3)
		{
			Application.OpenURL("market://details?id=com.ralrorel.karmaincarnation1");
		}
	}
}
