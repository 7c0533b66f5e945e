/*
 * Repeats the refusal from CS_loc7_ShipastikSpeak1 without touching any click bubble. Pip speaks,
 * Shipastik plays "ShipastikNo1" with the delayed "no" sound and returns to "ShipastikIdle" once
 * the animation completes, and the game saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_ShipastikSpeak2 : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Shipastik;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        yield return StartCoroutine(CommonPipSpeak());
        Shipastik.Play("ShipastikNo1");
        SoundManager.Instance.PlaySoundWithDelay("no", 0.15f);
        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle");

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
