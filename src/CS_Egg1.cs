/*
 * Handles the first tap on the egg: it hides the first click zone and the egg help, then plays the
 * first touch animation with two delayed sounds. After the animation and 0.25 s more it enables
 * the second click zone and saves.
 */
using System.Collections;
using UnityEngine;

public class CS_Egg1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Egg;
    public GameObject ClickZoneFirst;
    public GameObject ClickZoneSecond;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // The first zone goes off here and the second comes on at the end, so each tap moves the
        // egg one step along the zone chain.
        ClickZoneFirst.SetActive(false);
        HelpManager.Instance.HideHelp("egg");
        SoundManager.Instance.PlaySoundWithDelay("egg1", .2f);
        SoundManager.Instance.PlaySoundWithDelay("crack_egg1_3", .5f);
        Egg.Play("EggTouch1");
        yield return StartCoroutine(Egg.WaitForAnimationCompleted());
        yield return new WaitForSeconds(0.25f);
        ClickZoneSecond.SetActive(true);
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
