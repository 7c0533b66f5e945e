/*
 * Handles the second tap on the egg: it hides the second click zone and plays the second touch
 * animation with three sounds at 0.2 s and 0.7 s. When the animation ends it waits 0.25 s, enables
 * the third zone and saves after the frame.
 */
using System.Collections;
using UnityEngine;

public class CS_Egg2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Egg;
    public GameObject ClickZoneSecond;
    public GameObject ClickZoneThird;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        ClickZoneSecond.SetActive(false);
        SoundManager.Instance.PlaySoundWithDelay("egg2_1", 0.2f);
        SoundManager.Instance.PlaySoundWithDelay("egg2", 0.7f);
        SoundManager.Instance.PlaySoundWithDelay("crack_egg2", 0.7f);
        Egg.Play("EggTouch2");
        yield return StartCoroutine(Egg.WaitForAnimationCompleted());
        yield return new WaitForSeconds(0.25f);
        ClickZoneThird.SetActive(true);
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
