/*
 * Replays the egg-dragon talk with sounds scheduled by fixed delays instead of animation events.
 * FirstSpeak is turned off and both FirstSpeakAfter and EggRoar are turned on. The egg speaks with
 * EggSpeak2, and the dragon answers with the Bubble1 speech guarded by the "speak" mark. The
 * dragon then idles and speaks again after two seconds. Unlike CS_FirstSpeak, it hides no help,
 * adds no sound channel and does not save at the end.
 */
using System.Collections;
using UnityEngine;

public class CS_SpeakFirstAfter : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Egg;
    public MultiObjectAnimation Dragon;
    public ClickBubble FirstSpeakClickBubble;
    public ClickBubble FirstSpeakAfterClickBubble;
    public ClickBubble EggRoarClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-3.77f, 1.6f, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, "Cam_FirstSpeak"));

        FirstSpeakClickBubble.Enabled = false;
        FirstSpeakAfterClickBubble.Enabled = true;
        EggRoarClickBubble.Enabled = true;

        SoundManager.Instance.PlaySound("pip_speak", 1);
        Egg.Play("EggSpeak2");
        yield return StartCoroutine(Egg.WaitForAnimationCompleted());
        Dragon.Play("DragonSpeak1");

        AddMark("speak");

        Dragon.PlayAdditional("Bubble1", () =>
        {
            RemoveMark("speak");
        });
        SoundManager.Instance.PlaySound("dragon_bubble1");
        // Both lines are timed from the start of DragonSpeak1, at 0.3 s and 3 s; the second speech
        // below uses 0.8 s and 3 s.
        SoundManager.Instance.PlaySoundWithDelay("dragon_speak1_1", 0.3f);
        SoundManager.Instance.PlaySoundWithDelay("dragon_speak_short_1", 3f);

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle2");
        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        // The egg idles only after the dragon's DragonIdle2 has completed.
        Egg.Play("EggIdle2");
        Dragon.Play("DragonIdle");

        yield return new WaitForSeconds(2);

        Dragon.Play("DragonSpeak1");
        SoundManager.Instance.PlaySoundWithDelay("dragon_speak1_1", 0.8f);
        SoundManager.Instance.PlaySoundWithDelay("dragon_speak_short_1", 3f);

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle");

        // This waits for Bubble1 to clear the "speak" mark before ending.
        yield return StartCoroutine(WaitForAllMarks());

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
