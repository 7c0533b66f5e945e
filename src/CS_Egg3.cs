/*
 * Handles the third and last tap: the egg plays its final touch animation and settles to idle,
 * then the dragon plays its tongue animation and returns to idle. The dragon then becomes talkable
 * through its bubble, the "speak" help is queued, an analytics event is sent and the game saves.
 */
using System.Collections;
using UnityEngine;

public class CS_Egg3 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Egg;
    public MultiObjectAnimation Dragon;
    public GameObject ClickZoneThird;
    public ClickBubble BubbleSpeakWithDragon;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        ClickZoneThird.SetActive(false);
        // The first crack sounds at once, and the second is delayed by 0.5 s so the two overlap.
        SoundManager.Instance.PlaySound("crack_egg1_3",1.0f);
        SoundManager.Instance.PlaySoundWithDelay("crack_egg3",0.5f);
        Egg.Play("EggTouch3");
        yield return StartCoroutine(Egg.WaitForAnimationCompleted());
        Egg.Play("EggIdle");
        Dragon.Play("DragonTonque");
        SoundManager.Instance.PlaySound("dragon_tonque",1.0f);
        yield return StartCoroutine(Dragon.WaitForAnimationCompleted());
        Dragon.Play("DragonIdle");
        yield return new WaitForSeconds(0.25f);
        // The 0.25 s pause after the dragon reaches idle comes before the talk bubble and the help
        // prompt are enabled.
        BubbleSpeakWithDragon.Enabled = true;
        HelpManager.Instance.WaitForHelp("speak");
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_GOT_OUT_OF_EGG);
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
