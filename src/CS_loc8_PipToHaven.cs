/*
 * Plays the final move to the haven. A ray sprite is tweened into place, the "finish" animation
 * plays, and the ray fades out on a trigger. Sounds then fade, a finish flag is stored in
 * PlayerPrefs, and the "Finish" level loads after a screen fade.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc8_PipToHaven : CutsceneBase
{ 
	[Header("Local elements")]
    public MultiObjectAnimation Misc;
    public MultiObjectAnimation Aura;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        SoundManager.Instance.PlaySound("l08d_sound_19");
        // The sequence waits for the full 1-second local move of the ray before the finish sound.
        yield return Aura.ActivateSprite("ray").transform.DOLocalMove(new Vector3(-6.4f,20f, -75), 1f).WaitForCompletion();

        SoundManager.Instance.PlaySound("l08d_sound_26.2");
        yield return Misc.Play("finish", null, x=>
            {
                Helpers.DoFade((Aura.GetSprite("ray") as tk2dBaseSprite),0f,0.5f, null, true);
            });

        yield return new WaitForSeconds(1.5f);

        SoundManager.Instance.FadeAllSounds(0f, -80, 1.4f, Ease.Linear);
        // The flag is written before the fade starts, so it is already stored when "Finish" loads.
        PlayerPrefs.SetInt(Depo.FinishGameMark,1);

        // There is no CommonCutsceneEnd, because the level load ends this cutscene.
        UIManagerNew.Instance.MakeFade(true, 1.5f, ()=> { Application.LoadLevel("Finish"); });
    }

}
