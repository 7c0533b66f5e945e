using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_SnowDrop : CutsceneBase
{
    [Header("Local elements")]
    public SO_loc5_ElevatorSnow EleSnow;


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        // In state Clear there is no snow to drop, so completion fires at once without the 3 s
        // wait.
        if (EleSnow.GetState != SO_loc5_ElevatorSnow.States.Clear)
        {
            EleSnow.DropSnow();
            yield return new WaitForSeconds(3f);
        }

        Helpers.InvokeIfNotNull(OnComplete);
    }
}
