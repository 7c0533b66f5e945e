/*
 * Plays Pip knocking on the door: the camera moves in, a punch sound is scheduled, the door
 * shakes, and Pip's input is turned off until the "pipknok" clip has been yielded. The shaking is
 * started from a delayed callback, so it lines up with the knock rather than the start of the
 * clip.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc5_PipKnok : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Anims;
    public Transform            Door;
    
    [ContextMenu("PipKnok")]
    public override void Play()
    {
        StartCoroutine(Cutscene());  
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(109f, -0.5f, Ease.InOutQuad, 1f));
        Pip.Instance.isActive = false;
        SoundManager.Instance.PlaySoundWithDelay("punch", 0.29f);
        // After 0.2 s this plays "shknok" and shakes the door for 0.75 s (DOTween strength 10,
        // vibrato 50, randomness 90). The punch sound starts 0.09 s later than this.
        Delay.Instance.InvokeWithDelay(delegate
        {
            Anims.PlayAdditional("shknok", null, true);     
            
            Door.DOShakeRotation(0.75f, 10f, 50, 90f);
        }, 0.2f);
        yield return Anims.PlayAdditional("pipknok", null, true);
        Pip.Instance.isActive = true;
        yield return StartCoroutine(CommonCutsceneEnd());
    }

    /// <summary>
    /// This editor menu entry repeats the door shake on its own so it can be tuned.
    /// </summary>
    [ContextMenu("shake")]
    void TestShake()
    {
        Door.DOShakeRotation(0.75f, 10f, 50, 90f);
    }
}
