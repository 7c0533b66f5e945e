/*
 * A refusal variant. After Pip's shared speech, Shipastik plays "ShipastikNo2" while "no2" starts
 * at once with no delay. Once the animation finishes, Shipastik switches to "ShipastikIdle2"
 * instead of the first idle, and the game saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_ShipastikSpeak3 : CutsceneBase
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
        Shipastik.Play("ShipastikNo2");
        SoundManager.Instance.PlaySound("no2");
        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle2");

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
