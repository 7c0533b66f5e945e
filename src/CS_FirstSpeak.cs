/*
 * Plays the first exchange between the egg and the dragon. It hides the "speak" help and frames
 * the camera through CommonCutsceneBegin, then swaps which click bubble is enabled. The egg
 * speaks, the dragon replies with a speech bubble, and the dragon's roar sets off the egg's
 * destroy and smile animations before a second dragon line. Marks "speak" and "egg" are added
 * before their side animation starts and removed in its completion callback, and WaitForAllMarks
 * is awaited on them. The save runs only after CommonCutsceneEnd and one more frame.
 */
using System.Collections;
using UnityEngine;

public class CS_FirstSpeak : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Egg;
    public MultiObjectAnimation Dragon;
    public ClickBubble FirstSpeakClickBubble;
    public ClickBubble EggRoarClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        HelpManager.Instance.HideHelp("speak");
        SoundManager.Instance.AddChannel("dragonspeak", SoundManager.MixerGroups.Sfx);

        yield return StartCoroutine(CommonCutsceneBegin(-3.77f, 1.6f, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, "Cam_FirstSpeak"));

        // The bubble that leads to this cutscene is turned off and the roar bubble is turned on
        // before any animation plays.
        FirstSpeakClickBubble.Enabled = false;
        EggRoarClickBubble.Enabled = true;

        SoundManager.Instance.PlaySound("pip_speak", 1);
        Egg.Play("EggSpeak");
        yield return StartCoroutine(Egg.WaitForAnimationCompleted());
        Egg.Play("EggIdle");

        // The event callback picks the sound by eventInt: 0 plays the long line and any other
        // value plays the short one.
        Dragon.Play("DragonSpeak1", null, x =>
        {
            if(x.eventInt == 0)
                SoundManager.Instance.PlaySound("dragon_speak1_1");
            else
                SoundManager.Instance.PlaySound("dragon_speak_short_1");
        });

        AddMark("speak");

        // Bubble1 runs alongside DragonSpeak1, and its completion callback clears the "speak" mark
        // added just above.
        Dragon.PlayAdditional("Bubble1", () =>
        {
            RemoveMark("speak");
        });
        SoundManager.Instance.PlaySound("dragon_bubble1");

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle2");
        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());

        // DragonRoar starts on the next line in this same frame, and the roar sound is delayed by
        // 0.3 s from that start.
        SoundManager.Instance.PlaySoundWithDelay("roar", 0.3f);
        Dragon.Play("DragonRoar");

        Egg.Play("EggIdle2");
        SoundManager.Instance.PlaySound("ratchet");

        AddMark("egg");
        // EggDestroy chains into EggSmile and then EggIdle2 through nested callbacks, and the
        // "egg" mark is cleared only at the end of that chain.
        Egg.PlayAdditional("EggDestroy", () =>
        {
            Egg.Play("EggSmile", () =>
            {
                Egg.Play("EggIdle2");
                RemoveMark("egg");
            });
        }, true);

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle");

        yield return new WaitForSeconds(2);

        Dragon.Play("DragonSpeak1", null, x =>
        {
            if (x.eventInt == 0)
                SoundManager.Instance.PlaySound("dragon_speak1_1");
            else
                SoundManager.Instance.PlaySound("dragon_speak_short_1");
        });

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle");

        // The speech bubble and the egg chain can still be pending after the dragon's own
        // animations end, so this waits for both marks.
        yield return StartCoroutine(WaitForAllMarks());

        yield return StartCoroutine(CommonCutsceneEnd());
        // The save runs one frame after CommonCutsceneEnd has finished.
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
