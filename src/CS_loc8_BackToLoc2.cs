/*
 * Runs the common cutscene begin and then the common cutscene end with nothing in between, so the
 * scene performs only the shared start and finish steps.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc8_BackToLoc2 : CutsceneBase
{
    #region Public variables
    [Header("Local elements")]
    public MultiObjectAnimation Misc;
    public MultiObjectAnimation Aura;
    #endregion

    #region Public functions
    [ContextMenu("Play")]
    override public void Play()
    {
        StartCoroutine(Cutscene());
    }

    #endregion

    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        yield return StartCoroutine(CommonCutsceneEnd());
    }

}
