/*
 * Reveals the guru puzzle. Six gurumen grow in 0.5 s apart, and each one's completion handler
 * switches it to idle and reveals its bolt and button. The camera then moves, and a large figure
 * fades in and out while the puzzle parts are shown frozen; buttons tagged "active" then open
 * their eyes. The parts are shuffled at random and then stepped by fixed rules until they settle.
 * After that all buttons are shown, the other buttons lose their collider, GuruPuzzleReady is set,
 * the cutscene closes and the game saves.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CS_ShowGuruPuzzle : CutsceneBase
{
    /// <summary>
    /// AnimatorGuruman, Bolt and ButtonSprite are indexed 0 to 5 below, so each needs at least six
    /// entries.
    /// </summary>
    [Header("Local elements")]
    public GuruPuzzleController GuruPuzzle;


    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-1, 1, Ease.InOutQuad, 1.15f, 1.50f));

        GuruPuzzle.AnimatorGuruman[0].gameObject.SetActive(true);
        // Runs when the grow clip ends: the idle clip loops, the bolt starts and the button
        // bounces to full scale over 1 s. Clearing the handler stops later completions, such as
        // those of the idle clip, from repeating the reveal.
        GuruPuzzle.AnimatorGuruman[0].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[0].Play("guruman1_idle");

            GuruPuzzle.Bolt[0].gameObject.SetActive(true);
            GuruPuzzle.Bolt[0].Play();

            GuruPuzzle.ButtonSprite[0].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[0].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[0].scale, x => GuruPuzzle.ButtonSprite[0].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[0].Play("guruman1_grow");

        GurumanAppearSfx();

        // Gurumen start 0.5 s apart, so their grow clips overlap and each handler fires on its
        // own.
        yield return new WaitForSeconds(0.5f);

        GuruPuzzle.AnimatorGuruman[1].gameObject.SetActive(true);
        GuruPuzzle.AnimatorGuruman[1].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[1].Play("guruman2_idle");

            GuruPuzzle.Bolt[1].gameObject.SetActive(true);
            GuruPuzzle.Bolt[1].Play();

            GuruPuzzle.ButtonSprite[1].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[1].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[1].scale, x => GuruPuzzle.ButtonSprite[1].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[1].Play("guruman2_grow");

        GurumanAppearSfx();

        yield return new WaitForSeconds(0.5f);

        GuruPuzzle.AnimatorGuruman[2].gameObject.SetActive(true);
        GuruPuzzle.AnimatorGuruman[2].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[2].Play("guruman3_idle");

            GuruPuzzle.Bolt[2].gameObject.SetActive(true);
            GuruPuzzle.Bolt[2].Play();

            GuruPuzzle.ButtonSprite[2].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[2].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[2].scale, x => GuruPuzzle.ButtonSprite[2].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[2].Play("guruman3_grow");

        GurumanAppearSfx();

        yield return new WaitForSeconds(0.5f);

        GuruPuzzle.AnimatorGuruman[3].gameObject.SetActive(true);
        GuruPuzzle.AnimatorGuruman[3].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[3].Play("guruman3_idle");

            GuruPuzzle.Bolt[3].gameObject.SetActive(true);
            GuruPuzzle.Bolt[3].Play();

            GuruPuzzle.ButtonSprite[3].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[3].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[3].scale, x => GuruPuzzle.ButtonSprite[3].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[3].Play("guruman3_grow");

        GurumanAppearSfx();

        yield return new WaitForSeconds(0.5f);

        GuruPuzzle.AnimatorGuruman[4].gameObject.SetActive(true);
        GuruPuzzle.AnimatorGuruman[4].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[4].Play("guruman2_idle");

            GuruPuzzle.Bolt[4].gameObject.SetActive(true);
            GuruPuzzle.Bolt[4].Play();

            GuruPuzzle.ButtonSprite[4].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[4].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[4].scale, x => GuruPuzzle.ButtonSprite[4].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[4].Play("guruman2_grow");

        GurumanAppearSfx();

        yield return new WaitForSeconds(0.5f);

        GuruPuzzle.AnimatorGuruman[5].gameObject.SetActive(true);
        GuruPuzzle.AnimatorGuruman[5].AnimationCompleted = (animator, clip) =>
        {
            GuruPuzzle.AnimatorGuruman[5].Play("guruman1_idle");

            GuruPuzzle.Bolt[5].gameObject.SetActive(true);
            GuruPuzzle.Bolt[5].Play();

            GuruPuzzle.ButtonSprite[5].gameObject.SetActive(true);

            GuruPuzzle.AnimatorGuruman[5].AnimationCompleted = null;
            DOTween.To(() => GuruPuzzle.ButtonSprite[5].scale, x => GuruPuzzle.ButtonSprite[5].scale = x, Vector3.one, 1).SetEase(Ease.OutBounce);
        };
        GuruPuzzle.AnimatorGuruman[5].Play("guruman1_grow");

        GurumanAppearSfx();

        // The sixth guruman has no wait after it; the coroutine resumes only when the camera move
        // has finished.
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-3, -1.3f, -500), 1.75f, 2.50f, Ease.InOutQuad));

        GuruPuzzle.GuruFigure.gameObject.SetActive(true);
        FadeGuruFigure(Color.white);

        yield return new WaitForSeconds(0.5f);

        // Parts are shown stopped on frame 24 before the figure fades out.
        for (int i = 0; i < GuruPuzzle.Part.Length; i++)
        {
            GuruPuzzle.Part[i].gameObject.SetActive(true);
            GuruPuzzle.Part[i].Stop();
            GuruPuzzle.Part[i].SetFrame(24);
        }

        // This fade-out starts 0.5 s into the 1 s fade-in; the 1.5 s wait below outlasts it before
        // the figure is hidden.
        FadeGuruFigure(new Color(1, 1, 1, 0));

        yield return new WaitForSeconds(1.5f);

        GuruPuzzle.GuruFigure.gameObject.SetActive(false);

        for (int i = 0; i < GuruPuzzle.ButtonAnim.Length; i++)
        {
            Tag buttonTag = GuruPuzzle.ButtonAnim[i].gameObject.GetComponent<Tag>();

            if (buttonTag.GetFirstTag().Equals("active"))
            {
                GuruPuzzle.ButtonAnim[i].Play("PuzzleEyeOpen");
                // The handler uses its animator argument rather than ButtonAnim[i]: a for loop's i
                // is shared by every closure, so capturing it would point each handler at the
                // final index.
                GuruPuzzle.ButtonAnim[i].AnimationCompleted = (animator, arg2) =>
                {
                    animator.Play("PuzzleEyeOpened");
                    animator.AnimationCompleted = null;
                };
            }
        }

        // Random.Range(0, 6) on ints gives 0 to 5; 20 picks at 0.1 s take about 2 s, and a part
        // can be picked many times or never.
        for (int i = 0; i < 20; i++)
        {
            int rndId = Random.Range(0, 6);

            GuruPuzzle.ChangePart(rndId, GuruPuzzle.GetState(rndId));

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);

        if (GuruPuzzle.GetState(0) == 1)
        {
            GuruPuzzle.ChangePart(0, GuruPuzzle.GetState(0));
        }

        // Repeats every 0.25 s until GetState(1) is 1 or equals GetState(0); part 2 is then held
        // to the same rule against part 1.
        while (GuruPuzzle.GetState(1) != 1 && GuruPuzzle.GetState(1) != GuruPuzzle.GetState(0))
        {
            GuruPuzzle.ChangePart(1, GuruPuzzle.GetState(1));
            yield return new WaitForSeconds(0.25f);
        }

        while (GuruPuzzle.GetState(2) != 1 && GuruPuzzle.GetState(2) != GuruPuzzle.GetState(1))
        {
            GuruPuzzle.ChangePart(2, GuruPuzzle.GetState(2));
            yield return new WaitForSeconds(0.25f);
        }


        // Mathf.Abs(a - b) != 0 means a != b, so parts 0, 1 and 2 are stepped in turn until they
        // match parts 3, 4 and 5.
        while (Mathf.Abs(GuruPuzzle.GetState(0) - GuruPuzzle.GetState(3)) != 0)
        {
            GuruPuzzle.ChangePart(0, GuruPuzzle.GetState(0));
            yield return new WaitForSeconds(0.25f);
        }

        while (Mathf.Abs(GuruPuzzle.GetState(1) - GuruPuzzle.GetState(4)) != 0)
        {
            GuruPuzzle.ChangePart(1, GuruPuzzle.GetState(1));
            yield return new WaitForSeconds(0.25f);
        }

        while (Mathf.Abs(GuruPuzzle.GetState(2) - GuruPuzzle.GetState(5)) != 0)
        {
            GuruPuzzle.ChangePart(2, GuruPuzzle.GetState(2));
            yield return new WaitForSeconds(0.25f);
        }

        foreach (var button in GuruPuzzle.Button)
        {
            button.gameObject.SetActive(true);
        }

        for (int i = 0; i < GuruPuzzle.ButtonAnim.Length; i++)
        {
            Tag buttonTag = GuruPuzzle.ButtonAnim[i].gameObject.GetComponent<Tag>();

            // Non-active buttons have the first BoxCollider2D on them or their children disabled;
            // a button without a collider is skipped.
            if (!buttonTag.GetFirstTag().Equals("active"))
            {
                BoxCollider2D col = GuruPuzzle.ButtonAnim[i].gameObject.GetComponentInChildren<BoxCollider2D>();

                if (col != null)
                {
                    col.enabled = false;
                }
            }
        }

        // This flag is set before the common ending runs, while the zoom below is applied only
        // after it.
        SceneEventsManager.Instance.SetState("GuruPuzzleReady", true);

        yield return StartCoroutine(CommonCutsceneEnd());

        FollowingCamera.Instance.Zoom = 1.5f;

        // WaitForEndOfFrame resumes after the frame renders, so the save comes after this frame's
        // changes.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

    private void FadeGuruFigure(Color color)
    {
        // Tweens the figure's color over 1 s with no ease set here; passing transparent white
        // fades it out.
        DOTween.To(() => GuruPuzzle.GuruFigure.color, x => GuruPuzzle.GuruFigure.color = x, color, 1);
    }

    /// <summary>
    /// One sound plays at once and three are queued at 0.6, 0.7 and 2.46 s; with one call per
    /// guruman, six such sets overlap.
    /// </summary>
    private void GurumanAppearSfx()
    {
        SoundManager.Instance.PlaySound("160604__mallement__jump-landing-in-snow02");
        SoundManager.Instance.PlaySoundWithDelay("253178__suntemple__retro-jump-sfx", 0.6f);
        SoundManager.Instance.PlaySoundWithDelay("204314__juancamiloorjuela__jump-pad", 0.7f);

        SoundManager.Instance.PlaySoundWithDelay("19487__halleck__jacobsladdersingle2", 2.46f);
    }
}
