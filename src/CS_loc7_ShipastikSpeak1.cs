/*
 * Plays Shipastik's first refusal. The first speak bubble is swapped for the roar bubble, and
 * Pip's shared speech plays. Shipastik's "ShipastikNo1" animation then runs to completion with a
 * "no" sound delayed by 0.15 s. After that Shipastik returns to "ShipastikIdle", the cutscene ends
 * and the game saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_ShipastikSpeak1 : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble FirstSpeakClickBubble;
    public ClickBubble RoarClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        FirstSpeakClickBubble.Enabled = false;
        RoarClickBubble.Enabled = true;

        yield return StartCoroutine(CommonPipSpeak());
        Shipastik.Play("ShipastikNo1");
        SoundManager.Instance.PlaySoundWithDelay("no", 0.15f);
        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle");

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
