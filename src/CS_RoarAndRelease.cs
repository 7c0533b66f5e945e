/*
 * Runs the roar that frees the egg and sends the dragon away. The egg's roar is awaited only up to
 * its animation trigger before the dragon answers. EggRelease and DragonRelease then overlap, and
 * each plays the sounds named in its events' eventInfo. The dragon's Bubble2 speech, its fly-out
 * with a camera move, the character's turn, the "PipBye" additional and HelpWalk follow, and each
 * side animation is guarded by a mark. At the end the help indicator is enabled, help "ferry" is
 * queued, the scene state becomes "DragonSecondSpeak" and the game is saved.
 */
using System.Collections;
using UnityEngine;

public class CS_RoarAndRelease : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Dragon;
    public MultiObjectAnimation Egg;
    public GameObject WaitBukash;
    public ClickBubble FirstSpeakAfterClickBubble;
    public ClickBubble EggRoarClickBubble;
    public HelpWalkController HelpWalk;
    public GameObject CrossAreaRight;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        HelpManager.Instance.HideHelp("roar");

        yield return StartCoroutine(CommonCutsceneBegin(-3.77f, 1.6f, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        // Both egg bubbles are turned off and the right-hand cross area is activated before the
        // roar begins.
        FirstSpeakAfterClickBubble.Enabled = false;
        EggRoarClickBubble.Enabled = false;
        CrossAreaRight.SetActive(true);
        Egg.Play("EggRoar");
        SoundManager.Instance.PlaySoundWithDelay("pip_roar2", 0.25f);
        // The trigger fires inside EggRoar, so the dragon's roar starts before the egg animation
        // has finished.
        yield return StartCoroutine(Egg.WaitForAnimationTrigger());

        Dragon.Play("DragonRoar");
        SoundManager.Instance.PlaySoundWithDelay("roar", 0.3f);
        yield return new WaitForSeconds(1);

        // The completion callback of EggRelease returns control to Pip, deactivates the release
        // animation and clears this mark.
        AddMark("EggRelease");
        // Direction is set and applied before the release starts, so the character faces left from
        // its first frame.
        Pip.Instance.Direction = Directions.LEFT;
        Pip.Instance.ApplyDirection();
        Egg.Play("EggRelease", () =>
        {
            Pip.Instance.isActive = true;
            Egg.ActivateAnimation("EggRelease", false);
            RemoveMark("EggRelease");
            UnityEngine.Debug.Break();
        }, x =>
        {
            // The sound name comes from each event's eventInfo, so the animation data decides what
            // plays.
            SoundManager.Instance.PlaySound(x.eventInfo);
        });

        yield return new WaitForSeconds(1);

        Dragon.Play("DragonRelease", null, x =>
        {
            SoundManager.Instance.PlaySound(x.eventInfo);
        });

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());

        // Every event of DragonIdle3 plays the same wing-flap sound, whatever the event carries.
        Dragon.Play("DragonIdle3", null, x =>
        {
            SoundManager.Instance.PlaySound("wingflap-fast");
        });

        // This holds the dragon's speech until EggRelease has completed and cleared its mark.
        yield return StartCoroutine(WaitForAllMarks());

        AddMark("speak");

        Dragon.PlayAdditional("Bubble2", () =>
        {
            RemoveMark("speak");
        });

        yield return StartCoroutine(WaitForAllMarks());
        yield return StartCoroutine(WaitForAllMarks());

        // These delays of 0.65, 0.85 and 1.65 s are counted from this frame, in step with
        // DragonFlyOut, which starts below in the same frame.
        SoundManager.Instance.PlaySoundWithDelay("dragon_speak2_2", 0.65f);
        SoundManager.Instance.PlaySoundWithDelay("birdflap1", 0.85f);
        SoundManager.Instance.PlaySoundWithDelay("birdflap1", 1.65f);

        SoundManager.Instance.PlaySound("dragon_eat");
        WaitBukash.SetActive(false);

        Dragon.Play("DragonFlyOut");
        // The camera move runs as its own coroutine and is not awaited, so the turn and the timed
        // waits below proceed during it.
        StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(0, 0, -500), 1, 2, DG.Tweening.Ease.InOutQuad));

        yield return new WaitForSeconds(1);

        Pip.Instance.TurnPip(Directions.RIGHT);

        yield return new WaitForSeconds(2.5f);

        // Control is taken away again for the PipBye farewell and is returned only after the "bye"
        // mark is cleared.
        Pip.Instance.isActive = false;

        AddMark("bye");
        Egg.PlayAdditional("PipBye", () =>
        {
            RemoveMark("bye");
        }, false);

        yield return new WaitForSeconds(0.25f);

        // The character is placed at (-8.8, 0.1) facing right, 0.25 s into the farewell.
        Pip.Instance.PlacePip(-8.8f, 0.1f, Directions.RIGHT);

        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());

        Dragon.Disable(true, false, false);
        HelpWalk.Play();

        yield return StartCoroutine(WaitForAllMarks());

        Pip.Instance.isActive = true;
        Egg.ActivateAdditional("PipBye", false);

        BottomRightIndicatorController.Instance.HelpEnabled = true;

        HelpManager.Instance.WaitForHelp("ferry");

        yield return StartCoroutine(CommonCutsceneEnd());
        StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(0, 0, -500), 1, 2, DG.Tweening.Ease.InOutQuad));
        // The scene state is set before the one-frame wait and the save.
        SceneEventsManager.Instance.SetState("DragonSecondSpeak");

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
